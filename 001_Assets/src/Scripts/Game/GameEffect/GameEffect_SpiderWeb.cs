/*
 * Plays a spider dropping onto a cell to spin a web. Init records the target, the start point and
 * a delay. Update then runs a step machine: wait out the delay, pause, drop to 20 below the cell,
 * rise to 10 above it, settle onto it, pause, and play the attack animation. Next it creates a
 * spider-web front, links it to the cell, dips 20 units and retreats to the start point, then
 * deactivates. Every frame the line sprite is stretched to the distance from the start point, and
 * totalCount counts enabled instances.
 */
using Evdanix;
using UnityEngine;

namespace EveryPang.Game
{
	/// <summary>거미 이펙트</summary>
	public class SpiderEffect : MonoBehaviour
	{
		/// <summary>SpriteRenderer</summary>
		public SpriteRenderer sprite;
		/// <summary>SpriteRenderer</summary>
		public SpriteRenderer line;

		public static int totalCount { get; private set; }
		public Cell targetCell { get; private set; }
		public Animator animator { get; private set; }

		private Vector3 _startPos = Vector3.zero;
		private Vector3 _targetPos = Vector3.zero;
		/// <summary>
		/// The anchor fixed in Init; the line is measured from it, and step 8 returns here.
		/// </summary>
		private Vector3 _adventPos = Vector3.zero;
		private float _delayTime;
		private int _step;
		private float _stepTime;

		/// <summary>초기화</summary>
		private void Awake()
		{
			animator = GetComponent<Animator>();
		}

		/// <summary>OnEnable</summary>
		private void OnEnable()
		{
			// The animator is re-enabled on every activation so a reused object can play the
			// Spider state again.
			animator.enabled = true;
			totalCount++;
		}

		/// <summary>OnDisable</summary>
		private void OnDisable()
		{
			totalCount--;
		}

		/// <summary>업데이트</summary>
		private void Update()
		{
			_stepTime += Time.deltaTime;

			switch (_step)
			{
				case 0:
					{
						if (_stepTime >= _delayTime)
						{
							GameSoundManager.I.PlaySound("FX", "spider-cast01");
							SetStep(1);
						}
					}
					break;
				case 1:
					{
						// A fixed 0.2-second pause after the first cast sound before the drop
						// starts.
						if (_stepTime >= 0.2f)
						{
							SetStep(2);
						}
					}
					break;
				case 2:
					{
						var progress = _stepTime / 0.3f;
						if (progress < 1.0f)
						{
							transform.position = Vector3.Lerp(_startPos, _targetPos, progress);
						}
						else
						{
							transform.position = _targetPos;
							
							// Each leg starts where the previous one ended, so the moves chain: 20
							// below the cell, then 10 above it in 0.1 seconds, then onto it in
							// 0.05 seconds.
							_startPos = _targetPos;
							_targetPos = targetCell.transform.position + new Vector3(0.0f, 10.0f, 0.0f);

							SetStep(3);
						}
					}
					break;
				case 3:
					{
						var progress = _stepTime / 0.1f;
						if (progress < 1.0f)
						{
							transform.position = Vector3.Lerp(_startPos, _targetPos, progress);
						}
						else
						{
							transform.position = _targetPos;
							
							_startPos = _targetPos;
							_targetPos = targetCell.transform.position;

							SetStep(4);
						}
					}
					break;
				case 4:
					{
						var progress = _stepTime / 0.05f;
						if (progress < 1.0f)
						{
							transform.position = Vector3.Lerp(_startPos, _targetPos, progress);
						}
						else
						{
							transform.position = _targetPos;
							SetStep(5);
						}
					}
					break;
				case 5:
					{
						if (_stepTime >= 0.1f)
						{
							// The attack animation starts only after the spider has settled on the
							// cell for 0.1 seconds.
							animator.Play("Spider", 0, 0.0f);
							SetStep(6);
						}
					}
					break;
				case 6:
					{
						if (_stepTime >= 0.2f)
						{
							// Waits at least 0.2 seconds and until the layer-0 state has reached
							// 99% of a play-through before placing the web.
							if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f)
							{
								var spiderWebObject = GameObjectManager.I.CreateGameObject("Object", "Front_SpiderWeb");
								spiderWebObject.transform.SetParent(GameStageManager.I.frontRoot);
								spiderWebObject.transform.position = targetCell.transform.position;
								// The web front is always created at level 1, set up with
								// SetFront, and then linked to the cell.
								FrontInfo frontInfo = new FrontInfo();
								frontInfo.type = FrontInfo.Type.SPIDER_WEB;
								frontInfo.level = 1;

								FrontBase frontBase = spiderWebObject.GetComponent<FrontBase>();
								frontBase.SetFront(frontInfo);
								targetCell.SetLinkFront(frontBase);

								_startPos = transform.position;
								// A 20-unit dip down before the 0.3-second retreat to the anchor.
								_targetPos = _startPos + new Vector3(0.0f, -20.0f, 0.0f);

								SetStep(7);
								
								GameSoundManager.I.PlaySound("FX", "spider-cast02");
							}
						}
					}
					break;
				case 7:
					{
						var progress = _stepTime / 0.05f;
						if (progress < 1.0f)
						{
							transform.position = Vector3.Lerp(_startPos, _targetPos, progress);
						}
						else
						{
							transform.position = _targetPos;
							_startPos = _targetPos;
							_targetPos = _adventPos;

							SetStep(8);
						}
					}
					break;
				case 8:
					{
						var progress = _stepTime / 0.3f;
						if (progress < 1.0f)
						{
							transform.position = Vector3.Lerp(_startPos, _targetPos, progress);
						}
						else
						{
							transform.position = _targetPos;
							
							gameObject.SetActive(false);
						}
					}
					break;
			}

			// The y-scale is the distance divided by 50; a spider 300 units from the anchor gives
			// a scale of 6.
			line.transform.localScale = new Vector3(1, Vector3.Distance(_adventPos, transform.position) / 50.0f, 1);
		}

		/// <summary>초기화</summary>
		public void Init(Cell target_cell, float delay_time)
		{
			targetCell = target_cell;

			_startPos = transform.position;
			// The first target is 20 units below the cell.
			_targetPos = targetCell.transform.position + new Vector3(0.0f, -20.0f, 0.0f);
			_adventPos = _startPos;
			_delayTime = delay_time;

			gameObject.SetActive(true);

			SetStep(0);
		}
		
		/// <summary>스탭을 설정한다</summary>
		private void SetStep(int step_)
		{
			_step = step_;
			_stepTime = 0.0f;
		}
	}
}
