/*
 * Drives a match-board boss through a state machine (advent, wait, move, action, heal, death) that
 * Update dispatches every frame, while a short damage tint and a red ghost afterimage also tick
 * each frame. Turn progress comes from callers: AddCursor advances the action and end-ability
 * counters, ProcessAction fires OnAction once the action counter reaches the turn threshold, and
 * ProcessEndAbility applies the ANGRY_HEAL rule. Damage and Heal both go through SetHp, which
 * clamps hp, and then CheckAngry, which toggles angryFlag at 40% of max hp. SetBoss loads the boss
 * and mission data, sizes the pivot and fills hp. Subclasses supply movement and attacks by
 * overriding the Update_ hooks and OnAction.
 */
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;
using MyData;
using SecureTypeForUnity;
using Evdanix;

namespace EveryPang.Game
{
    public class BossBase : ObjectBase
    {
        /// <summary>
        /// The current phase selects which Update_ hook runs each frame. IsStop counts only WAIT
        /// and DEATH as stopped, and DEATH makes damage, healing, cursors and actions return early.
        /// </summary>
        public enum State
        {
            ADVENT,
            WAIT,
            MOVE,
            ACITON,
            HEAL,
            DEATH,
        }

		/// <summary>
		/// SetBoss scales this and offsets it to the center of the boss footprint; damage, shield
		/// and thorn effects spawn from it.
		/// </summary>
		public GameObject pivot;
		/// <summary>
		/// Shown one turn before an action fires. It also parents the ghost object, so the ghost
		/// afterimage only updates while this effect is active.
		/// </summary>
		public GameObject			readyEffect;
		public SkeletonAnimation	skeletonAnimation;

        [HideInInspector]
        public BossInfo bossInfo = new BossInfo();

        /// <summary>
        /// Holds every cell the boss is linked to, as filled by SetLinkCell; the first cell added
        /// is also the base linkCell.
        /// </summary>
        [HideInInspector]
        public List<Cell> linkCellList = new List<Cell>();

		public AudioClip moveAudioClip;
		public AudioClip damageAudioClip;
		public AudioClip angryAudioClip;
		public AudioClip deathAudioClip;

		public float		bossScale		= 1.0f;
		/// <summary>
		/// Counts the turns added by AddCursor since the last action. ProcessAction resets it to 0
		/// when it fires OnAction.
		/// </summary>
		protected int		_currentActionCursor;
		protected int		_currentStartAbilityCursor;
		/// <summary>
		/// Counts the turns since the last ProcessEndAbility call that reached its threshold of 1.
		/// </summary>
		protected int		_currentEndAbilityCursor;

		protected GameObject	_ghostObject;
		/// <summary>
		/// Countdown to the next ghost snapshot; setting it to 0 makes a snapshot happen on the
		/// next frame.
		/// </summary>
		protected float			_ghostTime;

		/// <summary>
		/// Straight-line travel data, set by SetMove or SetAdvent and used by subclass movement
		/// code.
		/// </summary>
		protected Vector3 _startPos = Vector3.zero;
		protected Vector3 _endPos = Vector3.zero;
		protected Vector3 _moveDir = Vector3.zero;
		protected float _moveDistance;
		protected float _currentMoveDistance;

        /// <summary>
        /// 0 means no hit since the last end-ability check, 1 a normal hit and 2 a special hit.
        /// ANGRY_HEAL only heals while it is 0.
        /// </summary>
        protected int _damageFlag;
        /// <summary>
        /// AddCursor clears this, so the angry sound plays at most once per turn.
        /// </summary>
        protected bool _angrySoundFlag;
        protected bool _damageColorEffectFlag;
        protected float _damageColorEffectTime;

        /// <summary>
        /// Stored as SecureInt; every read and write goes through an int cast.
        /// </summary>
        [HideInInspector]
        public SecureInt	maxhp				= new SecureInt();
        [HideInInspector]
        public SecureInt	hp				= new SecureInt();
        /// <summary>
        /// A hidden character piece is released once hp falls to or below this value;
        /// HideCharacterPiece rolls it.
        /// </summary>
        protected int		characterPieceCreateHp;

