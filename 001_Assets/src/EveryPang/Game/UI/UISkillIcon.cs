/*
 * Animates a skill icon that grows in, pauses, flies to a target, and lands with a punch, a
 * particle and a sound. Init sets the sprite and both positions and starts step 0. Update then
 * moves through grow (0.3 s), hold (0.5 s) and flight (0.2 s), and finally parks in step 3, where
 * the object stays active at the target.
 */
using UnityEngine;
using DG.Tweening;

namespace EveryPang.Game
{
	public class UISkillIcon : MonoBehaviour
	{
		public MultipleNGUISprite iconSprite;
		
		int _step;
		float _stepTime;
		
		Vector3 _startPos = Vector3.zero;
		Vector3 _endPos = Vector3.zero;
		
		void Update()
		{
			_stepTime += Time.deltaTime;
			
			switch(_step)
			{
			case 0:
			{
				// At 0.15 s, per is 0.5 and the scale is half.
				float per = _stepTime / 0.3f;
				if(per < 1.0f)
				{
					iconSprite.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, per);
				}
				else
				{
					iconSprite.transform.localScale = Vector3.one;
					iconSprite.transform.DOPunchScale(new Vector3(0.5f, 0.5f, 0.0f), 0.2f, 10, 0.5f);
					
					SetStep(1);
				}
			}
				break;
				
			case 1:
				if(_stepTime >= 0.5f)
				{
					SetStep(2);
				}
				break;
				
			case 2:
				// The flight speeds up using t squared while the scale shrinks linearly to 0.7.
				float t = _stepTime / 0.2f;
				if(t < 1.0f)
				{
					float per = t * t;
					transform.position = Vector3.Lerp(_startPos, _endPos, per);
					iconSprite.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(0.7f, 0.7f, 1.0f), t);
				}
				else
				{
					transform.position = _endPos;
					iconSprite.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
					
					iconSprite.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.0f), 0.2f, 10, 0.5f);
					
					GameObject go = Evdanix.GameObjectManager.I.CreateGameObject("Particle", "Particle_Medal");
					go.transform.SetParent(GameUIManager.I.uiEffectRoot);
					go.transform.position = transform.position;
					go.transform.localScale = Vector3.one;
					go.gameObject.SetActive(true);
					
					// Step 3 has no case, so Update does nothing further after landing.
					SetStep(3);
					
					Evdanix.GameSoundManager.I.PlaySound("FX", "congratulation");
				}
				break;
			}
		}
		
		public void Init(int icon_index, Vector3 start_pos, Vector3 end_pos)
		{
			_startPos = start_pos;
			_endPos = end_pos;
			
			iconSprite.SetSprite(icon_index);
			
			// Starts at zero scale so that step 0 grows it from nothing.
			iconSprite.transform.localScale = Vector3.zero;
			gameObject.SetActive(true);
			
			SetStep(0);
			
			Evdanix.GameSoundManager.I.PlaySound("FX", "build-collect");
		}

		void SetStep(int step_)
		{
			_step = step_;
			_stepTime = 0.0f;
		}
	}
}
