/*
 * Flies a turn-bonus sprite from a start point to an end point along a curve with random control
 * points, then grants the bonus turns and spawns the text and burst effects. Init places and
 * starts it, step 0 of Update moves it over 0.8 s and adds the turns, and step 1 waits for the
 * particles to die before deactivating the object. The static totalCount rises in OnEnable and
 * falls in OnDisable, so it counts the instances currently enabled.
 */
using UnityEngine;
using Evdanix;

namespace EveryPang.Game
{
	public class UITurnBonusEffect : MonoBehaviour
	{
		public UI2DSprite ui2DSprite;
		public ParticleSystem particleEffect;

		public Animator animator { get; private set; }
		public int bonusTurn { get; private set; }
		public Vector3 startPos { get; private set; }
		public Vector3 endPos { get; private set; }
		public static int totalCount { get; private set; }

		private Vector3 _point1;
		private Vector3 _point2;
		/// <summary>
		/// When true, arrival also shows the extra-move message and plays its sound.
		/// </summary>
		private bool _enxtraMove;
		
		private int _step;
		private float _stepTime;


		private void Awake()
		{
			animator = GetComponent<Animator>();
		}

		private void OnEnable()
		{
			// Re-enabled because arrival in step 0 switches the animator off.
			animator.enabled = true;
			totalCount++;
		}

		private void OnDisable()
		{
			totalCount--;
		}

		private void Update()
		{
			_stepTime += Time.deltaTime;
			switch(_step)
			{
			case 0:
				// Squaring the progress makes the motion start slowly and speed up: at 0.4 s the
				// progress is 0.5, and the curve parameter is 0.25.
				float progress = _stepTime / 0.8f;
				if(progress < 1f)
				{
					transform.position = Util.GetSplineCurve(_point1, startPos, endPos, _point2, progress * progress);
				}
				else
				{
					transform.position = endPos;
					// The turns are added exactly once, because the same branch moves to step 1.
					GameManager.I.AddTurn(bonusTurn);

					var addTurnText = GameObjectManager.I.CreateGameObject("UI", "UIAddTurnText");
					addTurnText.transform.SetParent(GameUIManager.I.uiEffectRoot);
					addTurnText.transform.position = transform.position;
					addTurnText.transform.localScale = Vector3.one;
					addTurnText.GetComponent<UIAddTurnText>().Init(bonusTurn);

					var effect = GameObjectManager.I.CreateGameObject("UI", "UIAddTurnEffect");
					effect.transform.SetParent(GameUIManager.I.uiEffectRoot);
					effect.transform.position = transform.position;
					effect.transform.localScale = Vector3.one;
					effect.SetActive(true);

					if(_enxtraMove)
					{
						GameUIManager.I.extraMoveMessage.SetActive(true);
						GameSoundManager.I.PlaySound("FX-Combo", "ComboEnd4_en");
					}

					// Only the sprite and animator are turned off; the object stays active so the
					// particles can finish in step 1.
					ui2DSprite.enabled = false;
					animator.enabled = false;

					SetStep(1);
					GameSoundManager.I.PlaySound("FX", "congratulation");
				}
				break;
			case 1:
				// The object deactivates itself once no particles remain alive, which also lowers
				// totalCount.
				if(particleEffect.particleCount == 0)
				{
					gameObject.SetActive(false);
				}
				break;
			}
		}


		public void Init(int bonus_turn, Vector3 start_pos, Vector3 end_pos, bool extra_move)
		{
			float xMax = 2000f;
			float yMax = 500f;
			bonusTurn = bonus_turn;
			startPos = start_pos;
			endPos = end_pos;
			// Control points are pushed outward on the start point's side of the UI root: left of
			// the root moves them up to 2000 units further left, otherwise further right. point1
			// sits 250 to 500 units below the start and point2 the same above the end, all scaled
			// by the root's scale.
			if(startPos.x < GameUIManager.I.uiRoot.transform.position.x)
			{
				_point1 = startPos + new Vector3(Util.RandomMinMax(-xMax, 0f) * GameUIManager.I.uiRoot.transform.localScale.x, -Util.RandomMinMax(yMax * 0.5f, yMax) * GameUIManager.I.uiRoot.transform.localScale.y, 0f);
				_point2 = endPos + new Vector3(Util.RandomMinMax(-xMax, 0f) * GameUIManager.I.uiRoot.transform.localScale.x, Util.RandomMinMax(yMax * 0.5f, yMax) * GameUIManager.I.uiRoot.transform.localScale.y, 0f);
			}
			else
			{
				_point1 = startPos + new Vector3(Util.RandomMinMax(0f, xMax) * GameUIManager.I.uiRoot.transform.localScale.x, -Util.RandomMinMax(yMax * 0.5f, yMax) * GameUIManager.I.uiRoot.transform.localScale.y, 0f);
				_point2 = endPos + new Vector3(Util.RandomMinMax(0f, xMax) * GameUIManager.I.uiRoot.transform.localScale.x, Util.RandomMinMax(yMax * 0.5f, yMax) * GameUIManager.I.uiRoot.transform.localScale.y, 0f);
			}
			_enxtraMove = extra_move;

			transform.position = startPos;
			// Activating here triggers OnEnable, which counts this instance and enables the
			// animator.
			gameObject.SetActive(true);

			ui2DSprite.enabled = true;
			particleEffect.Play();

			animator.Play("Effect-TurnBonus", 0, 0f);

			GameSoundManager.I.PlaySound("FX", "build-collect");
			SetStep(0);
		}

		private void SetStep(int step_)
		{
			_step = step_;
			_stepTime = 0f;
		}
	}
}