		/// <summary>
		/// Keeps one ghost-shader copy per original skeleton material, so repeated snapshots reuse
		/// the copies instead of creating new ones.
		/// </summary>
		protected Dictionary<Material, Material> _materialTable = new Dictionary<Material, Material>();

		/// <summary>
		/// Sub-step within the current state, plus the seconds spent in it; SetState and SetStep
		/// reset both.
		/// </summary>
		protected int		_step;
		protected float		_stepTime;

		public BossBase() : base() {}

		public BossHpObject bossHp
		{
			get;
			private set;
		}

		public MeshRenderer meshRenderer
        {
            get;
            private set;
        }

		public MeshFilter meshFilter
        {
            get;
            private set;
        }

        public Animator animator
        {
            get;
            private set;
        }

		public Shader ghostShader
		{
			get;
			private set;
		}

		public State state
        {
            get;
            protected set;
        }

        public bool angryFlag
        {
            get;
            protected set;
        }

        public float moveAcceleration
        {
            get;
            protected set;
        }

        public int actionCursor
        {
            get;
            protected set;
        }

		public Define.BossAbility bossAbility
        {
            get;
            protected set;
        }

		/// <summary>
		/// Takes the renderer components from the skeleton, loads the additive ghost shader, and
		/// spawns the hp bar from Resources as a child before entering WAIT.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			objectType = Define.ObjectType.BOSS;

			meshRenderer = skeletonAnimation.GetComponent<MeshRenderer>();
			meshFilter = skeletonAnimation.GetComponent<MeshFilter>();
			animator = GetComponent<Animator>();

			ghostShader = Shader.Find("Mobile/Particles/Additive");

			GameObject cloneObject = Object.Instantiate(Resources.Load<GameObject>("LHH/Boss/BossHpObject"));
			cloneObject.transform.SetParent(transform);
			bossHp = cloneObject.GetComponent<BossHpObject>();

			SetState(State.WAIT);
		}

