/*
 * Runs a boss that surfaces onto the board, attacks and hides above it again. While visible,
 * OnAction spawns thorn effects on random unlocked match-block cells, and the action state lasts
 * until no enemy effects remain. A _damageFlag of 2 arms _hideFlag, and at the next end-ability
 * turn the boss rises to y 1450 and unlinks from its cell. AddCursor counts hidden turns into
 * _hideCursor. Once one has passed, the boss drops onto a random cell whose footprint fits and
 * calls DestroyObject on the cells under it.
 */
using UnityEngine;
using System.Collections.Generic;
using Evdanix;

using DG.Tweening;

namespace EveryPang.Game
{
	public class BossKingSpiderBase : BossBase 
	{
		public AudioClip thornAudioClip;

		public bool isHide {get; protected set;}

		protected bool _hideFlag;

		/// <summary>
		/// Turns passed while hidden; AddCursor raises it and SetHide resets it to 0.
		/// </summary>
		protected int _hideCursor;

		protected override void Update_Action()
		{
			if(EnemyEffectBase.totalCount == 0)
			{
				SetState(State.WAIT);
			}
		}

		protected override void Update_Move()
		{
			if(linkCell == null) // 사전에 위치할 Cell이 차있을 경우.
			{
				return;
			}

			_stepTime += Time.deltaTime;

			float ratio;

			if (isHide) {
				switch (_step) {
				case 0:
					// Squared easing over 0.5 s: at 0.25 s the ratio is 0.5, so the boss has
					// covered a quarter of the path.
					ratio = _stepTime / 0.5f;
					if (ratio < 1) {
						float ratio2 = ratio * ratio;
						transform.position = Vector3.Lerp (_startPos, _endPos, ratio2);
					} else {
						linkCell.SetLinkBoss (null, true);
						transform.position = _endPos;
						GameManager.I.PlayWaitAnimation ();

						SetState (State.WAIT);
					}
					break;
				}

			} else {
				switch (_step) {
				case 0:
					ratio = _stepTime / 0.5f;
					if (ratio < 1) {
						float ratio2 = ratio * ratio;
						transform.position = Vector3.Lerp (_startPos, _endPos, ratio2);
					} else {
						transform.position = _endPos;

						// Clears each cell of the (size+2)-square footprint from linkCell. These
						// cells get DisableDrop(float.MaxValue) here, and every cell on the board
						// gets DisableDrop(0) in step 1.
						for (int i = 0; i < (int)bossInfo.size + 2; i++) {
							for (int k = 0; k < (int)bossInfo.size + 2; k++) {
								Cell cell = linkCell.GetNearCell (i, k);
								if (cell != null) {
									DestroyObject (cell);
									cell.DisableDrop (float.MaxValue);
								}
							}
						}

						// Skips the shake if the camera is already tweening, so shakes do not
						// stack.
						if(DOTween.IsTweening(Camera.main.transform, false) == false)
						{
							Camera.main.transform.DOShakePosition (0.5f, new Vector3 (15, 15, 0), 100, 180, false, true);
						}

						GameManager.I.PlayAnimation ("surprised", true);
						skeletonAnimation.gameObject.SetActive (true);
						bossHp.gameObject.SetActive (true);
						sprite.gameObject.SetActive (false);

						PlayWaitAnimation ();

						GameSoundManager.I.PlaySound (moveAudioClip, 1f);

						GameObject effect = GameObjectManager.I.CreateGameObject ("Effect", "KingSpiderMoveEffect");
						effect.transform.SetParent (GameManager.I.root);
						effect.transform.position = pivot.transform.position;
						effect.SetActive (true);

						SetStep (1);
					}
					break;
				case 1:
					{
						// Waits at least 0.2 s and for the animator's current clip to reach 99%
						// before ending the move.
						if (_stepTime >= 0.2f) {
							if (animator.GetCurrentAnimatorStateInfo (0).normalizedTime >= 0.99) {
								for (int i = 0; i < GameStageManager.I.cellList.list.Count; i++) {
									Cell cell = GameStageManager.I.cellList.list [i];
									if (cell == null) {
										continue;
									}

									cell.DisableDrop (0);
								}

								GameManager.I.PlayWaitAnimation ();
								SetState (State.WAIT);
							}
						}
					}
					break;
				}
			}
		}

		public override void ProcessAction ()
		{
			if(isHide) // 현재 은신 중일 경우 공격 불가능.
			{
				return;
			}

			base.ProcessAction ();
		}

