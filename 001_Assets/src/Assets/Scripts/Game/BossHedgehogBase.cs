/*
 * Hedgehog boss behaviour on top of BossBase: it falls onto the board on advent, charges across it
 * after special hits, and fires thorn effects at random matchable blocks as its action. Both
 * entrances swap the skeleton for an animated sprite, destroy everything under the footprint and
 * freeze cell drops, then restore the skeleton, hp bar and drops before returning to WAIT. A
 * special hit sets _moveFlag in Damage; the next qualifying ProcessEndAbility picks a reachable
 * cell and calls SetMove, and Update_Move then drives ProcessMove every frame until arrival.
 * SetBoss places the boss above its link cell so that SetAdvent falls from there.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Evdanix;

namespace EveryPang.Game
{
    public class BossHedgehogBase : BossBase
    {
		/// <summary>
		/// Static, so every hedgehog shares them: the base speed in units per second and the rate
		/// at which the spline-driven acceleration changes.
		/// </summary>
		public static float moveSpeed = 200.0f;
		public static float accelerationSpeed = 8000.0f;
		
		public AudioClip adventAudioClip;
		public AudioClip thornAudioClip;

		/// <summary>
		/// Set by a special hit and cleared when ProcessEndAbility starts a move.
		/// </summary>
		protected bool _moveFlag = false;

		protected override void Update_Advent()
		{
			if(linkCell == null)
			{
				return;
			}

			_stepTime += Time.deltaTime;

			switch(_step)
			{
			case 0:
			{
				// The fall takes 0.5 seconds with quadratic easing: at 0.25 seconds time is 0.5,
				// which squares to 0.25 of the way.
				float time = _stepTime / 0.5f;

				if(time < 1.0f)
				{
					float acc = time * time;
					transform.position = Vector3.Lerp(_startPos, _endPos, acc);
				}
				else
				{
					transform.position = _endPos;

					// On landing, destroys everything in the (size+2) square from the link cell
					// and blocks drops there with no time limit, until step 1 re-enables them.
					for(int i = 0; i < (int)bossInfo.size + 2; ++i)
					{
						for(int j = 0; j < (int)bossInfo.size + 2; ++j)
						{
							Cell cell = linkCell.GetNearCell(i, j);

							if(cell != null)
							{
								DestroyObject(cell);
                                cell.DisableDrop(float.MaxValue);
							}
						}
					}

					// Skips the shake if the camera is already tweening, so shakes don't stack.
					if(DOTween.IsTweening(Camera.main.transform, false) == false)
					{
						Camera.main.transform.DOShakePosition(0.5f, new Vector3(15.0f, 15.0f, 0.0f), 100, 180.0f, false, true);
					}

					GameManager.I.PlayAnimation("surprised", true);
					animator.Play("Advent", 0, 0.0f);
					GameSoundManager.I.PlaySound(adventAudioClip, 1.0f);

					SetStep(1);
				}
			}
			break;

			case 1:
			{
				// After at least 0.2 seconds, waits for the Advent animator state to nearly
				// finish, then re-enables drops on every cell and switches back to the skeleton
				// and hp bar.
				if(_stepTime >= 0.2f)
				{
					if(animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99)
					{
	                    for(int i = 0; i < GameStageManager.I.cellList.list.Count; ++i)
	                    {
	                        Cell cell = GameStageManager.I.cellList.list[i];

	                        if(cell == null)
	                        {
	                            continue;
	                        }

	                        cell.DisableDrop(0.0f);
	                    }

						skeletonAnimation.gameObject.SetActive(true);
						bossHp.gameObject.SetActive(true);
                        sprite.gameObject.SetActive(false);

						PlayWaitAnimation();
						GameManager.I.PlayWaitAnimation();
						SetState(State.WAIT);
					}
				}
			}
			break;
			}
		}

		/// <summary>
		/// Pauses for 0.2 seconds, runs ProcessMove each frame until arrival, then after another
		/// 0.1 seconds restores drops, visuals and WAIT.
		/// </summary>
		protected override void Update_Move()
		{
			if(linkCell == null)
			{
				return;
			}

			_stepTime += Time.deltaTime;

			switch(_step)
			{
			case 0:
				if(_stepTime >= 0.2f)
				{
					SetStep(1);
				}
				break;

			case 1:
			{
				if(ProcessMove(new Vector3[]{
						new Vector3(-2.0f, -5.0f, 0.0f),
						new Vector3(0.0f, 0.0f, 0.0f),
						new Vector3(1.0f, 0.0f, 0.0f),
						new Vector3(3.0f, 5.0f, 0.0f)
				})){
					SetStep(2);
				}
			}
			break;
			
			case 2:
				if(_stepTime >= 0.1f)
				{
                    for(int i = 0; i < GameStageManager.I.cellList.list.Count; ++i)
                    {
                        Cell cell = GameStageManager.I.cellList.list[i];

                        if(cell == null)
                        {
                            continue;
                        }

                        cell.DisableDrop(0.0f);
                    }

					skeletonAnimation.gameObject.SetActive(true);
					bossHp.gameObject.SetActive(true);
                    sprite.gameObject.SetActive(false);

					PlayWaitAnimation();
					GameManager.I.PlayWaitAnimation();
                    SetState(State.WAIT);
				}
				break;
			}
		}

		/// <summary>
		/// Stays in the ACITON state that OnAction entered until EnemyEffectBase.totalCount reaches
		/// zero.
		/// </summary>
		protected override void Update_Action()
		{
			if(EnemyEffectBase.totalCount == 0)
			{
                SetState(State.WAIT);
			}
		}

		protected bool ProcessMove(Vector3[] spline_curve_point)
		{
			bool result = false;

			Vector3 position = transform.position;

			// weight is the fraction of the path covered, from 0 at the start to 1 at the end. The
			// y of the spline through the given points at that fraction changes moveAcceleration,
			// which is kept at zero or above. Speed is moveSpeed plus that acceleration; for
			// example, with acceleration 0 a 0.02 second frame moves 4 units.
			float weight = 1.0f - (Vector3.Distance(_endPos, position) / _moveDistance);

			Vector3 accelerationPoint = Evdanix.Util.GetSplineCurve(spline_curve_point[0], spline_curve_point[1], spline_curve_point[2], spline_curve_point[3], weight);

			moveAcceleration += accelerationSpeed * Time.deltaTime * accelerationPoint.y;

			if(moveAcceleration < 0.0f)
			{
				moveAcceleration = 0.0f;
			}

            float moveDistance = (moveSpeed + moveAcceleration) * Time.deltaTime;
			_currentMoveDistance += moveDistance;
			position += (_moveDir * moveDistance);

			// Destroys everything under the new footprint and blocks drops there, finding each
			// cell by world position i cells right and j cells down.
			for(int i = 0; i < (int)bossInfo.size + 2; ++i)
			{
				for(int j = 0; j < (int)bossInfo.size + 2; ++j)
				{
					Cell cell = GameStageManager.I.GetCell(position + new Vector3(i * GameStageManager.cellSize, -j * GameStageManager.cellSize));

					if(cell != null)
					{
						DestroyObject(cell, _moveDir);
                        cell.DisableDrop(float.MaxValue);
					}
				}
			}

			// On arrival the boss snaps to _endPos and acceleration returns to zero; a zero
			// direction counts as arrival at once.
			if(_moveDir == Vector3.zero || _currentMoveDistance >= _moveDistance)
			{
				position = _endPos;
				moveAcceleration = 0.0f;
				result = true;
			}

			transform.position = position;

			return result;
		}

        /// <summary>
        /// After a special hit, once an end-ability turn has passed, keeps casting rays in random
        /// directions from the link cell until some hit cell passes CheckEnableMove, then moves to
        /// one of those cells at random. This path returns true without calling the base, so the
        /// heal check and the resets of _damageFlag and the counter skip that turn.
        /// </summary>
        public override bool ProcessEndAbility()
        {
			if(state == State.DEATH)
			{
				return false;
			}

            if(_currentEndAbilityCursor >= 1 && _moveFlag == true)
            {
                List<Cell> moveTargetList = new List<Cell>();

                do
                {
                    moveTargetList.Clear();

                    Vector3 dir = new Vector3((float)Evdanix.Util.RandomMinMax(-100, 100), (float)Evdanix.Util.RandomMinMax(-100, 100), 0.0f).normalized;
                    Ray2D ray = new Ray2D(linkCell.transform.position, dir);

                    RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, ray.direction, Mathf.Infinity, GameManager.I.cellLayerMask);
                    if(hits.Length > 0)
                    {
                        for(int i = 0; i < hits.Length; ++i)
                        {
                            Cell cell = hits[i].collider.GetComponent<Cell>();

                            if(CheckEnableMove(cell) == true)
                            {
                                 moveTargetList.Add(cell);
                            }
                        }
                    }
                } while(moveTargetList.Count == 0);

                SetMove(moveTargetList[Random.Range(0, moveTargetList.Count)]);
                _moveFlag = false;

                return true;
            }

			return base.ProcessEndAbility();
        }

        /// <summary>
        /// Needs a nonzero thorn count and at least one block kind. One kind is chosen for every
        /// thorn in this action, and the angry state adds one thorn.
        /// </summary>
        protected override void OnAction()
		{
			if(bossInfo.createObstockBlockCount == 0)
			{
				return;
			}

			if(bossInfo.obstockBlockList.Count == 0)
			{
				return;
			}

			PlayAnimation("attack", false);

			MyData.Data.eBlockKind blockKind = bossInfo.obstockBlockList[Random.Range(0, bossInfo.obstockBlockList.Count)];

			int thornCount = bossInfo.createObstockBlockCount;

			if(angryFlag == true)
			{
				++thornCount;
			}

			List<Cell> cellList = new List<Cell>();
			// Candidates are unlocked cells whose linked block is matchable.
			for(int i = 0; i < GameStageManager.I.cellList.list.Count; ++i)
			{
				Cell cell = GameStageManager.I.cellList.list[i];

				if(cell == null)
				{
					continue;
				}

				if(cell.IsLock() == true)
				{
					continue;
				}

				if(cell.linkBlock == null)
				{
					continue;
				}

				if(cell.linkBlock.blockInfo.IsMatchBlock() == false)
				{
					continue;
				}

				cellList.Add(cell);
			}

			// Each thorn takes a different cell, so with fewer candidates than thorns only that
			// many are launched.
			for(int i = 0; i < thornCount; ++i)
			{
				if(cellList.Count > 0)
				{
					int random = Random.Range(0, cellList.Count);
					Cell cell = cellList[random];

					GameObject thornEffect = GameObjectManager.I.CreateGameObject("Effect", "HedgehogThornEffect");
					thornEffect.transform.SetParent(GameManager.I.root);
					thornEffect.transform.position = pivot.transform.position;
					thornEffect.GetComponent<HedgehogThornEffect>().Init(blockKind, cell);

					cellList.Remove(cell);
				}
			}

            // Enters ACITON even if no thorn was launched; Update_Action returns to WAIT once
            // EnemyEffectBase.totalCount is zero.
            SetState(State.ACITON);

			GameSoundManager.I.PlaySound(thornAudioClip, 1.0f);
		}

		/// <summary>
		/// Blocks drops on every cell for the whole move; step 2 of Update_Move re-enables them.
		/// </summary>
		public override void SetMove(Cell target_cell)
		{
			base.SetMove(target_cell);

			for(int i = 0; i < GameStageManager.I.cellList.list.Count; ++i)
			{
				Cell cell = GameStageManager.I.cellList.list[i];

				if(cell == null)
				{
					continue;
				}

                cell.DisableDrop(float.MaxValue);
			}

			GameManager.I.PlayAnimation("surprised", true);
		}

        public override void SetAdvent()
        {
            base.SetAdvent();

            skeletonAnimation.gameObject.SetActive(false);
            bossHp.gameObject.SetActive(false);
            sprite.gameObject.SetActive(true);

            _startPos = transform.position;
            _endPos = linkCell.transform.position;
            _moveDir = (_endPos - _startPos).normalized;

            _moveDistance = Vector3.Distance(_startPos, _endPos);
            _currentMoveDistance = 0.0f;

            animator.Play("Move", 0, 0.0f);

            GameSoundManager.I.PlaySound(moveAudioClip, 1.0f);
        }

		/// <summary>
		/// Places the boss at y 1450 above its link cell. SetAdvent uses this as the start of the
		/// fall, so SetBoss has to run first.
		/// </summary>
		public override void SetBoss(BossInfo boss_info, MissionInfo mission_info)
		{
			base.SetBoss(boss_info, mission_info);

			transform.position = new Vector3(linkCell.transform.position.x, 1450.0f, 0.0f);
		}

		/// <summary>
		/// Starts a move on a later end-ability turn when the base recorded a special hit in
		/// _damageFlag.
		/// </summary>
		public override void Damage(int damage_, bool special_)
		{
			base.Damage(damage_, special_);

			if(_damageFlag == 2)
			{
				_moveFlag = true;
			}
		}
    }
}
