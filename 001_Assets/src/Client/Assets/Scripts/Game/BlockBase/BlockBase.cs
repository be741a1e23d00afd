/*
 * Drives one board block through a per-frame state machine. Update calls every Update_ handler,
 * and each handler returns unless the block is in its own state. SetState resets the step counter
 * and timer and plays the matching animation, so callers change behaviour through SetState, Move,
 * Shuffle or Select. Falling first relinks the block to a free cell chosen by CheckNextCell, then
 * moves the transform toward that cell with growing speed. Destroy unlinks the block, resets its
 * visuals and fields, and deactivates it so the object can be reused.
 */
using System.Collections.Generic;
using UnityEngine;
using EveryPang.Game.Define;
using Evdanix;
using DG.Tweening;

namespace EveryPang.Game
{
	public class BlockBase : ObjectBase
	{
		public enum State
		{
			WAIT,
			DROP,
			DROP_END,
			MOVE,
			SHUFFLE,
			SELECT,
			REMOVE,
			HINT,
			/// <summary>
			/// IDLE shares WAIT's value, so either name matches the same state.
			/// </summary>
			IDLE = WAIT,	// 이전 버전의 이름
		}

		[HideInInspector]
		public BlockInfo blockInfo = new BlockInfo();

		protected	bool		_selectBlock		= false;
		/// <summary>
		/// _waitAniTime is the random delay before the idle flourish plays; _currentWaitAniTime
		/// counts up toward it.
		/// </summary>
		protected	float		_waitAniTime		= 0;
		protected	float		_currentWaitAniTime	= 0;

		protected	Vector3		_moveStartPosition	= Vector3.zero;
		protected	Vector3		_movePosition		= Vector3.zero;
		/// <summary>
		/// Sub-step inside MOVE, SHUFFLE, SELECT and REMOVE. Step 99 means work has started and the
		/// case must not run again; only a tween callback moves it on.
		/// </summary>
		protected	int			_step				= 0;
		protected	float		_stepTime			= 0;

		/// <summary>
		/// Set while a block comes out of a portal exit; Update_Advent fades the block in while it
		/// is set.
		/// </summary>
		protected bool _adventFlag = false;

		public Animator animator
		{
			get;
			protected set;
		}

		public State state
		{
			get;
			protected set;
		}

		/// <summary>
		/// Cell whose createExtraBlockList holds this block; Destroy takes the block out of that
		/// list.
		/// </summary>
		public Cell createCell
		{
			get;
			protected set;
		}

		/// <summary>
		/// Extra fall speed that grows every DROP frame; it is reset to zero on landing, on a
		/// portal jump and in Destroy.
		/// </summary>
		public float dropAcceleration
		{
			get;
			protected set;
		}

		public bool createAntidotesFlag
		{
			get;
			protected set;
		}

		/// <summary>
		/// Time.time of the last change into any state other than WAIT.
		/// </summary>
		public float lastStateTime
		{
			get;
			protected set;
		}

		/// <summary>
		/// When enableDrop is false, waiting blocks never start falling and IsStop reports every
		/// block as stopped.
		/// </summary>
		public static bool				enableDrop				= true;
		public static float				dropSpeed				= 600;
		/// <summary>
		/// Added to dropAcceleration per second of falling, so after 0.5 s a block moves at about
		/// 600 + 1100 = 1700 units per second.
		/// </summary>
		public static float				accelerationSpeed		= 2200;
		public static float				moveTime				= 0.15f;
		public static float				shuffleTime				= 1.0f;
		public static float				protectionTime			= 0.2f;

		/// <summary>
		/// One timestamp per board column, so the landing sound plays at most once every 0.1 s in
		/// each column.
		/// </summary>
		private static float[] _enableDropSoundPlayTime			= new float[StageInfo.xCellCount];

		public Rect rect
		{
			get
			{
				return GetRect();
			}
		}

		protected override void	Awake()
		{
			base.Awake();
			objectType = EveryPang.Game.Define.ObjectType.BLOCK;
			animator = GetComponent<Animator>();
		}

		protected override void OnEnable()
		{
			animator.enabled = true;
			SetSortingLayer("Block");
		}

		protected override void OnDisable()
		{
			// Takes this block out of the fever list so an inactive block is not left in it; only
			// the first match is removed.
			for(int i = 0; i < GameManager.I.lastFeverBlockList.Count; i++)
			{
				if(GameManager.I.lastFeverBlockList[i].Equals(this))
				{
					GameManager.I.lastFeverBlockList.RemoveAt(i);
					break;
				}
			}
		}

