/*
 * Wild pig boss that starts off-board at one of four random spots and charges toward its link
 * cell, destroying and freezing every cell it passes over. SetMove blocks drops on all cells and
 * plays the "surprised" animation. ProcessMove is then called each frame until it reports arrival.
 * On arrival the sprite is swapped for the skeleton animation and HP bar, and after a 0.3 s pause
 * drops are re-enabled and the boss enters WAIT.
 */
using UnityEngine;
using Evdanix;

namespace EveryPang.Game
{
	public class BossWildPigBase : BossBase 
	{
		/// <summary>
		/// Static, so it is shared by every wild pig; moveAcceleration is added on top of it.
		/// </summary>
		public static float moveSpeed = 200f;
		/// <summary>
		/// Scales the spline's y value into the acceleration gained each second.
		/// </summary>
		public static float accelerationSpeed = 8000f;

		protected override void Update_Advent()
		{
			if(linkCell == null)
				return;

			_stepTime += Time.deltaTime;

			switch(_step)
			{
				case 0:
				{
					// Step 0: keep charging until ProcessMove reports arrival.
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
						// Step 1, after 0.3 s: DisableDrop(0f) lifts the block that SetMove put on
						// every cell.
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
					}
				}
				break;
			}
		}

		protected bool ProcessMove(Vector3[] spline_curve_point)
		{
			bool ret = false;

			Vector3 newPos = transform.position;

			// Progress is taken from the remaining distance: with _moveDistance 400 and 100 left,
			// move_amount is 0.75.
			float move_amount = 1 - Vector3.Distance(_endPos, newPos) / _moveDistance;
			Vector3 ret2 = Util.GetSplineCurve(spline_curve_point[0], spline_curve_point[1], spline_curve_point[2], spline_curve_point[3], move_amount);
			
			// A positive spline y speeds the boss up and a negative one slows it; the clamp keeps
			// the speed from dropping below moveSpeed.
			moveAcceleration += accelerationSpeed * Time.deltaTime * ret2.y;
			if(moveAcceleration < 0)
				moveAcceleration = 0;

			float move_distance = (moveSpeed + moveAcceleration) * Time.deltaTime;
			_currentMoveDistance += move_distance;
			newPos += _moveDir * move_distance;

			// Probes a (size+2)-square footprint on an 84-unit grid, going right and down from
			// newPos; if (int)size is 1, that is 9 probes at offsets 0, 84 and 168.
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
			
			// Snaps to _endPos on arrival or overshoot, and also when there is no direction; the
			// acceleration reset makes the next charge start at base speed.
			if(_moveDir == Vector3.zero || _currentMoveDistance >= _moveDistance)
			{
				newPos = _endPos;
				moveAcceleration = 0f;
				ret = true;
			}

			transform.position = newPos;

			return ret;
		}

		public override void SetAdvent()
		{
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

				cell.DisableDrop(float.MaxValue);
			}

			GameManager.I.PlayAnimation("surprised", true);
		}

		public override void SetBoss(BossInfo boss_info, MissionInfo mission_info)
		{
			base.SetBoss(boss_info, mission_info);

			// Places the boss left of the board by 67 plus its footprint width; if (int)size is 1,
			// x is -(67 + 3*84) = -319.
			float startPos = -(67f + ((int)bossInfo.size + 2) * 84f);

			// Picks the left start or x 860, each either high (y 1000) or low (y 50).
			switch(Random.Range(0, 4))
			{
				case 0: transform.position = new Vector3(startPos, 1000f, 0f);					break;
				case 1: transform.position = new Vector3(860f, 1000f, 0f);			break;

				case 2: transform.position = new Vector3(startPos, 50f, 0f);					break;
				case 3: transform.position = new Vector3(860f, 50f, 0f);			break;
			}
		}
	}
}
