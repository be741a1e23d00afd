using UnityEngine;
using System.Collections.Generic;
using Evdanix;

namespace EveryPang.Game
{
	/// <summary>
	/// Boss that slides in across the board, clearing every cell its footprint passes, and moves
	/// again after its second damage stage.
	/// </summary>
	public class BossSkunkBase : BossBase 
	{
		public static float moveSpeed = 200f;
		public static float accelerationSpeed = 8000f;

		public AudioClip fartAudioClip;

		protected bool _moveFlag;
		
		protected override void Update_Advent()
		{
			if(linkCell == null)
				return;

			_stepTime += Time.deltaTime;

			switch(_step)
			{
				case 0:
				{
					if(ProcessMove(new Vector3[]{ new Vector3(-2, -5, 0), Vector3.zero, new Vector3(1, 0, 0), new Vector3(3, 5, 0) }))
					{
						skeletonAnimation.gameObject.SetActive(true);
						bossHp.gameObject.SetActive(true);
						sprite.gameObject.SetActive(false);

						SetStep(1);
					}
				}
				break;

				case 1:
				{
					if(_stepTime >= 0.3f)
					{
						for(int i = 0; i < GameStageManager.I.cellList.list.Count; ++i)
						{
							Cell cell = GameStageManager.I.cellList.list[i];

							if(cell == null)
								continue;

							// Passes 0 in place of the float.MaxValue that SetMove gave every
							// cell.
							cell.DisableDrop(0f);
						}

						PlayWaitAnimation();
						GameManager.I.PlayWaitAnimation();

						SetState(State.WAIT);
					}
				}
				break;
			}
		}

		protected override void Update_Move()
		{
			if(linkCell == null)
				return;

			_stepTime += Time.deltaTime;

			switch(_step)
			{
				case 0:
				{
					if(ProcessMove(new Vector3[]{ new Vector3(-2, -5, 0), Vector3.zero, new Vector3(1, 0, 0), new Vector3(3, 5, 0) }))
					{
						skeletonAnimation.gameObject.SetActive(true);
						bossHp.gameObject.SetActive(true);
						sprite.gameObject.SetActive(false);

						SetStep(1);
					}
				}
				break;

				case 1:
				{
					if(_stepTime >= 0.3f)
					{
						for(int i = 0; i < GameStageManager.I.cellList.list.Count; ++i)
						{
							Cell cell = GameStageManager.I.cellList.list[i];

							if(cell == null)
								continue;

							cell.DisableDrop(0f);
						}

						PlayWaitAnimation();
						GameManager.I.PlayWaitAnimation();

						SetState(State.WAIT);

						// _angrySoundFlag makes the angry sound play only once.
						if(angryFlag && _angrySoundFlag == false)
						{
							GameSoundManager.I.PlaySound(angryAudioClip, 1f);
							_angrySoundFlag = true;
						}
					}
				}
				break;
			}
		}

		protected bool ProcessMove(Vector3[] spline_curve_point)
		{
			bool ret = false;

			Vector3 newPos = transform.position;

			// Fraction of the path already covered: 0 at the start and 1 at _endPos. For example,
			// with _moveDistance 840 and 210 still to go, the fraction is 0.75.
			float move_amount = 1 - Vector3.Distance(_endPos, newPos) / _moveDistance;
			Vector3 ret2 = Util.GetSplineCurve(spline_curve_point[0], spline_curve_point[1], spline_curve_point[2], spline_curve_point[3], move_amount);

			// The spline's y value at that fraction speeds the boss up or slows it down. The clamp
			// keeps the speed from dropping below moveSpeed.
			moveAcceleration += accelerationSpeed * Time.deltaTime * ret2.y;
			if(moveAcceleration < 0)
				moveAcceleration = 0;

			float move_distance = (moveSpeed + moveAcceleration) * Time.deltaTime;
			_currentMoveDistance += move_distance;
			newPos += _moveDir * move_distance;

			// Sweeps a square of size+2 cells, 84 units apart, going right and down from the new
			// position. For example, a size cast of 1 gives 3x3 cells.
			for(int x = 0; x < (int)bossInfo.size + 2; ++x)
			for(int y = 0; y < (int)bossInfo.size + 2; ++y)
			{
				Cell cell = GameStageManager.I.GetCell(newPos + new Vector3((x * 84), (-y * 84)));
				
				if(cell != null)
				{
					DestroyObject(cell, _moveDir);
					cell.DisableDrop(float.MaxValue);
				}
			}
			
			// A zero direction ends the move at once. Snapping to _endPos removes the overshoot
			// from the last frame.
			if(_moveDir == Vector3.zero || _currentMoveDistance >= _moveDistance)
			{
				newPos = _endPos;
				moveAcceleration = 0f;
				ret = true;
			}

			transform.position = newPos;

			return ret;
		}

