/*
 * Finishes a match once the matched blocks have been gathered onto one benchmark cell. Init scores
 * and clears a plain three-match at once. For other shapes it starts MoveMatchBlocks and lets
 * Update finish the match after BlockBase.moveTime. Update scores the match and replaces the
 * gathered blocks with one new block, whose type and special come from the cell's matchType. It
 * also shows the bonus-move, effect and sound feedback. Both paths end by deactivating this
 * object.
 */
using Evdanix;
using System;
using DG.Tweening;

using UnityEngine;

namespace EveryPang.Game
{
	public class BlockMatchEffect : BlockEffectBase
	{
		public enum ScorePositionType
		{
			BENCHMARK = 0,
			CENTER,
		}

		/// <summary>
		/// Seconds since Init. Init resets it to zero, so a reused object again waits the full
		/// BlockBase.moveTime before building the new block.
		/// </summary>
		protected float _activeTime = 0f;

		public Cell benchmarkCell { get; protected set; }
		public BlockInfo blockInfo { get; protected set; }
		public BlockMatchEffect.ScorePositionType scorePositionType { get; protected set; }
		
		private void Update()
		{
			this._activeTime += Time.deltaTime;
			// Fires on the first frame that reaches BlockBase.moveTime, after the blocks moved by
			// MoveMatchBlocks have had time to travel. The object then deactivates, so this body
			// runs once per Init.
			if (this._activeTime >= BlockBase.moveTime)
			{
				if (this.benchmarkCell != null)
				{
					// FIVE and BENEFIT matches make a RAINBOW block. Other shapes keep the matched
					// block type that Init cloned.
					BlockInfo blockInfo = new BlockInfo();
					switch (this.benchmarkCell.matchType)
					{
						case Define.MatchType.FIVE:
							blockInfo.type = BlockInfo.Type.RAINBOW;
							break;

						case Define.MatchType.BENEFIT:
							blockInfo.type = BlockInfo.Type.RAINBOW;
							break;

						default:
							blockInfo.type = this.blockInfo.type;			
							break;
					}
					// The special runs across the match direction: a COLUMN match gives a
					// HORIZONTAL special and a ROW match gives a VERTICAL one.
					switch (this.benchmarkCell.matchType)
					{
						case Define.MatchType.SQUARE:
							blockInfo.special = BlockInfo.Special.BUTTERFLY;
							break;

						case Define.MatchType.COLUMN:
							blockInfo.special = BlockInfo.Special.HORIZONTAL;
							break;

						case Define.MatchType.ROW:
							blockInfo.special = BlockInfo.Special.VERTICAL;
							break;

						case Define.MatchType.CROSS:
							blockInfo.special = BlockInfo.Special.BIG;
							break;

						default:
							blockInfo.special = BlockInfo.Special.NONE;
							break;
					}
					this.AddScore();
					if (GameManager.I.state == GameManager.State.READY || GameManager.I.state == GameManager.State.USER || GameManager.I.state == GameManager.State.MATCH)
					{
						if (this.benchmarkCell.matchType == Define.MatchType.BENEFIT)
						{
							int addMove = 0;
							// A BENEFIT match of up to 6 cells grants 1 move, and 7 or more cells
							// grant 2. This is shown only in the READY, USER and MATCH states.
							if (this.benchmarkCell.matchCellList.Count <= 6)
							{
								addMove = 1;				
							}
							else
							{
								addMove = 2;
							}
							GameObject obj = GameObjectManager.I.CreateGameObject("UI", "UITurnBonusEffect");
							obj.transform.SetParent(GameUIManager.I.uiEffectRoot);
							obj.transform.position = GameUIManager.WorldToUI(this.benchmarkCell.transform.position);
							obj.transform.localScale = Vector3.one;
							obj.GetComponent<UITurnBonusEffect>().Init(addMove, obj.transform.position, GameUIManager.I.turnInfo.turnLabel.transform.position, true);
						}
					}
					// The old blocks are cleared before CreateBlock fills the cell. After that,
					// linkBlock refers to the new block, which pulses to 1.3x and back over 0.4
					// seconds.
					this.benchmarkCell.RemoveMatchBlocks();
					this.benchmarkCell.CreateBlock(blockInfo);
					this.benchmarkCell.linkBlock.SetAdvent(false);
					Sequence sequence = DOTween.Sequence();
					sequence.Append(this.benchmarkCell.linkBlock.transform.DOScale(new Vector3(1.3f, 1.3f, 1f), 0.2f).SetEase(Ease.OutQuad));
					sequence.Append(this.benchmarkCell.linkBlock.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.InSine));
					GameObject obj2 = GameObjectManager.I.CreateGameObject("Effect", "BlockEffect-Special_Normal");
					obj2.transform.SetParent(GameManager.I.root);
					obj2.transform.position = this.benchmarkCell.transform.position;
					obj2.SetActive(true);
					if (this.benchmarkCell.matchType == Define.MatchType.FIVE || this.benchmarkCell.matchType == Define.MatchType.BENEFIT)
					{
						GameSoundManager.I.PlaySound("FX", "gem-5match");
					}
					else
					{
						GameSoundManager.I.PlaySound("FX", "gem-4match");
					}
				}
				base.gameObject.SetActive(false);
			}
		}
		