		protected override void Update()
		{
			// Handlers run in this order. A handler that changes state lets a later handler act in
			// the same frame: Update_Wait setting DROP lets Update_Drop move the block at once.
			Update_Advent();

			Update_WaitAni();

			Update_Wait();
			Update_Drop();
			Update_DropEnd();
			Update_Move();
			Update_Shuffle();
			Update_Select();
			Update_Remove();
		}

		protected virtual void	Update_Advent()
		{
			if(!_adventFlag)
				return;

			if(linkCell == null)
				return;

			// Alpha grows with distance from the top neighbour cell. At 0.4 cells away, a = 0.4
			// gives alpha 0.4 / 0.8 = 0.5. From 0.8 cells on, the block is fully opaque.
			float dist = Vector3.Distance(linkCell.topCell.transform.position, transform.position);
			float a = dist / StageInfo.cellSize;

			float limitA = 0.8f;
			if(a < limitA)
			{
				sprite.spriteRenderer.color = new Color(1.0f, 1.0f, 1.0f, a / limitA);
			}
			else
			{
				sprite.spriteRenderer.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			}
		}

		protected virtual void Update_WaitAni()
		{		
			if(state != State.WAIT)
				return;

			// Special blocks, and blocks under a front or skin object, never play the idle
			// flourish.
			if(blockInfo.special != BlockInfo.Special.NONE)			return;
			if(linkCell != null && linkCell.linkFront != null)		return;
			if(linkCell != null && linkCell.linkSkin != null)		return;

			_currentWaitAniTime += Time.deltaTime;

			if(_currentWaitAniTime >= _waitAniTime)
			{
				PlayAnimation("WaitAni");
				InitWaitAniTime();
			}
		}

		protected virtual void Update_Wait()
		{
			if(state != State.WAIT)
				return;

			if(enableDrop == false)
				return;

			Cell next_cell = CheckNextCell();
			// Falling starts only when there is a target, no tween is moving the block, and the
			// target allows drops.
			if(next_cell != null && DOTween.IsTweening(transform) == false && next_cell.disableDrop == false)
			{
				// A portal exit other than the current cell makes the block reappear at the exit's
				// top neighbour and fade in, instead of sliding across the board.
				if(next_cell.cellInfo.portalInfoOut.type != CellInfo.PortalInfo.Type.NONE && next_cell != linkCell)
				{
					// The block is relinked before it moves, so the old cell reads as empty and
					// the target as taken right away.
					linkCell.SetLinkBlock(null);
					next_cell.SetLinkBlock(this);
					SetAdvent(true);
					transform.position = next_cell.topCell.transform.position;
				}
				else
				{
					linkCell.SetLinkBlock(null);
					next_cell.SetLinkBlock(this);
				}

				SetState(State.DROP);
			}
		}

		protected virtual void Update_Drop()
		{
			if(state != State.DROP)
				return;

			if(linkCell == null)
				return;

			_stepTime += Time.deltaTime;

			Vector3 position = transform.position;
			Vector3 dir = (linkCell.transform.position - position).normalized;

			float speed = dropSpeed;
			if(GameManager.I.state == GameManager.State.SUCCESS)
			{
				// After a stage success, blocks fall twice as fast.
				speed = speed * 2f;
			}

			position = position + (dir * (speed + dropAcceleration) * Time.deltaTime);
			Vector3 position_test = linkCell.transform.position - position;

			dropAcceleration += accelerationSpeed * Time.deltaTime;

			// Arrival is detected when the direction to the target flips after this step, or when
			// the block is already on it. Only then is a next cell chosen, so a falling block
			// chains into further drops without stopping at each cell.
			if(dir == Vector3.zero || position_test.normalized != dir)
			{
				if(_adventFlag)
				{
					SetAdvent(false);
				}

				Cell next_cell = CheckNextCell();
				if(next_cell != null && DOTween.IsTweening(transform) == false && next_cell.disableDrop == false)
				{
					if(next_cell.cellInfo.portalInfoOut.type != CellInfo.PortalInfo.Type.NONE && next_cell != linkCell)
					{
						linkCell.SetLinkBlock(null);
						next_cell.SetLinkBlock(this);
						SetAdvent(true);
						position = next_cell.topCell.transform.position;
						dropAcceleration = 0.0f;
					}	
					else
					{
						linkCell.SetLinkBlock(null);
						next_cell.SetLinkBlock(this);
					}
				}
				else
				{
					// No further target: snap exactly onto the cell, clear the acceleration and
					// land.
					position = linkCell.transform.position;
					dropAcceleration = 0.0f;

					SetState(State.DROP_END);

					// If blocks land in one column at 10.00 s and 10.05 s, only the first plays
					// the sound; a landing at 10.11 s plays it again.
					if(Time.realtimeSinceStartup >= _enableDropSoundPlayTime[linkCell.coord.x] + 0.1f)
					{
						_enableDropSoundPlayTime[linkCell.coord.x] = Time.realtimeSinceStartup;

						GameSoundManager.I.PlaySound("FX", "gem-drop");
					}
				}
			}

			transform.position = position;
		}