		protected virtual void Start()
		{
			// Switches back to the wait animation whenever a one-shot Spine animation completes;
			// OnDestroy removes this handler.
			skeletonAnimation.state.Complete += OnAnimationComplete;

			// The ghost sits under readyEffect, so it shows only together with the ready effect.
			// It is hidden from the hierarchy, on the Boss layer, 10 units below the skeleton, at
			// 1.1x scale.
			_ghostObject = new GameObject(gameObject.name + " Ghost", new System.Type[1]{typeof(SkeletonGhostRenderer)});
			_ghostObject.layer = LayerMask.NameToLayer("Boss");
			_ghostObject.SetActive(true);
			_ghostObject.hideFlags = HideFlags.HideInHierarchy;
			_ghostObject.transform.SetParent(readyEffect.transform);
			_ghostObject.transform.position = skeletonAnimation.transform.position + new Vector3(0.0f, -10.0f, 0.0f);
			_ghostObject.transform.localRotation = Quaternion.identity;
			_ghostObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.0f);
		}

		protected virtual void OnDestroy()
		{
			skeletonAnimation.state.Complete -= OnAnimationComplete;
		}

		/// <summary>
		/// Runs the hook for the current state, then the damage tint and ghost updates, which run
		/// in every state.
		/// </summary>
		protected override void Update()
		{
			switch(state)
			{
			case State.ADVENT:
				Update_Advent();
				break;
			case State.WAIT:
				Update_Wait();
				break;
			case State.MOVE:
				Update_Move();
				break;
			case State.ACITON:
				Update_Action();
				break;
			case State.HEAL:
				Update_Heal();
				break;
			case State.DEATH:
				Update_Death();
				break;
			}

			Update_Damage();
			Update_GhostEffect();
		}

		protected virtual void Update_Advent()
		{}

		protected virtual void Update_Wait()
		{}

		protected virtual void Update_Move()
		{}

		protected virtual void Update_Death()
		{}

		protected virtual void Update_Action()
		{}

		/// <summary>
		/// Holds HEAL for one second after Heal and then returns to WAIT; SetState had zeroed
		/// _stepTime on entry.
		/// </summary>
		protected virtual void Update_Heal()
		{
			_stepTime += Time.deltaTime;

			if(_stepTime >= 1.0f)
			{
                SetState(State.WAIT);
			}
		}

        /// <summary>
        /// Keeps the orange hit tint set by Damage for 0.2 seconds, then restores white and stops.
        /// </summary>
        protected virtual void Update_Damage()
        {
            if(_damageColorEffectFlag == false)
            {
                return;
            }

			_damageColorEffectTime += Time.deltaTime;

            if(_damageColorEffectTime >= 0.2f)
            {
                SetColor(Color.white);
                _damageColorEffectTime = 0.0f;
                _damageColorEffectFlag = false;
            }
        }

		/// <summary>
		/// While the ghost is active, every 0.1 seconds it snapshots the current skeleton mesh with
		/// ghost-shader copies of its materials. The snapshot is tinted red and drawn one sorting
		/// order behind the boss.
		/// </summary>
		protected virtual void Update_GhostEffect()
		{
			if(_ghostObject.activeInHierarchy == false)
			{
				return;
			}

			_ghostTime -= Time.deltaTime;

			float ghostFadeDurarion = 0.1f;

			if(_ghostTime <= 0.0f)
			{
				// Each material slot is replaced by its cached additive copy; the copy is created
				// the first time a material is seen.
				Material[] materials = meshRenderer.sharedMaterials;

				for(int i = 0; i < materials.Length; ++i)
				{
					Material material = materials[i];
					Material mat;

					if(_materialTable.ContainsKey(material) == false)
					{
						mat = new Material(material);
						mat.shader = ghostShader;
						mat.color = Color.white;
						_materialTable.Add(material, mat);
					}
					else
					{
						mat = _materialTable[material];
					}

					materials[i] = mat;
				}

                _ghostObject.GetComponent<SkeletonGhostRenderer>().Initialize(meshFilter.sharedMesh, materials, new Color32(255, 0, 0, 255), false, 0.0f, meshRenderer.sortingLayerID, meshRenderer.sortingOrder - 1);
				// Adding to the timer instead of resetting it keeps the 0.1 second cadence; a
				// timer set to zero fires on the next frame.
				_ghostTime += ghostFadeDurarion;
			}
		}

		/// <summary>
		/// When angry, the threshold is one turn shorter. Example with actionCursor 3: while calm,
		/// the ready effect shows at count 2 and OnAction fires at 3; while angry, ready shows at 1
		/// and the action fires at 2. Only AddCursor advances the counter.
		/// </summary>
		public virtual void ProcessAction()
		{
			if(state == State.DEATH)
			{
				return;
			}

            int cursor = angryFlag == true ? actionCursor - 1 : actionCursor;

            if(_currentActionCursor >= cursor)
            {
                OnAction();
				readyEffect.SetActive(false);
				_ghostTime = 0.0f;
                _currentActionCursor = 0;
            }
			else
			{
				if(_currentActionCursor == cursor - 1)
				{
					readyEffect.SetActive(true);
					_ghostTime = 0.0f;
				}

				// On turns without an action, the angry sound plays once until the next AddCursor
				// clears the flag.
				if(angryFlag == true && _angrySoundFlag == false)
				{
					GameSoundManager.I.PlaySound(angryAudioClip, 1.0f);
					_angrySoundFlag = true;
				}
			}
		}

        /// <summary>
        /// Resets the start-ability counter once it reaches 1 and returns false in every case.
        /// Nothing in this class increments that counter.
        /// </summary>
        public virtual bool ProcessStartAbility()
        {
			if(state == State.DEATH)
			{
				return false;
			}

            if(_currentStartAbilityCursor >= 1)
            {
                _currentStartAbilityCursor = 0;
            }

            return false;
        }

        /// <summary>
        /// Once at least one end-ability turn has passed, an angry ANGRY_HEAL boss that took no hit
        /// since the previous check heals 5 and returns true. The hit flag and the counter reset
        /// either way.
        /// </summary>
        public virtual bool ProcessEndAbility()
        {
			if(state == State.DEATH)
			{
				return false;
			}

            bool result = false;

            if(_currentEndAbilityCursor >= 1)
            {
                if(bossAbility == Define.BossAbility.ANGRY_HEAL)
                {
                    if(_damageFlag == 0 && angryFlag == true)
                    {
                        Heal(5);
                        result = true;
                    }
                }

				_damageFlag = 0;
				_currentEndAbilityCursor = 0;
            }

            return result;
        }

        protected virtual void OnAction()
        {}

		/// <summary>
		/// The looping wait clip is chosen by state and mood: death while dead, angry while angry,
		/// stand otherwise.
		/// </summary>
		protected virtual void PlayWaitAnimation()
		{
			if(state == State.DEATH)
			{
                PlayAnimation("death", true);
			}
			else
			{
				if(angryFlag == true)
				{
					PlayAnimation("angry", true);
				}
				else
				{
					PlayAnimation("stand", true);
				}
			}
		}

        public virtual void PlayAnimation(string animation_name, bool loop_)
        {
            skeletonAnimation.state.SetAnimation(0, animation_name, loop_);
        }

        /// <summary>
        /// Looping tracks skip this path, so only one-shot animations such as dmg or attack fall
        /// back to the wait loop.
        /// </summary>
        protected void OnAnimationComplete(Spine.AnimationState state_, int track_index, int loop_count)
        {
            TrackEntry trackEntry = state_.GetCurrent(track_index);

            if(trackEntry.Loop == false)
            {
                PlayWaitAnimation();
            }
        }

        /// <summary>
        /// Tints the whole skeleton by writing its RGBA; passing white restores the normal colors.
        /// </summary>
        public void SetColor(Color color_)
        {
            skeletonAnimation.skeleton.r = color_.r;
            skeletonAnimation.skeleton.g = color_.g;
            skeletonAnimation.skeleton.b = color_.b;
            skeletonAnimation.skeleton.a = color_.a;
        }

        public virtual void SetAdvent()
        {
            SetState(State.ADVENT);
        }

		/// <summary>
		/// Links the boss to target_cell, then takes the end position from linkCell as it stands
		/// after that call. For the trip it hides the skeleton and hp bar, shows the sprite
		/// (flipped when moving right) and plays the Move clip. Subclass Update_Move code then uses
		/// the stored path.
		/// </summary>
		public virtual void SetMove(Cell target_cell)
		{
			target_cell.SetLinkBoss(this, true);
			SetState(State.MOVE);

			_startPos = transform.position;
			_endPos = linkCell.transform.position;
			_moveDir = (_endPos - _startPos).normalized;
			_moveDistance = Vector3.Distance(_startPos, _endPos);
			_currentMoveDistance = 0.0f;

			skeletonAnimation.gameObject.SetActive(false);
			bossHp.gameObject.SetActive(false);
            sprite.gameObject.SetActive(true);

			if(_moveDir.x > 0.0f)
			{
				sprite.spriteRenderer.flipX = true;
			}
			else
			{
				sprite.spriteRenderer.flipX = false;
			}

			animator.Play("Move", 0, 0.0f);

			GameSoundManager.I.PlaySound(moveAudioClip, 1.0f);
		}

		/// <summary>
		/// Rejects targets within two cell sizes of the current link cell and targets that share
		/// its row or column. Every cell GetNearCell returns for offsets 0 to size+1 on each axis
		/// must exist and must not be NORMAL.
		/// </summary>
		public virtual bool CheckEnableMove(Cell cell_)
		{
			if(Vector3.Distance(linkCell.transform.position, cell_.transform.position) <= GameStageManager.cellSize * 2.0f)
			{
				return false;
			}

			if(linkCell.coord.x == cell_.coord.x || linkCell.coord.y == cell_.coord.y)
			{
				return false;
			}

			for(int i = 0; i < (int)bossInfo.size + 2; ++i)
			{
				for(int j = 0; j < (int)bossInfo.size + 2; ++j)
				{
					Cell checkCell = cell_.GetNearCell(i, j);

					if(checkCell == null)
					{
						return false;
					}

					if(checkCell.cellInfo.type == Define.CellType.NORMAL)
					{
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Example: size 1 gives a 3-cell footprint, a pivotScale of 1 times bossScale, and a pivot
		/// one cell right and one cell down, the footprint's center relative to its first cell.
		/// </summary>
		public virtual void SetBoss(BossInfo boss_info, MissionInfo mission_info)
        {
			bossInfo = (BossInfo)boss_info.Clone();
			maxhp = (SecureInt)mission_info.bossHp;

			bossHp.Init(mission_info.bossAbility, (int)maxhp);
			SetHp((int)maxhp);

			actionCursor = mission_info.bossActionTurn;
            bossAbility = mission_info.bossAbility;

			gameObject.SetActive(true);

			float pivotScale = ((int)bossInfo.size + 2) / 3.0f * bossScale;
			float pivotOffset = GameStageManager.cellSize / 2.0f;

			pivot.transform.localScale = new Vector3(pivotScale, pivotScale, 1.0f);
			pivot.transform.localPosition = new Vector3(((int)bossInfo.size + 1) * pivotOffset, -((int)bossInfo.size + 1) * pivotOffset, 0.0f);
			bossHp.transform.position = skeletonAnimation.transform.position;

			SetState(State.WAIT);
        }

        /// <summary>
        /// Advances both turn counters and allows the angry sound again. ProcessAction and
        /// ProcessEndAbility read these counters.
        /// </summary>
        public virtual void AddCursor()
        {
			if(state == State.DEATH)
			{
				return;
			}

            _currentActionCursor++;
            _currentEndAbilityCursor++;

			_angrySoundFlag = false;
        }

		/// <summary>
		/// Clamps hp to 0..maxhp before updating the hp bar. Example with maxhp 1000: 1200 stores
		/// 1000 and -5 stores 0.
		/// </summary>
		public void SetHp(int hp_)
		{
			hp = (SecureInt)hp_;

			if((int)hp > (int)maxhp)
			{
				hp = maxhp;
			}
			else if((int)hp < 0)
			{
				hp = (SecureInt)0;
			}

			bossHp.SetHp((int)hp);
		}

        /// <summary>
        /// An angry ANGRY_SHIELD boss takes half damage by integer division, so 7 becomes 3. Hit
        /// effects, the tint, the dmg animation and _damageFlag apply only if hp was above zero
        /// before the hit. Hp is then lowered and clamped, anger is rechecked, and Death runs when
        /// hp lands on zero.
        /// </summary>
        public virtual void Damage(int damage_, bool special_ = true)
        {
			if(state == State.DEATH)
			{
				return;
			}

			if(bossAbility == Define.BossAbility.ANGRY_SHIELD && angryFlag == true)
			{
				damage_ /= 2;

                GameObject effectObject = GameObjectManager.I.CreateGameObject("Effect", "ShieldEffect");
				effectObject.transform.SetParent(pivot.transform);
				effectObject.transform.position = pivot.transform.position;
				effectObject.transform.localScale = Vector3.one;
				effectObject.SetActive(true);

				GameSoundManager.I.PlaySound("FX", "boss-shield");
			}

			if((int)hp > 0)
			{
				float effectRadius = ((int)bossInfo.size + 1) * GameStageManager.cellSize;

                GameObject effectObject = GameObjectManager.I.CreateGameObject("Effect", "DamageEffect");
				effectObject.transform.SetParent(GameManager.I.root);
				effectObject.transform.position = pivot.transform.position + new Vector3(Evdanix.Util.RandomMinMax(-effectRadius, effectRadius) * 0.5f, Evdanix.Util.RandomMinMax(effectRadius * 0.5f, effectRadius), 0.0f);
				effectObject.transform.localScale = Vector3.one;
				effectObject.SetActive(true);

                GameObject effectTextObject = GameObjectManager.I.CreateGameObject("UI", "UIBossHpEffectText");
				effectTextObject.transform.SetParent(GameUIManager.I.uiNumberTextRoot);
				effectTextObject.transform.position = GameUIManager.WorldToUI(skeletonAnimation.transform.position + new Vector3(Evdanix.Util.RandomMinMax(-effectRadius, effectRadius) * 0.5f, Evdanix.Util.RandomMinMax(0.0f, effectRadius), 0.0f));
				effectTextObject.transform.localScale = Vector3.one;
                effectTextObject.GetComponent<UIBossHpEffectText>().SetHpEffect(damage_, true);

				SetColor(new Color32(246, 153, 32, 255));
				_damageColorEffectTime = 0.0f;
				_damageColorEffectFlag = true;

				// The hedgehog subclass reads the value 2 to start a move.
				if(special_ == true)
				{
					_damageFlag = 2;
				}
				else
				{
					_damageFlag = 1;
				}

				PlayAnimation("dmg", false);

				GameSoundManager.I.PlaySound(damageAudioClip, 1.0f);
			}

			SetHp((int)hp - damage_);
			CheckAngry();

            if(hp == 0)
            {
                Death();
            }

            // Releases the hidden character piece toward its UI icon once hp falls to the rolled
            // threshold, then calls HideCharacterPiece(false).
            if(hideCharacterPiece == true && (int)hp <= characterPieceCreateHp)
            {
                GameObject characterPieceObject = GameObjectManager.I.CreateGameObject("Effect", "CharacterPieceEffect");
                characterPieceObject.transform.SetParent(GameManager.I.root);
                characterPieceObject.transform.position = pivot.transform.position;
                characterPieceObject.GetComponent<CharacterPieceEffect>().Init(characterPieceObject.transform.position, GameUIManager.UIToWorld(GameUIManager.I.characterPieceInfo.characterPieceIcon.transform.position), Vector3.one);
                HideCharacterPiece(false);
            }
		}

		/// <summary>
		/// Shows the heal number and particle, raises hp (clamped to maxhp), may clear the angry
		/// state, and enters HEAL, which Update_Heal leaves after one second.
		/// </summary>
		public virtual void Heal(int heal_)
		{
			if(state == State.DEATH)
			{
				return;
			}

			float effectRadius = ((int)bossInfo.size + 1) * GameStageManager.cellSize;

			GameObject effectTextObject = GameObjectManager.I.CreateGameObject("UI", "UIBossHpEffectText");
			effectTextObject.transform.SetParent(GameUIManager.I.uiNumberTextRoot);
			effectTextObject.transform.position = GameUIManager.WorldToUI(skeletonAnimation.transform.position + new Vector3(Evdanix.Util.RandomMinMax(-effectRadius, effectRadius) * 0.5f, Evdanix.Util.RandomMinMax(0.0f, effectRadius), 0.0f));
			effectTextObject.transform.localScale = Vector3.one;
			effectTextObject.GetComponent<UIBossHpEffectText>().SetHpEffect(heal_, false);

			GameObject healEffect = GameObjectManager.I.CreateGameObject("Particle", "Particle_Heal");
			healEffect.transform.SetParent(GameStageManager.I.boss.pivot.transform);
			healEffect.transform.position = GameStageManager.I.boss.skeletonAnimation.transform.position;
			healEffect.gameObject.SetActive(true);

			SetHp((int)hp + heal_);
			CheckAngry();

			SetState(State.HEAL);

			GameSoundManager.I.PlaySound("FX", "boss-HPregen");
		}

		/// <summary>
		/// Lowers the mission's remaining count, but never below zero.
		/// </summary>
		public virtual void Death()
		{
			readyEffect.SetActive(false);
            bossHp.gameObject.SetActive(false);

            if(GameManager.I.missionBoard.missionBoardInfo.remainCount > 0)
            {
                GameManager.I.missionBoard.missionBoardInfo.remainCount--;
            }

            SetState(State.DEATH);

		    GameSoundManager.I.PlaySound(deathAudioClip, 1.0f);
        }

		/// <summary>
		/// The threshold is 40% of maxhp, truncated. With maxhp 1000 it is 400: hp 400 turns the
		/// boss angry, and healing to 401 clears it and swaps back to the stand loop. Turning angry
		/// does not change the animation here.
		/// </summary>
		private void CheckAngry()
		{
            int rage = (int)((int)maxhp * 0.4f);

            if(angryFlag == false)
            {
                if((int)hp <= rage)
                {
                    angryFlag = true;
                }
            }
            else
            {
                if((int)hp > rage)
                {
                    angryFlag = false;
                    PlayWaitAnimation();
                }
            }
		}

		/// <summary>
		/// Destroys every linked layer of the cell; this overload passes dir_ on to the block's
		/// Destroy.
		/// </summary>
		protected virtual void DestroyObject(Cell cell_, Vector3 dir_)
		{
			if(cell_.linkBlock != null)
			{
				cell_.linkBlock.Destroy(dir_);
			}

			if(cell_.linkDummy != null)
			{
				cell_.linkDummy.Destroy(true);
			}

			if(cell_.linkSkin != null)
			{
				cell_.linkSkin.Destroy(true);
			}

			if(cell_.linkFront != null)
			{
				cell_.linkFront.Destroy(true);
			}
		}

        protected virtual void DestroyObject(Cell cell_)
        {
            if(cell_.linkBlock != null)
            {
                cell_.linkBlock.Destroy();
            }

            if(cell_.linkDummy != null)
            {
                cell_.linkDummy.Destroy(true);
            }

            if(cell_.linkSkin != null)
            {
                cell_.linkSkin.Destroy(true);
            }

            if(cell_.linkFront != null)
            {
                cell_.linkFront.Destroy(true);
            }
        }

        /// <summary>
        /// A null cell clears both the base link and the list. Otherwise the first cell added
        /// becomes the base linkCell, and every cell is appended, duplicates included.
        /// </summary>
        public override void SetLinkCell(Cell link_cell)
        {
            if(link_cell == null)
            {
                base.SetLinkCell(link_cell);
                linkCellList.Clear();
            }
            else
            {
                if(linkCellList.Count == 0)
                {
                    base.SetLinkCell(link_cell);
                }

                linkCellList.Add(link_cell);
            }
        }

		/// <summary>
		/// While the piece is hidden, rolls the release hp from 20% up to just under 80% of maxhp;
		/// with maxhp 1000 that is 200 to 799.
		/// </summary>
		public override void HideCharacterPiece(bool hide_)
		{
            base.HideCharacterPiece(hide_);

            if(hideCharacterPiece == true)
            {
                characterPieceCreateHp = Random.Range((int)((int)maxhp * 0.2f), (int)((int)maxhp * 0.8f));
            }
        }

		public override bool IsStop()
		{
            if(state == State.WAIT || state == State.DEATH)
            {
                return true;
            }

            return false;
		}

        /// <summary>
        /// Every state change restarts the step machine at step 0 with zero elapsed time.
        /// </summary>
        protected void SetState(State state_)
        {
            state = state_;
            SetStep(0);
        }

        protected void SetStep(int step_)
        {
            _step = step_;
            _stepTime = 0.0f;
        }
    }
}