		public override bool ProcessEndAbility()
		{
			if(state == State.DEATH)
				return false;

			// The move is armed in Damage when _damageFlag reaches 2. It is used once here, then
			// cleared.
			if(_currentEndAbilityCursor >= 1 && _moveFlag == true)
			{
				List<Cell> nextCells = new List<Cell>();

				// Casts random rays from the boss cell until at least one hit cell passes
				// CheckEnableMove.
				do
				{
					nextCells.Clear();

					Vector3 targetDir = new Vector3(Util.RandomMinMax(-100, 100), Util.RandomMinMax(-100, 100), 0).normalized;
					var ray = new Ray2D(linkCell.transform.position, targetDir);
					var hit = Physics2D.RaycastAll(ray.origin, ray.direction, Mathf.Infinity, GameManager.I.cellLayerMask);

					if(hit.Length > 0)
					{
						for(int i = 0; i < hit.Length; ++i)
						{
							Cell cell = hit[i].collider.GetComponent<Cell>();
							
							if(CheckEnableMove(cell))
							{
								nextCells.Add(cell);
							}
						}
					}
				} while(nextCells.Count == 0);

				SetMove(nextCells[Random.Range(0, nextCells.Count)]);

				_moveFlag = false;

				return true;
			}

			return base.ProcessEndAbility();
		}

		protected override void OnAction()
		{
			// The eight cells around a 2x2 block at (0..1, 0..1), without corners: two above, two
			// below and two on each side.
			Define.Point[] actionPoints = new Define.Point[]
			{
				new Define.Point(0, -1),
				new Define.Point(1, -1),
				new Define.Point(0, 2),
				new Define.Point(1, 2),

				new Define.Point(-1, 0),
				new Define.Point(-1, 1),
				new Define.Point(2, 0),
				new Define.Point(2, 1),
			};

			List<Cell> target_cell_list = new List<Cell>();

			for(int i = 0; i < actionPoints.Length; i++)
			{
				Cell cell = linkCell.GetNearCell(actionPoints[i].x, actionPoints[i].y);

				if(cell == null)
					continue;

				if(cell.cellInfo.type == CellInfo.Type.DISABLE)
					continue;

				if(cell.IsLock())
					continue;

				if(cell.linkBlock == null)
					continue;

				// Only match blocks and rainbow blocks can be stunned.
				if(cell.linkBlock.blockInfo.IsMatchBlock() == false
				&& cell.linkBlock.blockInfo.type != BlockInfo.Type.RAINBOW)
					continue;

				target_cell_list.Add(cell);
			}
			
			CreateSkunkStunEffect(target_cell_list);
			
			PlayAnimation("attack", false);
		}

		protected virtual void CreateSkunkStunEffect(List<Cell> target_cell_list)
		{	
			GameSoundManager.I.PlaySound(fartAudioClip, 1f);
		}

		public override void SetAdvent()
		{
			// Moving toward its own linkCell turns the entry slide into an ordinary move that ends
			// on that cell.
			SetMove(linkCell);

			base.SetAdvent();
		}

		public override void SetMove(Cell target_cell)
		{
			base.SetMove(target_cell);

			for(int i = 0; i < GameStageManager.I.cellList.list.Count; ++i)
			{
				Cell cell = GameStageManager.I.cellList.list[i];

				if(cell == null)
					continue;

				// Drops stay blocked on every cell until the move ends, when Update_Advent or
				// Update_Move passes 0.
				cell.DisableDrop(float.MaxValue);
			}

			GameManager.I.PlayAnimation("surprised", true);
		}

		public override void SetBoss(BossInfo boss_info, MissionInfo mission_info)
		{
			base.SetBoss(boss_info, mission_info);

			// Starts just off the left edge by the swept width. For example, a size of 1 gives
			// -(67 + 3 * 84) = -319.
			float startPos = -(67f + ((int)bossInfo.size + 2) * 84f);

			switch(Random.Range(0, 4))
			{
				case 0: transform.position = new Vector3(startPos, 1000f, 0f);					break;
				case 1: transform.position = new Vector3(860f, 1000f, 0f);			break;

				case 2: transform.position = new Vector3(startPos, 50f, 0f);					break;
				case 3: transform.position = new Vector3(860f, 50f, 0f);			break;
			}
		}

		public override void Damage(int damage_, bool special_)
		{
			base.Damage(damage_, special_);

			if(_damageFlag == 2)
				_moveFlag = true;
		}
	}
}