		protected virtual void Update_DropEnd()
		{
			if(state != State.DROP_END)
				return;

			Cell next_cell = CheckNextCell();
			// A landing block can still fall again if a cell opens up. Otherwise it waits at least
			// 0.2 s and until the landing animation is nearly done, then returns to WAIT.
			if(next_cell != null && DOTween.IsTweening(transform) == false && next_cell.disableDrop == false)
			{
				if(next_cell.cellInfo.portalInfoOut.type != CellInfo.PortalInfo.Type.NONE && next_cell != linkCell)
				{
					linkCell.SetLinkBlock(null);
					next_cell.SetLinkBlock(this);
					SetAdvent(true);
					transform.position = next_cell.topCell.transform.position;
				}	
				else
				{
					linkCell.SetLinkBlock(null);
					next_cell.SetLinkBlock(this);
				}

				SetState(State.DROP);
			}
			else
			{
				_stepTime += Time.deltaTime;

				if(_stepTime >= 0.2f)
				{
					if(animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f)
					{
						SetState(State.WAIT);
					}
				}
			}
		}

		protected virtual void Update_Move()
		{
			if(state != State.MOVE)
				return;

			switch(_step)
			{
			case 0:
				{
					// The tween's completion sets step 1, which restores the Block sorting layer
					// and returns to WAIT. Step 99 stops this case from starting the tween again
					// every frame.
					transform.DOMove(_movePosition, moveTime).SetEase(Ease.Linear).OnComplete(() => SetStep(1));

					if(_selectBlock)
					{
						Sequence seq1 = DOTween.Sequence();
							seq1.Append(transform.DOScale(new Vector3(1.4f, 1.4f, 1.0f), moveTime * 0.5f).SetEase(Ease.OutQuad));
							seq1.Append(transform.DOScale(Vector3.one, moveTime * 0.5f).SetEase(Ease.OutQuad));
					}

					SetStep(99);
				}
				break;
				
			case 1:
				{
					SetSortingLayer("Block");
					SetState(State.WAIT);					
				}
				break;
			}
		}

		protected virtual void Update_Shuffle()
		{
			if(state != State.SHUFFLE)
				return;

			switch(_step)
			{
			case 0:
				{
					transform.DOMove(_movePosition, shuffleTime).SetEase(Ease.OutCubic).OnComplete(() => SetStep(1));

					SetStep(99);
				}
				break;
				
			case 1:
				{
					SetSortingLayer("Block");
					SetState(State.WAIT);					
				}
				break;
			}
		}

		protected virtual void	Update_Select()
		{
			if(state != State.SELECT)
				return;

			switch(_step)
			{
			case 0:
				{
					// SELECT has no exit step; the block stays selected until something calls
					// SetState.
					transform.DOPunchScale(new Vector3(0.5f, 0.5f, 0), 1.0f, 10, 0.5f).SetEase(Ease.OutCubic);
					SetStep(99);
				}
				break;
			}
		}

		protected virtual void	Update_Remove()
		{
			if(state != State.REMOVE)
				return;

			switch(_step)
			{
			case 0:
				{
					// Remove runs once per REMOVE entry. On a protected cell it returns without
					// destroying the block.
					Remove();
					SetStep(99);
				}
				break;
			}
		}

		/// <summary>
		/// Prepares a fresh or reused object: makes the sprite visible and white, picks a new idle
		/// delay and enters WAIT.
		/// </summary>
		public virtual void SetBlock(BlockInfo block_info)
		{
			blockInfo = (BlockInfo)block_info.Clone();

			sprite.spriteRenderer.enabled = true;
			sprite.spriteRenderer.color = Color.white;

			InitWaitAniTime();
			SetState(State.WAIT);
		}

