/*
 * Base for special-block effects that clear areas of the board. All enabled effects sit in one
 * static list, which totalCount reads and IsTargetCell scans so that two effects never pick the
 * same target cell. Init records the triggering cells, clones the block info and activates the
 * object. Subclasses then drive _step from Update and call RemoveObject and PingPongBlock on cells
 * near the benchmark cell. Points collected in score are awarded at _scorePos when the object is
 * disabled. SetTargetCell picks a target cell by a fixed priority order.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

using Evdanix;

namespace EveryPang.Game
{
	public class BlockSpecialEffectBase : MonoBehaviour
	{
		/// <summary>
		/// Holds every enabled effect. OnEnable adds to it and OnDisable removes from it, so it
		/// shares targetCell state across effects.
		/// </summary>
		protected static List<BlockSpecialEffectBase> _blockSpecialEffectBaseList = new List<BlockSpecialEffectBase>();

		protected int _step = 0;
		protected float _stepTime = 0;
		protected Vector3 _scorePos = Vector3.zero;
		/// <summary>
		/// Accumulates 10 per boss cell hit by RemoveObject. Init resets it to zero, and a subclass
		/// applies it to the boss.
		/// </summary>
		protected int _bossDamage = 0;

		public int score { get; protected set; }
		public Cell benchmarkCell { get; protected set; }
		public Cell partnerCell { get; protected set; }
		public Cell targetCell { get; private set; }
		public BlockInfo blockInfo { get; protected set; }
		public BlockInfo matchBlockInfo { get; protected set; }
		public Animator animator { get; protected set; }
		public bool createAntidotesFlag { get; protected set; }
		public bool missionPriorityFlag { get; protected set; } 

		public static int totalCount { get { return BlockSpecialEffectBase._blockSpecialEffectBaseList.Count; }  }

		protected virtual void Awake()
		{
			this.animator = GetComponent<Animator>();
		}

		/// <summary>
		/// targetCell is cleared before registering, so a reused object never blocks a cell it
		/// picked in an earlier run.
		/// </summary>
		protected virtual void OnEnable()
		{
			this.targetCell = null;
			BlockSpecialEffectBase._blockSpecialEffectBaseList.Add(this);
		}

		/// <summary>
		/// The score is added last, at _scorePos. That is the benchmark cell, or the target cell if
		/// SetTargetCell chose one. A zero score shows nothing.
		/// </summary>
		protected virtual void OnDisable()
		{
			this.targetCell = null;
			createAntidotesFlag = false;
			missionPriorityFlag = false;
			BlockSpecialEffectBase._blockSpecialEffectBaseList.Remove(this);
			this.AddScore(this._scorePos, this.score);
		}
		
		/// <summary>
		/// The base Init leaves score unchanged, and subclasses set it after calling here.
		/// Activating the object runs OnEnable, which adds the effect to the list before the step
		/// resets to 0.
		/// </summary>
		public virtual void Init(Cell benchmark_cell, Cell partner_cell)
		{
			this.benchmarkCell = benchmark_cell;
			this.partnerCell = partner_cell;
			if (this.benchmarkCell.linkBlock != null)
			{
				this.blockInfo = (BlockInfo)this.benchmarkCell.linkBlock.blockInfo.Clone();
			}
			else
			{
				this.blockInfo = new BlockInfo();
			}
			this._scorePos = this.benchmarkCell.transform.position;
			this._bossDamage = 0;
			// Either cell standing on an ANTIDOTES back sets the flag. The partner cell may be
			// null. RemoveObject passes the flag to each match block it removes.
			if (this.benchmarkCell.linkBack != null && this.benchmarkCell.linkBack.backInfo.type == BackInfo.Type.ANTIDOTES || this.partnerCell != null && this.partnerCell.linkBack != null && this.partnerCell.linkBack.backInfo.type == BackInfo.Type.ANTIDOTES)
			{
				this.createAntidotesFlag = true;
			}
			else
			{
				this.createAntidotesFlag = false;
			}
			GameObject obj_ = GameObjectManager.I.CreateGameObject("Effect", "BlockEffect-Special_Normal");
			obj_.transform.SetParent(GameManager.I.root);
			obj_.transform.position = this.benchmarkCell.transform.position;
			obj_.SetActive(true);
			base.gameObject.SetActive(true);
			this.SetStep(0);
		}
		
		/// <summary>
		/// A null match_block_info becomes an empty BlockInfo, so matchBlockInfo is never null
		/// after Init.
		/// </summary>
		public virtual void Init(Cell benchmark_cell, Cell partner_cell, BlockInfo match_block_info)
		{
			this.Init(benchmark_cell, partner_cell);
			if (match_block_info != null)
			{
				this.matchBlockInfo = (BlockInfo)match_block_info.Clone();
			}
			else
			{
				this.matchBlockInfo = new BlockInfo();
			}
		}
		
		/** @return [0] 오브젝트가 없던 경우, [1] 오브젝트를 제거한 경우, [2] 체널 타입에 의해 제개가 불가능한 경우, [3] 보스를 제거한 경우 */
		protected virtual int RemoveObject(Cell cell_, float disable_drop_time)
		{
			// 체널이 없으면 패스
			if (cell_ == null)
			{
				return 0;
			}

			// 타입이 NONE이면 패스				
			if (cell_.cellInfo.type == CellInfo.Type.NONE)
			{
				return 0;
			}
			// The region mark and the drop pause apply to every real cell, including cells skipped
			// just below because they belong to a pending match.
			cell_.SetSpecialEffectRegion(true);
			// 체널 드랍 금지
			cell_.DisableDrop(disable_drop_time);
			
			if (cell_.matchType != Define.MatchType.NONE)
			{
				return 0;
			}
			if (cell_.matchBenchmarkCell != null)
			{
				return 0;
			}
			// DirectRemoveLinkObject returns the object it removed. When nothing was removed, the
			// boss, then the block, then the back are checked in that order.
			ObjectBase object_ = cell_.DirectRemoveLinkObject(ObjectBase.DestroyType.SPECIAL);
			if (object_ == null)
			{
				// A boss cell takes no direct removal here. It only adds 10 to _bossDamage, which
				// the subclass applies once for the whole blast.
				if (cell_.linkBoss != null && cell_.linkBoss.bossInfo.type != BossInfo.Type.NONE)
				{
					this._bossDamage += 10;
					return 3;		
				}
				if (cell_.linkBlock == null)
				{
					// A back layer on an empty cell is lowered by one level only for the benchmark
					// or partner cell, the cells that triggered the effect.
					if (cell_ == this.benchmarkCell || cell_ == this.partnerCell)
					{
						if (cell_.linkBack != null && cell_.linkBack.GetSpecialDestroyKind() != ObjectBase.DestroyKind.NONE) 
						{
							cell_.linkBack.SubLevel(1);
							return 1;
						}
					}
				}
				else
				{
					if (cell_.linkBlock.GetSpecialDestroyKind() == ObjectBase.DestroyKind.NONE)
					{
						return 0;			
					}
					if (cell_.linkBlock.state == BlockBase.State.SELECT)
					{
						return 0;
					}
					// CUTOFF blocks are removed but report code 2 to the caller.
					if (cell_.linkBlock.GetSpecialDestroyKind() == ObjectBase.DestroyKind.CUTOFF)
					{
						cell_.linkBlock.Remove();
						return 2;
					}
					// A plain match block earns 20 points plus the character bonus. Match blocks
					// that are special are removed without points, carrying the antidote flag.
					if (cell_.linkBlock.blockInfo.IsMatchBlock() == true)
					{
						if (cell_.linkBlock.blockInfo.special == BlockInfo.Special.NONE)
						{
							this.score += 20 + GameManager.I.character.GetBlockBonusScore(cell_.linkBlock.blockInfo);
						}
						BlockMatch block_match = cell_.linkBlock.GetComponent<BlockMatch>();
						block_match.SetCreateAntidotesFlag(this.createAntidotesFlag);
						block_match.Remove(ObjectBase.DestroyType.SPECIAL, true, true, true);
					}						
					else
					{
						cell_.linkBlock.Remove();
					}
					return 1;
				}		
			}
			else
			{
				if (object_.GetSpecialDestroyKind() == ObjectBase.DestroyKind.CUTOFF)
				{
					return 2;
				}
				return 1;
			}
			
			return 1;
		}
		
		protected int RemoveObject(int x_, int y_, float disable_drop_time)
		{
			// The offsets are relative to the benchmark cell. A null result from GetNearCell (off
			// the board) is handled by the Cell overload.
			Cell cell_ = this.benchmarkCell.GetNearCell(x_, y_);
			return this.RemoveObject(cell_, disable_drop_time);
		}
		
		protected void PingPongBlock(Cell cell_, Vector2 dir_, float ping_pong_value, float ping_pong_time)
		{
			// 체널이 없으면 패스
			if (cell_ == null)
			{
				return;
			}
			
			// 타입이 NONE이면 패스				
			if (cell_.cellInfo.type == CellInfo.Type.NONE)
			{
				return;
			}
			
			if (cell_.matchType != Define.MatchType.NONE)
			{
				return;
			}
			
			if (cell_.matchBenchmarkCell != null)
			{
				return;
			}
			
			// Only idle blocks in unlocked cells that are not in a pending match are nudged. Drop
			// is paused for the full ping_pong_time so the block is not pulled away mid-tween.
			if (cell_.IsLock() == true)
			{
				return;
			}
			
			// 블럭이 없으면 패스
			if (cell_.linkBlock == null)
			{
				return;
			}
			
			// 블럭의 상태가 IDLE와 다르면 패스
			if (cell_.linkBlock.state != BlockBase.State.IDLE)
			{
				return;
			}
			cell_.DisableDrop(ping_pong_time);
			
			Sequence sequence = DOTween.Sequence();
			// The block moves out by ping_pong_value along dir_ in half the time, then back to the
			// cell's own position in the other half. It returns to the cell's position, not to
			// wherever the block started.
			sequence.Append(cell_.linkBlock.transform.DOMove(cell_.transform.position + new Vector3(dir_.x * ping_pong_value, dir_.y * ping_pong_value, 0.0f), ping_pong_time * 0.5f).SetEase(Ease.OutQuad));
			sequence.Append(cell_.linkBlock.transform.DOMove(cell_.transform.position, ping_pong_time * 0.5f).SetEase(Ease.InSine));
		}

		protected void PingPongBlock(int x_, int y_, Vector2 dir_, float ping_pong_value, float ping_pong_time)
		{
			Cell cell_ = this.benchmarkCell.GetNearCell(x_, y_);
			this.PingPongBlock(cell_, dir_, ping_pong_value, ping_pong_time);			
		}

		protected void AddScore(Vector3 pos_, int score_)
		{
			// A zero score skips both the total update and the floating text.
			if (score_ == 0)
			{
				return;
			}

			GameManager.I.AddScore(score_);
			GameObject score_text_obj = GameObjectManager.I.CreateGameObject("UI", "UIScoreText");
			score_text_obj.transform.SetParent(GameUIManager.I.uiNumberTextRoot);
			score_text_obj.transform.position = GameUIManager.WorldToUI(pos_);
			score_text_obj.transform.localScale = Vector3.one;
			score_text_obj.GetComponent<UIScoreText>().SetScore(this.blockInfo.type, score_);
		}
		
		protected void CreateLineBgEffect(float x, float y, bool horizontal)
		{
			GameObject effect_bg_obj = GameObjectManager.I.CreateGameObject("Effect", "BlockEffect-LineSpecialBg");
			effect_bg_obj.gameObject.SetActive(true);
			effect_bg_obj.transform.SetParent(GameManager.I.root);
			// The background sprite is vertical by default and is turned 90° for a horizontal
			// line.
			if(horizontal)
				effect_bg_obj.transform.rotation = Quaternion.Euler(0, 0, 90);
			effect_bg_obj.transform.position = new Vector3(x, y, 0);
		}
		
		protected void SetTargetCell()
		{
			// There are 17 priority buckets, and a lower index wins. Bucket 0 collects cells that
			// serve the stage mission when missionPriorityFlag is set. Then come boss, LOCKED,
			// ICE, POISON_MUSHROOM, rocks or eggs, turret, poison, hay, material drop, hypnosis,
			// web, animal-box blocks, antidote spread, plain blocks, and any destroyable cell.
			// Each cell goes to at most one bucket.
			List<Cell>[] candidate_cell_list_array = new List<Cell>[17];
			for (int i = 0; i < candidate_cell_list_array.Length; i++)
			{
				candidate_cell_list_array[i] = new List<Cell>();
			}
			for (int i = 0; i < GameStageManager.I.cellList.list.Count; i++)
			{
				Cell cell = GameStageManager.I.cellList.list[i];
				if (cell == null)
				{
					continue;
				}
				if (cell.cellInfo.type == CellInfo.Type.NONE)
				{
					continue;
				}
				// Cells already targeted by another live effect are skipped.
				if (this.IsTargetCell(cell) == true)
				{
					continue;
				}
				// Boss cells count only while the boss is not in the DEATH state.
				if (cell.linkBoss != null && cell.linkBoss.bossInfo.type != BossInfo.Type.NONE && GameStageManager.I.boss.state != BossBase.State.DEATH)
				{
					if (this.missionPriorityFlag == true && GameStageManager.I.stageInfo.missionInfo.missioinType == MissionInfo.MissionType.HIT_BOSS)
					{
						candidate_cell_list_array[0].Add(cell);
					}
					else
					{
						candidate_cell_list_array[1].Add(cell);
					}
				}
				else if (cell.linkFront != null && cell.linkFront.frontInfo.type == FrontInfo.Type.LOCKED)
				{
					candidate_cell_list_array[2].Add(cell);
				}
				else if (cell.linkFront != null && cell.linkFront.frontInfo.type == FrontInfo.Type.ICE)
				{
					if(cell.linkDummy != null && cell.linkDummy.dummyInfo.type == DummyInfo.Type.MATERIAL && GameStageManager.I.stageInfo.missionInfo.missioinType == MissionInfo.MissionType.FIND_ICE)
					{
						candidate_cell_list_array[0].Add(cell);
					}
					else if (this.missionPriorityFlag == true && GameStageManager.I.stageInfo.missionInfo.missioinType == MissionInfo.MissionType.REMOVE_ICE)
					{
						candidate_cell_list_array[0].Add(cell);
					}
					else
					{
						candidate_cell_list_array[3].Add(cell);
					}						
				}
				else if(cell.linkBlock != null && cell.linkBlock.blockInfo.type == BlockInfo.Type.POISON_MUSHROOM)
				{
					candidate_cell_list_array[4].Add(cell);
				}
				else if (cell.linkDummy != null && cell.linkDummy.dummyInfo.type == DummyInfo.Type.ROCKS || cell.linkDummy != null && cell.linkDummy.dummyInfo.type == DummyInfo.Type.PHOENIX_EGG)
				{
					candidate_cell_list_array[5].Add(cell);
				}
				else if (cell.linkDummy != null && cell.linkDummy.dummyInfo.type == DummyInfo.Type.TURRET)
				{
					candidate_cell_list_array[6].Add(cell);
				}
				else if (cell.linkBlock != null && cell.linkBack != null && cell.linkBack.backInfo.type == BackInfo.Type.POISON)
				{
					if (this.missionPriorityFlag == true && GameStageManager.I.stageInfo.missionInfo.missioinType == MissionInfo.MissionType.FIND)
					{
						if(cell.linkBlock != null && cell.linkHiding != null && cell.linkHiding.hidingInfo.type == HidingInfo.Type.BLUEPRINT)
						{
							candidate_cell_list_array[0].Add(cell);
						}
						else if (this.missionPriorityFlag == true && GameStageManager.I.stageInfo.missionInfo.missioinType == MissionInfo.MissionType.REMOVE_POISON)
						{
							candidate_cell_list_array[0].Add(cell);
						}
						else
						{
							candidate_cell_list_array[7].Add(cell);
						}
					}
					else if (this.missionPriorityFlag == true && GameStageManager.I.stageInfo.missionInfo.missioinType == MissionInfo.MissionType.REMOVE_POISON)
					{
						candidate_cell_list_array[0].Add(cell);
					}
					else
					{
						candidate_cell_list_array[7].Add(cell);
					}
				}
				else if (cell.linkDummy != null && cell.linkDummy.dummyInfo.type == DummyInfo.Type.HAY)
				{
					if (this.missionPriorityFlag == true && GameStageManager.I.stageInfo.missionInfo.missioinType == MissionInfo.MissionType.REMOVE_HAY)
					{
						candidate_cell_list_array[0].Add(cell);
					}
					else
					{
						candidate_cell_list_array[8].Add(cell);
					}
				}
				else
				{
					// For a MATERIAL block, the candidate is the cell below it, or the cell at the
					// incoming portal's linkCoord. That cell must be untargeted and
					// special-destroyable. If it fails this, the material cell falls through to
					// the later checks.
					if (cell.linkBlock != null && cell.linkBlock.blockInfo.type == BlockInfo.Type.MATERIAL)
					{
						Cell parent_cell = null;
						if (cell.cellInfo.portalInfoIn.type == CellInfo.PortalInfo.Type.NONE)
						{
							parent_cell = cell.bottomCell;
						}
						else
						{
							parent_cell = GameStageManager.I.cellArray[cell.cellInfo.portalInfoIn.linkCoord.x, cell.cellInfo.portalInfoIn.linkCoord.y];
						}
						if (parent_cell != null && this.IsTargetCell(parent_cell) == false && parent_cell.EnableLinkObjectSpecialDestroy() == true)
						{
							if (this.missionPriorityFlag == true && GameStageManager.I.stageInfo.missionInfo.missioinType == MissionInfo.MissionType.DROP)
							{
								candidate_cell_list_array[0].Add(parent_cell);
							}
							else
							{
								candidate_cell_list_array[9].Add(parent_cell);
							}
							continue;
						}				
					}
					if (cell.linkSkin != null && cell.linkSkin.skinInfo.type == SkinInfo.Type.HYPNOSIS)
					{
						if (this.missionPriorityFlag == true && GameStageManager.I.stageInfo.missionInfo.missioinType == MissionInfo.MissionType.REMOVE_HYPNOSIS)
						{
							candidate_cell_list_array[0].Add(cell);
						}
						else
						{
							candidate_cell_list_array[10].Add(cell);
						}
					}
					else if (cell.linkFront != null && cell.linkFront.frontInfo.type == FrontInfo.Type.SPIDER_WEB) 
					{
						candidate_cell_list_array[11].Add(cell);
					}
					else if (cell.linkBlock != null && cell.linkBlock.blockInfo.IsMatchBlock() == true && cell.linkBlock.blockInfo.special == BlockInfo.Special.NONE && cell.linkBlock.state != BlockBase.State.SELECT && GameStageManager.I.animalBoxDic.ContainsKey(cell.linkBlock.blockInfo.type) == true && GameStageManager.I.animalBoxDic[cell.linkBlock.blockInfo.type].remainCount > 0)
					{
						if (this.missionPriorityFlag == true && GameStageManager.I.stageInfo.missionInfo.missioinType == MissionInfo.MissionType.COLLECTION)
						{
							candidate_cell_list_array[0].Add(cell);
						}
						else
						{
							candidate_cell_list_array[12].Add(cell);
						}
					}
					else if(cell.linkDummy != null && cell.linkDummy.dummyInfo.type == DummyInfo.Type.EGG_WORKER)
					{
						if (this.missionPriorityFlag == true && GameStageManager.I.stageInfo.missionInfo.missioinType == MissionInfo.MissionType.RESCUE_EGG_WORKER)
						{
							candidate_cell_list_array[0].Add(cell);
						}
						else
						{
							candidate_cell_list_array[13].Add(cell);
						}
					}
					else
					{
						// On SPREAD_ANTIDOTES stages, any cell without an antidote back is taken
						// here, ahead of the plain-block buckets.
						if(GameStageManager.I.stageInfo.missionInfo.missioinType == MissionInfo.MissionType.SPREAD_ANTIDOTES)
						{
							if(cell.linkBack == null || cell.linkBack.backInfo.type != BackInfo.Type.ANTIDOTES)
							{
								if (this.missionPriorityFlag == true && this.createAntidotesFlag == true && GameStageManager.I.stageInfo.missionInfo.missioinType == MissionInfo.MissionType.SPREAD_ANTIDOTES)
								{
									candidate_cell_list_array[0].Add(cell);
								}
								else
								{
									candidate_cell_list_array[14].Add(cell);
								}
								continue;
							}
						}
						if (cell.linkBlock != null && cell.linkBlock.blockInfo.IsMatchBlock() == true && cell.linkBlock.blockInfo.special == BlockInfo.Special.NONE && cell.linkBlock.state != BlockBase.State.SELECT)
						{
							// Plain match blocks with no animal box, or with a box whose
							// remainCount is 0, go to bucket 15. Those with remaining count were
							// already sent to bucket 12.
							if(GameStageManager.I.animalBoxDic.ContainsKey(cell.linkBlock.blockInfo.type) == false || GameStageManager.I.animalBoxDic[cell.linkBlock.blockInfo.type].remainCount == 0)
							{
								candidate_cell_list_array[15].Add(cell);
								continue;
							}
						}
						if (cell.EnableLinkObjectSpecialDestroy() == true)
						{
							candidate_cell_list_array[16].Add(cell);
						}
					}		
				}
			}
			// The first non-empty bucket wins, and one of its cells is chosen by
			// UnityEngine.Random.Range (exclusive upper bound). The score text then follows the
			// target.
			for (int i = 0; i < candidate_cell_list_array.Length; i++)
			{
				List<Cell> candidate_cell_list = candidate_cell_list_array[i];
				if (candidate_cell_list.Count > 0)
				{
					int rand_idx = Random.Range(0, candidate_cell_list.Count);
					this.targetCell = candidate_cell_list[rand_idx];
					this._scorePos = this.targetCell.transform.position;
					return;
				}
			}
			// Fallback when no bucket has a cell: scan the cell list circularly from a random
			// start and take the first real cell. With 10 cells and a start of 9, the scan checks
			// 0, 1, and so on. An empty list leaves targetCell null.
			int random_index = UnityEngine.Random.Range(0, GameStageManager.I.cellList.list.Count);
			for (int i = 0; i < GameStageManager.I.cellList.list.Count; i++)
			{
				random_index = (random_index + 1) % GameStageManager.I.cellList.list.Count;
				Cell cell = GameStageManager.I.cellList.list[random_index];
				if (cell == null)
				{
					continue;
				}
				if (cell.cellInfo.type == CellInfo.Type.NONE)
				{
					continue;
				}
				this.targetCell = cell;
				this._scorePos = this.targetCell.transform.position;
				return;
			}
		}
		
		protected bool IsTargetCell(Cell cell_)
		{
			// The check compares against every registered effect, including this one, whose
			// targetCell is null until set.
			for (int i = 0; i < BlockSpecialEffectBase._blockSpecialEffectBaseList.Count; i++)
			{
				if (BlockSpecialEffectBase._blockSpecialEffectBaseList[i].targetCell == null)
				{
					continue;
				}
				if (BlockSpecialEffectBase._blockSpecialEffectBaseList[i].targetCell.Equals(cell_))
				{
					return true;
				}
			}	
			return false;
		}

		public void SetMissionPriorityFlag(bool mission_priority_flag)
		{
			this.missionPriorityFlag = mission_priority_flag;
		}

		/// <summary>
		/// Resetting _stepTime makes each step's timing start from zero.
		/// </summary>
		protected void SetStep(int step_)
		{
			this._step = step_;
			this._stepTime = 0.0f;
		}
	}
}
