/*
 * Animates a medal that pops in at a world position, waits, flies to its slot on the medal gauge,
 * and then reveals that slot's icon. Init must run first: it activates the object, stores the
 * grade and the start and end positions, and resets to step 0. Update then walks a three-step
 * state machine (grow, hold, fly) timed by _stepTime, which SetStep zeroes on every change. A
 * static counter tracks how many of these effects are enabled at once, and landing deactivates the
 * object, which lowers that counter.
 */
using UnityEngine;
using DG.Tweening;

namespace EveryPang.Game
{
	public class UIMedalEffect : MonoBehaviour
	{
		public MultipleNGUISprite sprite;
		public GameObject effect;
		
		/// <summary>
		/// Current animation step: 0 grows in, 1 holds, 2 flies to the gauge; any other value makes
		/// Update do nothing.
		/// </summary>
		int _step;
		float _stepTime;
		
		Vector3 _startPos = Vector3.zero;
		Vector3 _endPos = Vector3.zero;
		
		public int medalGrade { get; private set; }
		
		/// <summary>
		/// Raised in OnEnable and lowered in OnDisable, so it counts the enabled instances across
		/// the whole class.
		/// </summary>
		public static int totalCount { get; private set; }
		
		void OnEnable()
		{
			totalCount++;
		}
		
		void OnDisable()
		{
			totalCount--;
		}
		
		void Update()
		{
			_stepTime += Time.deltaTime;
			
			switch(_step)
			{
			case 0:
			{
				// The medal grows from zero to full scale over 0.2 s; at 0.1 s, for example, per
				// is 0.5 and the scale is half.
				float per = _stepTime / 0.2f;
				if(per < 1.0f)
				{
					sprite.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, per);
				}
				else
				{
					sprite.transform.localScale = Vector3.one;
					sprite.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.0f), 0.5f, 8, 0.5f).SetEase(Ease.OutCubic);
					
					effect.SetActive(true);
					
					SetStep(1);
				}
			}
				break;
				
			case 1:
				// The hold lasts 0.5 s, the same length as the punch tween started when step 0
				// ended.
				if(_stepTime >= 0.5f)
				{
					SetStep(2);
				}
				break;
				
			case 2:
				// The flight lasts 0.5 s. Position uses t squared so it speeds up (at t=0.5 only a
				// quarter of the path is covered), while scale shrinks linearly to 0.2.
				float t = _stepTime / 0.5f;
				if(t < 1.0f)
				{
					float per = t * t;
					transform.position = Vector3.Lerp(_startPos, _endPos, per);
					sprite.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(0.2f, 0.2f, 1.0f), t);
				}
				else
				{
					transform.position = _endPos;
					sprite.transform.localScale = new Vector3(0.2f, 0.2f, 1.0f);
					
					// medalGrade is 1-based, so grade 1 uses index 0; the gauge icon only becomes
					// visible when the flight lands.
					GameUIManager.I.medalInfo.medalObjects[medalGrade-1].medalIcon.gameObject.SetActive(true);
					GameUIManager.I.medalInfo.medalObjects[medalGrade-1].medalIcon.transform.DOPunchScale(new Vector3(0.8f, 0.8f, 0.0f), 0.3f, 6, 0.3f);
					
					GameObject cloneparticle = Evdanix.GameObjectManager.I.CreateGameObject("Particle", "Particle_Medal");
					cloneparticle.transform.SetParent(GameUIManager.I.uiEffectRoot);
					cloneparticle.transform.position = transform.position;
					cloneparticle.transform.localScale = Vector3.one;
					cloneparticle.gameObject.SetActive(true);
					
					// Deactivating stops further Updates and lowers totalCount; the sound below
					// still plays within this same call.
					gameObject.SetActive(false);
					
					Evdanix.GameSoundManager.I.PlaySound("FX", string.Format("{0}_star", medalGrade));
				}
				break;
			}
		}
		
		public void Init(int medal_grade, Vector3 pos_)
		{
			gameObject.SetActive(true);
			
			medalGrade = medal_grade;
			// The start point is converted with WorldToUI, while the end point is read directly
			// from the gauge slot's transform.
			_startPos = GameUIManager.WorldToUI(pos_);
			_endPos = GameUIManager.I.medalInfo.medalObjects[medalGrade-1].transform.position;
			
			transform.position = _startPos;
			sprite.SetSprite(medalGrade);
			sprite.transform.localScale = Vector3.zero;
			
			SetStep(0);
		}
		
		void SetStep(int step_)
		{
			_step = step_;
			_stepTime = 0.0f;
		}
	}
}