		/// <summary>
		/// Picks where the block should go next, in this order. A waiting block not yet on its own
		/// cell's position goes back to that cell. Next comes the free cell below, then the free
		/// cell linked by a portal entrance, then a free cell diagonally below on a random side,
		/// skipping sides where IsDropLine is true. A locked current cell yields null.
		/// </summary>
		protected Cell CheckNextCell()
		{
			if(linkCell == null)
				return null;

			if(linkCell.IsLock())
				return null;

			Cell bottom_cell = linkCell.bottomCell;
			Cell[] side_cells = new Cell[2]
			{
				linkCell.leftCell,
				linkCell.rightCell,
			};

			if(state == State.WAIT && linkCell.transform.position != this.transform.position)
			{
				return linkCell;
			}

			if(bottom_cell.IsLock() == false && bottom_cell.linkBlock == null)
			{
				return bottom_cell;
			}
			else if(linkCell.cellInfo.portalInfoIn.type != CellInfo.PortalInfo.Type.NONE)
			{
				Cell n_cell = GameStageManager.I.cellArray[linkCell.cellInfo.portalInfoIn.linkCoord.x, linkCell.cellInfo.portalInfoIn.linkCoord.y];

				if(n_cell.IsLock() == false && n_cell.linkBlock == null)
				{
					return n_cell;
				}
				else
				{
					// randIndex is increased before use, so a start of 0 tries right then left,
					// and a start of 1 tries left then right.
					int randIndex = Random.Range(0, 2); // 0 ~ 1
					for(int i = 0; i < 2; i++)
					{
						randIndex = (++randIndex) % 2;

						if(side_cells[randIndex].bottomCell.IsLock() == false && side_cells[randIndex].bottomCell.linkBlock == null && side_cells[randIndex].IsDropLine() == false)
						{
							return side_cells[randIndex].bottomCell;
						}
					}
				}
			}
			else
			{
				int randIndex = Random.Range(0, 2); // 0 ~ 1
				for(int i = 0; i < 2; i++)
				{
					randIndex = (++randIndex) % 2;

					if(side_cells[randIndex].bottomCell.IsLock() == false && side_cells[randIndex].bottomCell.linkBlock == null && side_cells[randIndex].IsDropLine() == false)
					{
						return side_cells[randIndex].bottomCell;
					}
				}
			}

			return null;
		}
		
		public void Move(Vector3 position_, bool select_block, bool enable_effect)
		{
			// Blocks held by a front or skin object don't move; they only return to the Block
			// layer.
			if(linkCell != null && (linkCell.linkFront != null || linkCell.linkSkin != null))
			{
				SetSortingLayer("Block");
				return;
			}

			_moveStartPosition = this.transform.position;
			_movePosition = position_;
			_selectBlock = select_block;

			if(_selectBlock)
			{
				Sequence seq1 = DOTween.Sequence();
					seq1.Append(transform.DOScale(new Vector3(1.4f, 1.4f, 1.0f), moveTime * 0.5f).SetEase(Ease.OutQuad));
					seq1.Append(transform.DOScale(Vector3.one, moveTime * 0.5f).SetEase(Ease.OutQuad));

				// Selected blocks draw on Block-Effect during the move so they appear above the
				// others.
				SetSortingLayer("Block-Effect");
			}

			if(enable_effect)
			{
				GameObject particle = GameObjectManager.I.CreateGameObject("Particle", "Particle_BlockMove");
				particle.transform.SetParent(GameManager.I.root);
				particle.transform.position = transform.position;
				particle.transform.DOMove(_movePosition, moveTime);
				particle.GetComponent<ParticleEffectObject>().Play();
			}

			SetState(State.MOVE);
		}

		public void Move(Cell move_cell, bool select_block, bool enable_effect)
		{
			Move(move_cell.transform.position, select_block, enable_effect);
		}

		public void Shuffle(Vector3 position_)
		{
			_movePosition = position_;

			SetState(State.SHUFFLE);
		}

		public void Select()
		{
			SetSortingLayer("Block-Effect");
			SetState(State.SELECT);
		}

		/// <summary>
		/// A block on a protected cell stays. Otherwise it counts toward quests and is destroyed.
		/// </summary>
		public virtual void	Remove()
		{
			if(linkCell != null && linkCell.isProtection == true)
				return;

			GameManager.I.AddQuestBlock(blockInfo.blockKind);
			Destroy();
		}

