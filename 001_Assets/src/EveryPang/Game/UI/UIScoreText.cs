/*
 * A score popup built from a row of UINumberText sprites coloured by block type, one for each
 * count from Evdanix.Util.GetCipher. SetScore creates the sprites invisibly, centred around the
 * pivot and placed right to left. Update then reveals one every 0.06 s with a vertical punch and
 * plays the "ScoreText" state. When that state nears its end, Update returns the sprites to the
 * shared root, deactivates them and hides the popup. totalCount tracks the enabled instances.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

namespace EveryPang.Game
{
	public class UIScoreText : MonoBehaviour
	{
		public const float xGap = 30.0f;
		public Transform pivot;
		
		/// <summary>
		/// Index of the next sprite to reveal during step 0.
		/// </summary>
		int _listIndex;
		
		int _step;
		float _stepTime;
		
		[HideInInspector]
		public List<UINumberText> numberTextList = new List<UINumberText>();		
		
		public Animator animator { get; private set; }
				
		public static int totalCount { get; private set; }
				
		void Awake()
		{
			animator = GetComponent<Animator>();
		}
		
		void OnEnable()
		{			
			animator.enabled = true;
			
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
					// One sprite is revealed every 0.06 s, so three sprites take 0.18 s before the
					// animation starts.
					if(_stepTime >= 0.06f)
					{
						UINumberText numberText = numberTextList[_listIndex];
						numberText.ngui2DSprite.ui2DSprite.color = Color.white;							
						numberText.transform.DOPunchScale(new Vector3(0.0f, 0.5f, 0.0f), 0.3f, 6, 0.3f);						
						
						++_listIndex;
						if(_listIndex < numberTextList.Count)
						{
							// Re-entering step 0 resets the timer for the next sprite.
							SetStep(0);
						}
						else
						{
							animator.Play("ScoreText", 0, 0.0f);
							
							SetStep(1);
						}
					}
				}
				break;
			case 1:
				{
					// A normalizedTime of 0.99 or more means the ScoreText state has nearly
					// finished its first pass.
					if(animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f)
					{		
						for(int i=0; i<numberTextList.Count; ++i)
						{
							// Sprites are moved back under the shared root and deactivated before
							// the list is cleared, so the next SetScore starts with an empty list.
							numberTextList[i].transform.SetParent(GameUIManager.I.uiNumberTextRoot);
							numberTextList[i].gameObject.SetActive(false);
						}
						numberTextList.Clear();
						
						gameObject.SetActive(false);
					}
				}
				break;
			}
		}
		
		public void SetScore(BlockInfo.Type block_type, int score_)
		{
			gameObject.SetActive(true);
			
			int cipher = Evdanix.Util.GetCipher(score_);
			// Centres the row: with a count of 3 and a gap of 30, x starts at 30, then moves to 0
			// and -30.
			float x = (cipher - 1) * xGap * 0.5f;
			
			UINumberText.Type type;
			switch(block_type)
			{
			case BlockInfo.Type.WATSON:		type = UINumberText.Type.BLUE;		break;
			case BlockInfo.Type.HOOD:		type = UINumberText.Type.YELLOW;	break;
			case BlockInfo.Type.TOTO:		type = UINumberText.Type.ORANGE;	break;
			case BlockInfo.Type.YOYO:		type = UINumberText.Type.GRAY;		break;
			case BlockInfo.Type.LUNA:		type = UINumberText.Type.PINK;		break;
			case BlockInfo.Type.KUKU:		type = UINumberText.Type.WHITE;		break;
			case BlockInfo.Type.BOBO:		type = UINumberText.Type.GREEN;		break;
			default:						type = UINumberText.Type.WHITE;		break;
			}
			
			for(int i=0; i<cipher; ++i)
			{
				GameObject go = Evdanix.GameObjectManager.I.CreateGameObject("UI", "UINumberText");
				go.transform.SetParent(pivot);
				go.transform.localPosition = new Vector3(x, 0.0f, 0.0f);
				go.transform.localScale = Vector3.one;
				go.SetActive(true);
				
				// The i-th sprite, placed right to left, takes GetCipherNum with position i+1.
				int number = Evdanix.Util.GetCipherNum(score_, i + 1);
				
				UINumberText numberText = go.GetComponent<UINumberText>();
				numberText.SetNumber(type, number);
				// Each sprite is created fully transparent; step 0 turns them white one by one.
				numberText.ngui2DSprite.ui2DSprite.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
				
				numberTextList.Add(numberText);
				
				x -= xGap;
			}
			
			_listIndex = 0;
			
			SetStep(0);
		}
		
		void SetStep(int step_)
		{
			_step = step_;
			_stepTime = 0.0f;
		}
	}
}
