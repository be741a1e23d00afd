/*
 * Wild pig that bounces off after its first charge. On impact it shakes the camera, spawns a crash
 * effect at its leading edge and picks a new target through random raycasts. Those raycasts are
 * steered away from footprint edges that border empty cells. It then charges to that cell and
 * settles as the base advent does. OnAction starts each new charge by casting random rays until
 * one hits a movable cell.
 */
using UnityEngine;
using System.Collections.Generic;
using Evdanix;
using DG.Tweening;

namespace EveryPang.Game
{	
	public class BossWildPigBounce : BossWildPigBase 
	{
		protected override void Update_Move()
		{
			if(linkCell == null)
				return;

			_stepTime += Time.deltaTime;

			switch(_step)
			{
				case 0:
				{
					// Step 0: first charge; the impact and bounce selection below run once, on
					// arrival.
					if(ProcessMove(new Vector3[]{ new Vector3(-1, -2, 0), Vector3.zero, new Vector3(1, 0, 0), new Vector3(1, 0, 0) }))
					{
						// Shaking only when the camera is not already tweening keeps shakes from
						// stacking.
						if(DOTween.IsTweening(Camera.main.transform) == false)
							Camera.main.transform.DOShakePosition(0.5f, new Vector3(15, 15, 0), 100, 180f, false, true);
							
						// Half the footprint along the move direction puts the effect at the front
						// edge; if (int)size is 1, that is 84*3*0.5 = 126 units.
						Vector3 push = _moveDir * (84 * ((int)bossInfo.size + 2) * 0.5f);
						GameObject go = GameObjectManager.I.CreateGameObject("Effect", "CrashEffect");
						go.transform.SetParent(GameManager.I.root);
						go.transform.position = pivot.transform.position + push;
						go.transform.localScale = Vector3.one;
						go.SetActive(true);
						
						List<Cell> nextCells = new List<Cell>();
						int[,] cells = new int[(int)bossInfo.size + 2, (int)bossInfo.size + 2];

						for(int x = 0; x < (int)bossInfo.size + 2; x++)
						for(int y = 0; y < (int)bossInfo.size + 2; y++)
						{
							Cell cell = this.linkCell.GetNearCell(x, y);
							
							cells[x, y] = cell.CheckNearEmptyCell();
						}
													
						// emptyTop is true if any cell in footprint row 0 gets a nonzero
						// CheckNearEmptyCell result; emptyLeft does the same for column 0.
						bool emptyTop = false;
						for(int x = 0; x < (int)bossInfo.size + 2; x++)
						{
							Cell cell = this.linkCell.GetNearCell(x, 0);					
							if(cell.CheckNearEmptyCell() == 0)
								continue;
							
							emptyTop = true;
							break;
						}
						
						bool emptyLeft = false;
						for(int y = 0; y < (int)bossInfo.size + 2; y++)
						{
							Cell cell = this.linkCell.GetNearCell(0, y);
							if(cell.CheckNearEmptyCell() == 0)
								continue;
							
							emptyLeft = true;
							break;
						}
													
						// Random rays are retried until at least one movable cell is collected.
						do
						{
							nextCells.Clear();

							// With emptyTop, the y component has the opposite sign of _moveDir.y;
							// with emptyLeft, the x component has the opposite sign of _moveDir.x;
							// otherwise y is random and scaled by _moveDir.y.
							Vector3 targetDir;
							if(emptyTop)
								targetDir = new Vector3(Util.RandomMinMax(-100, 100), -_moveDir.y / Mathf.Abs(_moveDir.y) * Util.RandomMinMax(10, 100), 0).normalized;
							else if(emptyLeft)
								targetDir = new Vector3(-_moveDir.x / Mathf.Abs(_moveDir.x) * Util.RandomMinMax(10, 100), Util.RandomMinMax(-100, 100), 0).normalized;
							else
								targetDir = new Vector3(Util.RandomMinMax(-100, 100), _moveDir.y * Util.RandomMinMax(-100, 100), 0).normalized;
								
							var ray = new Ray2D(linkCell.transform.position, targetDir);
							// An infinite-length cast on the cell layer collects every cell along
							// the ray.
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

						// SetMove here blocks drops again and resets the move target for step 1.
						Cell target_cell = nextCells[Random.Range(0, nextCells.Count)];
						SetMove(target_cell);

						SetStep(1);
					}
				}
				break;

				case 1:
				{
					// Step 1: the bounce charge; on arrival, the skeleton and HP bar are shown.
					if(ProcessMove(new Vector3[]{ new Vector3(-2, -5, 0), Vector3.zero, new Vector3(1, 0, 0), new Vector3(3, 5, 0) }))
					{
						skeletonAnimation.gameObject.SetActive(true);
						bossHp.gameObject.SetActive(true);
						sprite.gameObject.SetActive(false);

						SetStep(2);
					}
				}
				break;

				case 2:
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

						// _angrySoundFlag limits the angry sound to one play per boss once
						// angryFlag is set.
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

		protected override void OnAction()
		{
			// Loops until a ray hits a movable cell; hits are scanned from the end of the array
			// backwards and the first movable one becomes the target.
			while(true)
			{
				Vector3 targetDir = new Vector3(Util.RandomMinMax(-100, 100), Util.RandomMinMax(-100, 100), 0).normalized;
				var ray = new Ray2D(linkCell.transform.position, targetDir);
				var hit = Physics2D.RaycastAll(ray.origin, ray.direction, Mathf.Infinity, GameManager.I.cellLayerMask);
				
				if(hit.Length > 0)
				{
					for(int i = hit.Length - 1; i >= 0; --i)
					{
						Cell cell = hit[i].collider.GetComponent<Cell>();
						
						if(CheckEnableMove(cell))
						{
							SetMove(cell);
							return;
						}
					}
				}
			}
		}
	}
}