		public virtual void	DirectRemove()
		{
			if(linkCell != null && linkCell.isProtection == true)
				return;

			GameManager.I.AddQuestBlock(blockInfo.blockKind);
			Destroy();
		}

		public virtual void Destroy(Vector3 dir_)
		{
			Destroy(true);
		}

		public override void Destroy()
		{
			// Repeated calls on an already inactive block do nothing.
			if(gameObject.activeSelf == false)
				return;

			if(linkCell != null && linkCell.isProtection == true)
				return;

			if(linkCell != null)
			{
				linkCell.SetLinkBlock(null);
			}

			// Passing false stops this transform's tweens without snapping them to their end
			// values.
			DOTween.Kill(transform, false);

			animator.enabled = false;
			sprite.transform.localPosition = Vector3.zero;
			sprite.transform.localScale = Vector3.one;
			sprite.spriteRenderer.sortingOrder = 1;

			// Reset to WAIT with cleared flags so a reused object starts idle.
			SetState(State.WAIT);

			dropAcceleration = 0.0f;
			_selectBlock = false;
			_adventFlag = false;

			if(createCell != null)
			{
				createCell.createExtraBlockList.Remove(this);
				SetCreateCell(null);
			}

			SetCreateAntidotesFlag(false);
			gameObject.SetActive(false);
		}

		public virtual bool CheckMission(bool enable_effect)
		{
			return false;
		}

		protected virtual void InitWaitAniTime()
		{
			// 1.0 ~ 20.0
			_waitAniTime = Evdanix.Util.RandomMinMax(10, 200) * 0.1f;

			_currentWaitAniTime = 0;
		}

		protected void PlayAnimation(string animation_name)
		{
			// Animator states are named "<block id>-<animation>", so id 3 with WaitAni plays
			// "3-WaitAni".
			animator.Play(string.Format("{0}-{1}", blockInfo.id, animation_name), 0, 0.0f);
		}

		protected void SetSortingLayer(string sorting_layer_name)
		{
			// Includes inactive children, so hidden parts also get the new layer.
			Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
			for(int i = 0; i < renderers.Length; i++)
			{
				renderers[i].sortingLayerName = sorting_layer_name;
			}
		}

		protected Rect GetRect()
		{
			// Square one cell wide, centred on the block. With cellSize 100 and the block at (250,
			// 50), it spans (200, 0) to (300, 100).
			float min_x = transform.position.x - (StageInfo.cellSize * 0.5f);
			float min_y = transform.position.y - (StageInfo.cellSize * 0.5f);
			return new Rect(min_x, min_y,  StageInfo.cellSize, StageInfo.cellSize);
		}

		/// <summary>
		/// Assumes linkCell is set. A block counts as stopped when drops are off, when it is under
		/// a front or skin object, or when it sits in WAIT or DROP_END with no tween and no next
		/// cell.
		/// </summary>
		public override bool IsStop()
		{
			if(enableDrop == false)
				return true;

			if(linkCell.linkFront != null)
				return true;

			if(linkCell.linkSkin != null)
				return true;

			if((state != State.WAIT && state != State.DROP_END) || DOTween.IsTweening(transform) || CheckNextCell() != null)
				return false;

			return true;
		}

		/// <summary>
		/// Every state change restarts the step machine at 0 and plays that state's animation;
		/// entering WAIT leaves lastStateTime unchanged.
		/// </summary>
		public void SetState(State state_)
		{
			state = state_;
			SetStep(0);
			UpdateAnimation();

			if(state != State.WAIT)
			{
				lastStateTime = Time.time;
			}
		}

		/// <summary>
		/// SHUFFLE has no case, so entering it keeps the current clip; MOVE and SELECT reuse the
		/// Wait clip.
		/// </summary>
		public virtual void UpdateAnimation()
		{
			if(state == State.WAIT)
			{
				PlayAnimation("Wait");
			}
			else if(state == State.MOVE)
			{
				PlayAnimation("Wait");
			}
			else if(state == State.SELECT)
			{
				PlayAnimation("Wait");
			}			
			else if(state == State.DROP)
			{
				PlayAnimation("Drop");
			}
			else if(state == State.DROP_END)
			{
				PlayAnimation("DropEnd");
			}
			else if(state == State.REMOVE)
			{
				PlayAnimation("Remove");
			}
			else if(state == State.HINT)
			{
				PlayAnimation("Hint");
			}
		}

