/*
 * Drops spider-web fronts onto the board and tracks how many exist. CreateSpiderEffect gathers
 * candidate cells, either from the stage's area point list or from every cell. It then repeatedly
 * asks GetTargetCell for one, removes it from the candidates and spawns a SpiderEffect above it
 * with a staggered start value. GetTargetCell shuffles the candidates, sorts them into priority
 * buckets and picks randomly from the first non-empty bucket it searches. The static totalCount
 * caps how many spiders are sent, and the static _getTargetFlag, reset on each CreateSpiderEffect
 * call, rotates which bucket GetTargetCell searches first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Evdanix;
using EveryPang.Game.Define;

namespace EveryPang.Game
{
	public class FrontSpiderWeb : FrontBase
	{
		/// <summary>
		/// 생성된 모든 거미줄 블록 카운트
		/// </summary>
		public static int totalCount { get; private set; }

		protected override void OnEnable()
		{
			base.OnEnable();

			// Counts enabled instances, not created ones: OnDisable decrements it, so a web that
			// is deactivated and later re-enabled is counted again.
			totalCount++;
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			totalCount--;
		}

		public override bool SubLevel(int sub_)
		{
			if (base.SubLevel(sub_))
			{
				// Quest credit is given only when the base accepted the hit and the level has
				// fallen to zero or below; a hit that leaves the level above zero still returns
				// true, with no credit.
				if (level <= 0)
				{
					GameManager.I.AddQuestBlock(frontInfo.blockKind);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Plays a particle at the web's position under the game root, plus a sound; it does not
		/// remove the web itself.
		/// </summary>
		public override void CreateDestroyEffect()
		{
			// Particle 생성
			var go = GameObjectManager.I.CreateGameObject("Particle", "Particle_SpiderWebEffect");
			go.transform.SetParent(GameManager.I.root);
			go.transform.position = transform.position;
			go.GetComponent<ParticleEffectObject>().Play();

			GameSoundManager.I.PlaySound("FX", "spider-cast02");
		}

		/// <summary>
		/// Index of the priority bucket GetTargetCell searches first. CreateSpiderEffect resets it
		/// to 0 and advances it after each spider, wrapping to 0 when it reaches
		/// E_FOURTH_PRIORITY's integer value.
		/// </summary>
		static int _getTargetFlag = 0;

		public static void CreateSpiderEffect()
		{
			{
				// Nothing happens once the number of enabled webs already meets the stage's
				// limitCount.
				if (totalCount < GameStageManager.I.stageInfo.frontSpiderWebInfo.limitCount)
				{
					List<Cell> target_cell_list = new List<Cell>();

					// A non-empty areaPointList restricts candidates to those coordinates;
					// otherwise every cell in the stage's cell list is considered.
					if(GameStageManager.I.stageInfo.frontSpiderWebInfo.areaPointList.Count > 0)
					{
						for(int i=0; i<GameStageManager.I.stageInfo.frontSpiderWebInfo.areaPointList.Count; ++i)
						{
							var p = GameStageManager.I.stageInfo.frontSpiderWebInfo.areaPointList[i];
							var cell = GameStageManager.I.cellArray[p.x, p.y];

							if (cell == null) continue;
							if (cell.cellInfo.type == CellInfo.Type.DISABLED) continue;
							// A candidate must hold a block or a dummy and must have no front,
							// boss or device on it, so a cell that already has a front is not
							// chosen.
							if (cell.linkBlock == null && cell.linkDummy == null) continue;
							if (cell.linkFront != null) continue;
							if (cell.linkBoss != null) continue;
							if (cell.linkDevice != null) continue;

							target_cell_list.Add(cell);
						}
					}
					else
					{
						for (int i = 0; i < GameStageManager.I.cellList.list.Count; ++i)
						{
							var cell = GameStageManager.I.cellList.list[i];

							if (cell == null) continue;
							if (cell.cellInfo.type == CellInfo.Type.DISABLED) continue;
							if (cell.linkBlock == null && cell.linkDummy == null) continue;
							if (cell.linkFront != null) continue;
							if (cell.linkBoss != null) continue;
							if (cell.linkDevice != null) continue;

							target_cell_list.Add(cell);
						}
					}

					_getTargetFlag = 0;
					// Sends only enough spiders to reach the limit: with limitCount 5 and
					// totalCount 2, up to 3 are sent, fewer if candidates run out.
					int target_spiderweb_count = GameStageManager.I.stageInfo.frontSpiderWebInfo.limitCount - totalCount;
					for (int i = 0; i < target_spiderweb_count; ++i)
					{
						if (target_cell_list.Count == 0) break;

						var cell = GetTargetCell(target_cell_list);
						// Removing the chosen cell keeps two spiders in one call from targeting
						// the same cell.
						target_cell_list.Remove(cell);

						var go = GameObjectManager.I.CreateGameObject("Effect", nameof(SpiderEffect));
						go.transform.SetParent(GameManager.I.root);
						// Spawned at the target cell's x but at a fixed height of 1350 and z 0.
						go.transform.position = new Vector3(cell.transform.position.x, 1350.0f, 0.0f);

						// The second argument grows by 0.2 per spider, so three spiders get 0.0,
						// 0.2 and 0.4.
						go.GetComponent<SpiderEffect>().Init(cell, 0.2f * i);

						_getTargetFlag++;
						if (_getTargetFlag >= (int)DispatchSpiderPriority.E_FOURTH_PRIORITY)
						{
							_getTargetFlag = 0;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns a random cell from the best available bucket. The list is shuffled in place,
		/// which also reorders the caller's list. With enablePriority off, rainbow or material
		/// blocks and egg-worker dummies are picked only when no other candidate remains.
		/// </summary>
		static Cell GetTargetCell(List<Cell> target_cell_list)
		{
			Util.Shuffle(target_cell_list);

			if (GameStageManager.I.stageInfo.frontSpiderWebInfo.enablePriority)
			{
				// One list per DispatchSpiderPriority value below MAX, indexed by the enum's
				// integer value.
				List<Cell>[] sorting_cell_dic = new List<Cell>[(int)DispatchSpiderPriority.MAX];
				for (int i = 0; i < sorting_cell_dic.Length; ++i)
				{
					sorting_cell_dic[i] = new List<Cell>();
				}

				// 매칭 불가능일 경우, 우선순위가 가장 높은 칸들에 배치됨.
				// 안되면 위에서 순서대로 적용.
				// 우선 순위 ( 무조건 적용 )
				//  1 수집해야 할 블럭
				//  2 카드
				//  3 다른 우선순위 조건에 해당되지 않는 일반 블럭
				//  4 상자와 뽑기기계와 알
				// 우선 순위 끝

				for (int i = 0; i < target_cell_list.Count; ++i)
				{
					var cell = target_cell_list[i];

					// This branch has no continue, so a matching cell is added to the first bucket
					// once per matching blockDataList entry and also lands in one of the later
					// buckets.
					if (GameStageManager.I.stageInfo.missionInfo.missioinType == MissionInfo.MissionType.COLLECTION)
					{
						if (cell.linkBlock != null)
						{
							for (int j = 0; j < GameStageManager.I.stageInfo.missionInfo.blockDataList.Count; ++j)
							{
								var block_data = GameStageManager.I.stageInfo.missionInfo.blockDataList[j];
								if (cell.linkBlock.blockInfo.type == block_data.type)
								{
									sorting_cell_dic[(int)DispatchSpiderPriority.E_FIRST_PRIORITY].Add(cell);
								}
								else
								{
									// 포함되지 않는 블럭입니다
								}
							}
						}
					}
					else if (GameStageManager.I.stageInfo.missionInfo.missioinType == MissionInfo.MissionType.REMOVE_POISON || GameStageManager.I.stageInfo.missionInfo.missioinType == MissionInfo.MissionType.FIND)
					{
						if (cell.linkBack != null && cell.linkBack.backInfo.type == BackInfo.Type.POISON)
						{
							sorting_cell_dic[(int)DispatchSpiderPriority.E_FIRST_PRIORITY].Add(cell);
							continue;
						}
					}
					else if (GameStageManager.I.stageInfo.missionInfo.missioinType == MissionInfo.MissionType.REMOVE_HYPNOSIS)
					{
						if (cell.linkSkin != null && cell.linkSkin.skinInfo.type == SkinInfo.Type.HYPNOSIS)
						{
							sorting_cell_dic[(int)DispatchSpiderPriority.E_FIRST_PRIORITY].Add(cell);
							continue;
						}
					}
					else if (GameStageManager.I.stageInfo.missionInfo.missioinType == MissionInfo.MissionType.REMOVE_HAY)
					{
						if (cell.linkDummy != null && cell.linkDummy.dummyInfo.type == DummyInfo.Type.HAY)
						{
							sorting_cell_dic[(int)DispatchSpiderPriority.E_FIRST_PRIORITY].Add(cell);
							continue;
						}
					}

					// 2
					if (cell.linkBlock != null && cell.linkBlock.blockInfo.special != BlockInfo.Special.NONE)
					{
						sorting_cell_dic[(int)DispatchSpiderPriority.E_SECOND_PRIORITY].Add(cell);
					}
					else if ((cell.linkBlock != null && (cell.linkBlock.blockInfo.type == BlockInfo.Type.RAINBOW || cell.linkBlock.blockInfo.type == BlockInfo.Type.MATERIAL)) || (cell.linkDummy != null && cell.linkDummy.dummyInfo.type == DummyInfo.Type.EGG_WORKER))
					{
						// 4
						sorting_cell_dic[(int)DispatchSpiderPriority.E_FOURTH_PRIORITY].Add(cell);
					}
					else
					{
						// 3
						sorting_cell_dic[(int)DispatchSpiderPriority.E_THIRD_PRIORITY].Add(cell);
					}
				}

				// Starts at the rotated bucket and wraps modulo MAX, so each bucket is tried at
				// most once: with the flag at 2 the order is 2, 3 and so on, returning to 0 after
				// MAX-1.
				int sorting_flag = _getTargetFlag;
				for (int i = 0; i < sorting_cell_dic.Length; ++i)
				{
					if (sorting_cell_dic[sorting_flag].Count > 0)
					{
						return sorting_cell_dic[sorting_flag][UnityEngine.Random.Range(0, sorting_cell_dic[sorting_flag].Count)];
					}

					sorting_flag = (sorting_flag + 1) % (int)DispatchSpiderPriority.MAX;
				}
			}
			else
			{
				// Without priority, index 0 holds ordinary cells and index 1 holds rainbow or
				// material blocks and egg-worker dummies; index 0 is searched first.
				List<Cell>[] sorting_cell_dic = new List<Cell>[2];
				for (int i = 0; i < sorting_cell_dic.Length; ++i)
				{
					sorting_cell_dic[i] = new List<Cell>();
				}

				for (int i = 0; i < target_cell_list.Count; ++i)
				{
					var cell = target_cell_list[i];

					if ((cell.linkBlock != null && (cell.linkBlock.blockInfo.type == BlockInfo.Type.RAINBOW || cell.linkBlock.blockInfo.type == BlockInfo.Type.MATERIAL)) || (cell.linkDummy != null && cell.linkDummy.dummyInfo.type == DummyInfo.Type.EGG_WORKER))
					{
						// 2
						sorting_cell_dic[1].Add(cell);
					}
					else
					{
						// 1
						sorting_cell_dic[0].Add(cell);
					}
				}

				for (int i = 0; i < sorting_cell_dic.Length; ++i)
				{
					if (sorting_cell_dic[i].Count > 0)
					{
						return sorting_cell_dic[i][UnityEngine.Random.Range(0, sorting_cell_dic[i].Count)];
					}
				}
			}

			// Reached only when no bucket holds a cell.
			return target_cell_list[UnityEngine.Random.Range(0, target_cell_list.Count)];
		}
	}
}