		public void Init(Cell benchmark_cell, BlockMatchEffect.ScorePositionType score_position_type)
		{
			base.Init();
			this.benchmarkCell = benchmark_cell;
			// Cloned, so the type used for scoring and for the new block survives the removal of
			// the matched blocks.
			this.blockInfo = (BlockInfo)this.benchmarkCell.linkBlock.blockInfo.Clone();
			this.scorePositionType = score_position_type;
			this._activeTime = 0f;
			// A three-match completes here: score, remove, sound, then deactivate. Update never
			// builds a block for it.
			if (this.benchmarkCell.matchType == Define.MatchType.THREE)
			{
				if (this.scorePositionType == ScorePositionType.CENTER)
				{
					this.AddScore(this.benchmarkCell.GetMatchCellCenterPos());
				}
				else
				{
					this.AddScore();
				}
				this.benchmarkCell.RemoveMatchBlocks();
				// The number from Util.RandomMinMax(1, 3) is padded to two digits, so 2 gives
				// gem-match-02.
				GameSoundManager.I.PlaySound("FX", string.Format("gem-match-{0:00}", Util.RandomMinMax(1, 3)));
				base.gameObject.SetActive(false);
				return;
			}
			this.benchmarkCell.MoveMatchBlocks();
		}
		
		private void AddScore(Vector3 position_)
		{
			// Base points by cell count: 3→60, 4→120, 5→200, 6→240, 7 or more→300, and fewer than
			// 3→0. The base is multiplied by comboCount, then the character's per-block bonus is
			// added once per cell. For example, 4 cells, combo 2 and a bonus of 5 give 120*2 + 5*4
			// = 260. A comboCount of 0 leaves only the bonus part.
			int count = this.benchmarkCell.matchCellList.Count;
			int num = 0;
			if (count == 3)
			{
				num = 60;
			}
			else if (count == 4)
			{
				num = 120;
			}
			else if (count == 5)
			{
				num = 200;
			}
			else if (count == 6)
			{
				num = 240;
			}
			else if (count >= 7)
			{
				num = 300;
			}
			num *= (int)GameManager.I.comboCount;
			num += GameManager.I.character.GetBlockBonusScore(this.blockInfo) * count;
			GameManager.I.AddScore(num);
			GameObject obj = GameObjectManager.I.CreateGameObject("UI", "UIScoreText");
			obj.transform.SetParent(GameUIManager.I.uiNumberTextRoot);
			obj.transform.position = GameUIManager.WorldToUI(position_);
			obj.transform.localScale = Vector3.one;
			obj.GetComponent<UIScoreText>().SetScore(this.blockInfo.type, num);
		}
		
		/// <summary>
		/// Puts the score text at the benchmark cell. Init's CENTER option passes the match centre
		/// instead.
		/// </summary>
		private void AddScore()
		{
			this.AddScore(this.benchmarkCell.transform.position);
		}
	}
}