		public virtual void SetAdvent(bool advent_)
		{
			// Entering advent makes the sprite fully transparent so Update_Advent can fade it in.
			_adventFlag = advent_;

			if(_adventFlag)
			{
				sprite.spriteRenderer.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			}
			else
			{
				sprite.spriteRenderer.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			}
		}

		/// <summary>
		/// For each playable neighbour cell, only the first present object is considered, in the
		/// order front, skin, block, dummy, back. It loses one level if this kind of hit can
		/// destroy it indirectly; otherwise the hit stops there.
		/// </summary>
		public void RemoveNearObject(DestroyType destroy_type)
		{
			if(linkCell == null)
				return;

			Cell[] cells = new Cell[]{linkCell.topCell, linkCell.bottomCell, linkCell.leftCell, linkCell.rightCell};

			foreach(var cell in cells)
			{
				if(cell == null)
				{ continue; }

				if(cell.cellInfo.type == CellInfo.Type.NONE)
				{ continue; }

				ObjectBase[] objects = new ObjectBase[]{ cell.linkFront, cell.linkSkin, cell.linkBlock, cell.linkDummy, cell.linkBack };

				foreach(var obj in objects)
				{
					if(obj == null)
						continue;

					if(destroy_type == DestroyType.NORMAL)
					{
						if(obj.GetNormalDestroyKind() == ObjectBase.DestroyKind.CONDITIONAL_INDIRECT)
						{
							// A conditional object reacts only when this block's type matches its
							// conditionalIndirectBlockType.
							if(obj.conditionalIndirectBlockType != blockInfo.type)
								break;
						}
						else if(obj.GetNormalDestroyKind() != ObjectBase.DestroyKind.INDIRECT)
						{
							break;
						}
					}

					if(destroy_type == DestroyType.SPECIAL && obj.GetSpecialDestroyKind() != ObjectBase.DestroyKind.INDIRECT)
					{
						break;
					}

					obj.SubLevel(1);
					break;
				}
			}
		}

		/// <summary>
		/// Lowers the back under this block by one level unless the back reports DestroyKind NONE
		/// for this destroy type.
		/// </summary>
		public void RemoveBackObject(DestroyType destroy_type)
		{
			if(linkCell == null)
				return;

			BackBase back = linkCell.linkBack;
			if(back == null)
				return;

			if(destroy_type == DestroyType.NORMAL)
			{
				if(back.GetNormalDestroyKind() == ObjectBase.DestroyKind.NONE)
				{
					return;
				}
			}

			if(destroy_type == DestroyType.SPECIAL)
			{
				if(back.GetSpecialDestroyKind() == ObjectBase.DestroyKind.NONE)
				{
					return;
				}
			}

			back.SubLevel(1);
		}

		/// <summary>
		/// Creates an antidote back only when the flag is set and the cell has none yet; the flag
		/// is cleared in both cases.
		/// </summary>
		protected void CreateAntidotesObject()
		{
			if(createAntidotesFlag == false)
				return;

			if(linkCell.linkBack == null || linkCell.linkBack.backInfo.type != BackInfo.Type.ANTIDOTES)
			{
				GameObject obj = GameObjectManager.I.CreateGameObject("Object", "Back_Antidotes");
				obj.transform.SetParent(GameStageManager.I.backRoot);
				obj.transform.position = linkCell.transform.position;

				BackInfo back_info = new BackInfo();
				back_info.type = BackInfo.Type.ANTIDOTES;

				BackBase back = obj.GetComponent<BackBase>();
				back.SetBack(back_info);

				linkCell.SetLinkBack(back);

				GameObject particle = GameObjectManager.I.CreateGameObject("Particle", "Particle_AntidotesEffect");
				particle.transform.SetParent(GameManager.I.root);
				particle.transform.position = linkCell.transform.position;
				particle.GetComponent<ParticleEffectObject>().Play();

				GameSoundManager.I.PlaySound("FX", "sweet-fluid");
			}

			SetCreateAntidotesFlag(false);
		}

		public void SetCreateCell(Cell cell_)
		{
			createCell = cell_;
		}

		public void SetCreateAntidotesFlag(bool create_antidotes_flag)
		{
			createAntidotesFlag = create_antidotes_flag;
		}

		protected void SetStep(int step_)
		{
			// Also resets _stepTime, which DROP_END uses for its 0.2 s minimum.
			_step = step_;
			_stepTime = 0.0f;
		}
	}
}
