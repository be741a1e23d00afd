/*
 * Flies a sprite from a start point to a target cell and clears what sits there, then waits for
 * its particles to finish. Init sets the path, duration and facing, then starts the sprite,
 * particles, animation and sound in step 0. Update moves along the path by progress squared. On
 * arrival it first tries to remove the cell's linked object with the SPECIAL destroy type and
 * falls back to the cell's block. Step 1 deactivates the object once no particles remain, and
 * totalCount tracks how many are currently enabled.
 */
using System.Collections.Generic;
using Evdanix;
using MyData;
using UnityEngine;

namespace EveryPang.Game
{
	/// <summary>오브젝트 제거 효과</summary>
	public class RemoveObjectEffect : MonoBehaviour
	{
		/// <summary>SpriteRenderer</summary>
		public SpriteRenderer sprite;
		/// <summary>애니메이션</summary>
		public Animator animator { get; private set; }
		/// <summary>파티클 이펙트</summary>
		public ParticleSystem particleEffect;

		public static int totalCount { get; private set; }
		public Cell targetCell { get; private set; }
		public Vector3 startPos { get; private set; }
		public Vector3 endPos { get; private set; }

		private float _moveTime;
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
			// Arrival disables the animator, so enabling it here lets a reused object animate
			// again.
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
						var progress = _stepTime / _moveTime;
						if (progress < 1.0f)
						{
							// Squared progress starts slowly and speeds up; at half the time, only
							// 25% of the distance is covered.
							transform.position = Vector3.Lerp(startPos, endPos, progress * progress);
						}
						else
						{
							transform.position = endPos;

							// The block is handled only when DirectRemoveLinkObject returns null.
							if (targetCell.DirectRemoveLinkObject(ObjectBase.DestroyType.SPECIAL) == null)
							{
								if (targetCell.linkBlock != null)
								{
									if (targetCell.linkBlock.blockInfo.IsMatchBlock())
									{
										// A plain match block awards 20 plus the character's bonus
										// and shows a floating score; a special match block gets
										// no score here but is still removed.
										if (targetCell.linkBlock.blockInfo.special == BlockInfo.Special.NONE)
										{
											var score = 20 + GameManager.I.character.GetBlockBonusScore(targetCell.linkBlock.blockInfo);
											GameManager.I.AddScore(score);

											var scoreTextObject = GameObjectManager.I.CreateGameObject("UI", "UIScoreText");
											scoreTextObject.transform.SetParent(GameUIManager.I.uiNumberTextRoot);
											scoreTextObject.transform.position = GameUIManager.WorldToUI(targetCell.transform.position);
											scoreTextObject.transform.localScale = Vector3.one;
											scoreTextObject.GetComponent<UIScoreText>().SetScore(targetCell.linkBlock.blockInfo.type, score);
										}

										targetCell.linkBlock.GetComponent<BlockMatch>().Remove(ObjectBase.DestroyType.NORMAL, true, true, true);
										targetCell.DisableDrop(0.3f);
									}
									else
									{
										// A block that is not a match block uses the plain Remove,
										// with no pause on dropping.
										targetCell.linkBlock.Remove();
									}
								}
							}

							// The sprite and animator turn off while the particle system keeps
							// emitting until step 1 sees zero particles.
							sprite.enabled = false;
							animator.enabled = false;
							SetStep(1);

							GameSoundManager.I.PlaySound("FX", "congratulation");
						}
					}
					break;
				case 1:
					{
						if (particleEffect.particleCount == 0)
						{
							gameObject.SetActive(false);
						}
					}
					break;
			}
		}

		/// <summary>초기화</summary>
		public void Init(Cell target_cell, Vector3 start_pos, Vector3 end_pos)
		{
			targetCell = target_cell;
			startPos = start_pos;
			endPos = end_pos;
			// Duration is distance divided by 800, so 400 units take 0.5 seconds. With zero
			// distance, the first Update divides by zero, progress becomes infinite and the
			// arrival branch runs at once.
			_moveTime = Vector3.Distance(startPos, endPos) / 800.0f;

			transform.position = startPos;
			transform.localEulerAngles = new Vector3(0.0f, 0.0f, -Util.ContAngle(Vector3.up, endPos - startPos));

			gameObject.SetActive(true);

			sprite.enabled = true;
			particleEffect.Play();
			animator.Play("RemoveObject", 0, 0.0f);

			GameSoundManager.I.PlaySound("FX", "build-collect");

			// Resetting the step timer here makes a reused object start step 0 from time zero.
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