		public override bool ProcessEndAbility ()
		{
			if(state == State.DEATH) {return false;}

			if(isHide) // 은신 중일 때의 턴 대응.
			{
				if(_hideCursor >= 1) // 1턴이 지날 경우 은신 해제.
				{
					// Cell List 재작성.
					List<Cell> tempList = new List<Cell> ();
					do {
						tempList.Clear ();
						for(int i = 0; i < GameStageManager.I.cellList.list.Count; i++)
						{
							Cell cell = GameStageManager.I.cellList.list[i];
							if(CheckEnableMove(cell))
							{
								tempList.Add (cell);
							}
						}
					} while(tempList.Count == 0);

					// 등장 위치 선정.
					Cell pivot = tempList[Random.Range (0, tempList.Count)];
					// Starts above the chosen cell at the hiding height of 1450, so the drop is
					// straight down.
					transform.position = new Vector3 (pivot.transform.position.x, 1450, 0);

					SetHide(false); // 은신 해제.
					SetMove(pivot); // 슬라임 이동.
				}
			}
			else
			{
				// Hides only when damage armed _hideFlag; this returns true without running the
				// base end-ability step.
				if(_currentEndAbilityCursor >= 1) // 1턴이 지날 경우 몸을 다시 숨김.
				{
					if(_hideFlag) // 조각 아이템에 의한 몸을 숨기기 위한 콜백
					{
						SetHide(true);
						SetMove(null);
						_hideFlag = false;

						return true;
					}
				}
			}

			return base.ProcessEndAbility ();
		}

		protected override void OnAction ()
		{
			PlayAnimation ("attack", false);

			// Thorn count is createObstockBlockCount plus one when angry, so 3 becomes 4. Cells
			// are drawn without repeats, and fewer are used if fewer qualify.
			int countAll = bossInfo.createObstockBlockCount;
			if (angryFlag) {
				countAll += 1;
			}

			// 설치 가능 Block List 대입.
			List<Cell> tempList = new List<Cell> ();
			for(int i = 0; i < GameStageManager.I.cellList.list.Count; i++)
			{
				Cell cell = GameStageManager.I.cellList.list[i];
				if (cell == null) {
					continue;
				}

				if (cell.IsLock ()) {
					continue;
				}

				if (cell.linkBlock == null) {
					continue;
				}

				if (!cell.linkBlock.blockInfo.IsMatchBlock ()) {
					continue;
				}

				tempList.Add (cell);
			}

			// 설치 가능 Block 분류.
			for (int k = 0; k < countAll; k++) {
				if (tempList.Count > 0) {
					int random = Random.Range (0, tempList.Count);
					Cell cell = tempList [random];
					CreateKingSpiderThornEffect (cell);
					tempList.Remove (cell);
				} else {
					break;
				}
			}

			SetState(State.ACITON);

			GameSoundManager.I.PlaySound (thornAudioClip);
		}

		/// <summary>
		/// Empty hook; subclasses spawn the visible effect for each chosen cell.
		/// </summary>
		protected virtual void CreateKingSpiderThornEffect(Cell target_cell)
		{
		}

		void SetHide(bool hide_)
		{
			isHide = hide_;
			_hideCursor = 0;
		}

		public override void SetAdvent ()
		{
			base.SetAdvent ();

			SetHide (false);
			SetMove (linkCell);

		}

		public override void SetMove (Cell target_cell)
		{			
			_startPos = transform.position;

			// A null target means hide: the end point is straight up at y 1450. Otherwise the end
			// point is linkCell's position, read after SetLinkBoss.
			if(target_cell != null)
			{
				target_cell.SetLinkBoss(this, true);
				_endPos = linkCell.transform.position;
			}
			else
			{
				_endPos = new Vector3(_startPos.x, 1450, 0);
			}

			SetState(State.MOVE);

			_moveDir = (_endPos - _startPos).normalized;
			_moveDistance = Vector3.Distance(_startPos, _endPos);
			_currentMoveDistance = 0;

			skeletonAnimation.gameObject.SetActive (false);
			bossHp.gameObject.SetActive (false);
			sprite.gameObject.SetActive (true);

			animator.Play("Move", 0,0);

			GameSoundManager.I.PlaySound ("FX", "spider-cast01");
		}

		/// <summary>
		/// Every cell of the (size+2)-square from cell_ must exist and not be NONE; if (int)size is
		/// 1, that is 3 by 3, nine cells.
		/// </summary>
		public override bool CheckEnableMove (Cell cell_)
		{
			for (int i = 0; i < (int)bossInfo.size + 2; i++) {
				for (int k = 0; k < (int)bossInfo.size + 2; k++) {
					Cell cell = cell_.GetNearCell (i, k);
					if (cell == null) {
						return false;
					}

					if (cell.cellInfo.type == Define.CellType.NONE) {
						return false;
					}
				}
			}

			return true;
		}

		public override void SetBoss(BossInfo boss_info, MissionInfo mission_info)
		{
			base.SetBoss(boss_info, mission_info);

			transform.position = new Vector3 (linkCell.transform.position.x, 1450, 0);
			// Raising the pivot 20 units moves where thorn and move effects spawn.
			pivot.transform.localPosition += new Vector3 (0, 20, 0);
		}

		/// <summary>
		/// While hidden, turns count toward reappearing instead of the base cursor.
		/// </summary>
		public override void AddCursor ()
		{
			if(isHide) // 숨었을 경우 1턴 유예.
			{
				_hideCursor++;
			}
			else
			{
				base.AddCursor ();
			}
		}
			
		public override void Damage (int damage_, bool special_)
		{
			base.Damage (damage_, special_);

			if(_damageFlag == 2)
			{
				_hideFlag = true;
			}
		}
	}
}
