/*
 * Runs one match-3 stage scene, from setup through the result screen. Start reads the chosen
 * stage, character and ready items from the out-game managers and builds the board, boss,
 * background, character and animals through GameStageManager. It also sets the score and turn
 * count. Each frame LateUpdate hands control to one Update_ method for the current State, and each
 * of those runs a small step machine kept in _step and _stepTime. SetState and SetStep are the
 * only places that move this machine, and both restart its timer. Swaps and item taps are read in
 * USER, then resolved as cascades in MATCH. The stage ends in SUCCESS, with the last-fever bonus
 * and a server report, or in FAIL. Most waits poll static totalCount counters on effect classes,
 * so an effect must reach zero before a step moves on.
 */
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;
using UnityEngine;

using MyData;
using MyData.Data;
using EveryPang.OutGame;
using Evdanix;
using Util = Evdanix.Util;
using SecureTypeForUnity;


namespace EveryPang.Game
{
    /// <summary>
    /// Scene-level controller for a single stage. It owns the game state machine and the per-stage
    /// counters, and it sends the result to the server.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Cached singleton, found lazily by GetInstance. OnDestroy clears it so the next loaded
        /// scene looks up its own instance instead of the destroyed one.
        /// </summary>
        protected static GameManager _instance = null;

        #region Create Stage,Character Info

        /// <summary>
        /// Parent transform for the effect objects this class creates at runtime.
        /// </summary>
        public Transform root;

        public Transform bgRoot;
        /// <summary>
        /// Switched on while a character skill plays. At the same time the character's sortingOrder
        /// is raised to 1000 so it draws above the mask; it goes back to 250 afterwards.
        /// </summary>
        public BGMask bgMask;
        /// <summary>
        /// Set by SetBg. SetCharacter and SetAnimal parent their objects under its roots, so SetBg
        /// has to run before them.
        /// </summary>
        public BGChapterBase chapterBg { get; private set; }
        public GameCharacterBase character { get; private set; }

        /// <summary>
        /// Filled by SetAnimal with two animals. PlayAnimation and PlayWaitAnimation pass calls on
        /// to every active entry.
        /// </summary>
        [HideInInspector]
        public List<GameAnimalBase> animalList = new List<GameAnimalBase>();

        public MissionBoard missionBoard;

        #endregion

        #region Touch Info

        /// <summary>
        /// Slot 0 is the pressed cell and slot 1 is the neighbour chosen by drag direction. Both go
        /// back to null after every swap, item use or cancelled touch.
        /// </summary>
        [HideInInspector]
        public Cell[] selectCells = new Cell[2];
        /// <summary>
        /// Touch where the press began. ProcessMouse measures drag distance from it, and Init
        /// resets it whenever a selection is cleared.
        /// </summary>
        private EveryPang.Game.Define.TouchInfo _tourchInfo = new EveryPang.Game.Define.TouchInfo();

        #endregion

        #region Item

        /// <summary>
        /// Item ids compared with selectItemId. A selectItemId of 0 means plain play, and any other
        /// non-zero id that is not listed here reaches UseTestItem.
        /// </summary>
        private const int ITEM_SHUFFLE = 120010;
        private const int ITEM_BREAK = 120020;
        private const int ITEM_CHANGE = 120030;
        private const int ITEM_CROSS = 120040;

        /// <summary>
        /// Set from outside this class. Each item path resets it to 0 once the item is consumed or
        /// the request fails.
        /// </summary>
        [HideInInspector]
        public int selectItemId;

        /// <summary>
        /// Set in Start from the ready-item list. START consumes the first two once each by
        /// clearing them; the mystery flag stays set and is re-armed by _mysteryEffectCursor.
        /// </summary>
        private bool _use3TurnPlusItem;
        private bool _useRainbowEffectItem;
        private bool _useMysteryEffectItem;

        #endregion

        #region Hint

        /// <summary>
        /// Filled by GameStageManager.CheckEnableMatch in USER step 0 and handed to the hint
        /// object.
        /// </summary>
        public EveryPang.Game.Define.HintInfo hintInfo = new EveryPang.Game.Define.HintInfo();

        #endregion

        #region Effect & UI
        /// <summary>
        /// Selection highlight, created when a cell is tapped and released in plain play. It is
        /// hidden on the next press or after an item is used.
        /// </summary>
        [HideInInspector]
        public GameObject selectEffectObject { get; private set; }

        /// <summary>
        /// Marker shown on the first cell chosen for the change item. It is hidden as soon as a
        /// drag passes the threshold or the touch is released.
        /// </summary>
        [HideInInspector]
        public GameObject changeItemEffectObject { get; private set; }

        #endregion

        #region Info

        /// <summary>
        /// Result data handed to the stage clear dialog. StageSuccess calls Init first, so values
        /// from an earlier clear never carry over.
        /// </summary>
        public class StageClearInfo
        {
            public int oldMedalGrade;
            public int oldLevel;
            public int oldExp;
            public SecureInt medalGrade;
            public EveryPang.OutGame.mail_box_info[] mailBoxInfoArray;

            public StageClearInfo()
            {
                Init();
            }

            public void Init()
            {
                oldMedalGrade = 0;
                oldLevel = 1;
                oldExp = 0;
                // Grade 1 is the lowest grade StageSuccess assigns, so it is the default until the
                // score is compared with the medal thresholds.
                medalGrade = 1;
                mailBoxInfoArray = null;
            }
        };

        /// <summary>
        /// Fail data handed to the stage fail dialog, filled in StageFail from the server reply.
        /// </summary>
        public class StageFailInfo
        {
            public int failType;
            public int stageFailCount;
            public EveryPang.OutGame.sb_info[] smartBalanceInfoArray;

            public StageFailInfo()
            {
                Init();
            }

            public void Init()
            {
                failType = 0;
                stageFailCount = 0;
                smartBalanceInfoArray = null;
            }
        };

        public StageClearInfo stageClearInfo = new StageClearInfo();
        public StageFailInfo stageFailInfo = new StageFailInfo();

        /// <summary>
        /// Top-level phases. LateUpdate picks one Update_ method per value, and the Korean notes
        /// give the meaning of each.
        /// </summary>
        public enum State
        {
            WAIT                = 0,                //대기
            START               = 1,                //시작 연출
            READY               = 2,                //유저의 놀이가 능한 상태(매치 체크)
            USER                = 3,                //유저 조작 가능 상태
            MATCH               = 4,                //매치 이벤트
            SUCCESS             = 5,                //성공
            FAIL                = 6,                //실패
        };

        #endregion 

		/// <summary>
		/// Changed only through SetState, which also puts the step back to 0.
		/// </summary>
		public State state { get; private set; }

		#region Step
		/// <summary>
		/// Sub-step inside the current state. Numbers jump in groups such as 100, 200 and 300. A
		/// value with no matching case, such as 99 in READY or 999 in SUCCESS, leaves the state
		/// idle until something else calls SetState.
		/// </summary>
		private int _step;
		/// <summary>
		/// Seconds since the last SetStep. Every Update_ method adds Time.deltaTime to it except
		/// Update_Ready, whose waits run in coroutines instead.
		/// </summary>
		private float _stepTime;
		#endregion

		#region Value         

        /// <summary>
        /// Moves left. SetTurn clamps it at 0. During the success bonus each remaining turn is
        /// spent to make one special block.
        /// </summary>
        [HideInInspector]
        public SecureInt turn = new SecureInt();					//턴
        /// <summary>
        /// Copy of turn taken at SUCCESS step 1, before the last fever spends the turns. It is the
        /// value saved locally and sent to the server.
        /// </summary>
        [HideInInspector]
        public SecureInt remainTurn = new SecureInt();              //남은 턴

        /// <summary>
        /// Running score. Change it through SetScore or AddScore so the medal UI stays in step with
        /// it.
        /// </summary>
        [HideInInspector]
        public SecureInt score = new SecureInt(); 					//총 스코어
        /// <summary>
        /// Bonus added at SUCCESS step 201, equal to score times bonusPercent divided by 100 and
        /// truncated.
        /// </summary>
        [HideInInspector]
        public SecureInt bonusScore = new SecureInt();				//캐릭터의 발동 보너스의 스코어
        [HideInInspector]
		public SecureFloat bonusPercent = new SecureFloat();		//캐릭터의 발동 보너스의 발동 확률
        /// <summary>
        /// Matches in the current chain. USER step 0 and MATCH step 200 reset it, and AddComboCount
        /// raises it and picks the combo sound.
        /// </summary>
        [HideInInspector]
		public SecureInt comboCount = new SecureInt(); 				//게잉 중 클러어한 콤보 수

        /// <summary>
        /// Passed to the continue dialog when turns run out.
        /// </summary>
        [HideInInspector]
        public SecureInt gameContinueCount = new SecureInt();       //게임 컨티뉴 횟수
		
		#endregion

		#region Get
		/// <summary>
		/// Stage 0 is treated as the boss tutorial (see isBossTutorial).
		/// </summary>
		public int stageId { get; private set; }
		public int chapter { get; private set; }

        public int characterMIDX { get; private set; }
        public int characterIDX { get; private set; }

        /// <summary>
        /// 0 means no character piece is placed. Any other value lets
        /// InitCreateCharacterPieceObject hide one piece in a way that depends on the mission type.
        /// </summary>
        public int characterPieceCreateFlag { get; private set; }           //캐릭터 조각 생성. 미션별로 생성 위치가 다름.
        /// <summary>
        /// Set through SetCharacterPieceFindFlag and written into the saved and sent result.
        /// </summary>
        public int characterPieceFindFlag { get; private set; }            //아기새 캐릭터 조각을 찾았는지 여부.

        public bool isBossTutorial { get; private set; }


        public int tutorialId { get; private set; }

        /// <summary>
        /// Single-bit layer masks built in Start for the 2D raycasts. For example, a layer index of
        /// 8 gives 1 &lt;&lt; 8 = 256.
        /// </summary>
        public int cellLayerMask { get; private set; }
        public int useItemLayerMask { get; private set; }

		#region Last Fever
		/// <summary>
		/// Set to false when the success bonus starts and to true once SUCCESS step 4 has a settled
		/// board.
		/// </summary>
		public bool checkLastFeverTime { get; private set; }
        public float lastFeverTime { get; private set; }

        /// <summary>
        /// Special blocks waiting to be set off one at a time during the success bonus. Entries
        /// come from the blocks already on the board and from blocks bought with leftover turns.
        /// </summary>
        [HideInInspector]
        public List<BlockBase> lastFeverBlockList = new List<BlockBase>();

        #endregion

        #endregion

        #region Method

        public static GameManager I
        {
            get
            {
                return GetInstance();
            }
        }

        /// <summary>
        /// Finds the scene's GameManager on first use after load or destroy, and returns null if
        /// none is present.
        /// </summary>
        protected static GameManager GetInstance()
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameManager>();
            }
            return _instance;
        }

        #endregion

        #region Callback
        void OnDestroy()
        {
            hintInfo.Init();
            hintInfo = null;
            
            selectCells[0] = null;
            selectCells[1] = null;


            _instance = null;
        }

        void Awake()
        {
        }

		// Use this for initialization
		void Start()
		{
            // Caps rendering at 60 frames per second; the step timers use Time.deltaTime, so they
            // do not depend on this rate.
            Application.targetFrameRate = 60;

			// SecureTypeForUnity.ISecureTypeWrapper를 상속한 클래스에서 Hack이 감지됐을 때 호출될 Event.
			ISecureTypeWrapper.SecureTypeHackEvent += HandleSecureTypeHackEvent;

            //상태 초기화
			SetState(State.WAIT);

			#region Create Stage, Character Info
			// The stage id comes from the out-game StageManager; everything below is built for
			// that stage.
			stageId = StageManager.Instance.CurSelectedStageID_;
            // A stage id of 0 marks the boss tutorial. It places no character piece, hides the
            // pause button and item window, wins when the turns run out, and sends no result to
            // the server.
            this.isBossTutorial = stageId == 0 ? true : false;
			// If there is no master-data row for the stage, the chapter falls back to 1.
			mst_stage[] stageDataArray = DataManager.Getmst_stage_stage_index(this.stageId);
			if (stageDataArray.Length > 0)
			{
				chapter = stageDataArray[0].chapter_index;
			}
			else
			{
				chapter = 1;
			}

			characterMIDX = UserInfoManager.Instance.SelectCharMIDX;
			characterIDX = UserInfoManager.Instance.SelectCharIDX;

			// Reads the items chosen before the stage. Each matching id sets one flag, and
			// duplicates just set the same flag again.
			item_info[] itemInfoList = UserInfoManager.Instance.UserInfo.itemInfo.GetReadySelectItemList();
			for (int i = 0; i < itemInfoList.Length; i++)
			{
				if (itemInfoList[i].item_midx == 110010)
				{
					_use3TurnPlusItem = true;
				}
				else if (itemInfoList[i].item_midx == 110020)
				{
					_useRainbowEffectItem = true;
				}
				else if (itemInfoList[i].item_midx == 110030)
				{
					_useMysteryEffectItem = true;
				}
			}

            // A character piece is placed only outside the tutorial and only when the stage is not
            // already a special-get stage. The start data then gives the value.
            if (this.isBossTutorial)
            {
                this.characterPieceCreateFlag = 0;
            }
            else if (!UserInfoManager.Instance.IsSpecialGetStage(this.stageId))
			{
				this.characterPieceCreateFlag = UserInfoManager.Instance.cachingLastStageStartData.special_char_drop;
            }
            else
			{
				this.characterPieceCreateFlag = 0;
			}

			this.tutorialId = DataManager.Getmst_stage_stage_index(this.stageId)[0].tutorial_id;

			// Open loads stageInfo, which the mission board reads next. Init and CreateBlock then
			// fill the board, and the boss is created only for HIT_BOSS missions.
			GameStageManager.I.Open(this.stageId);
			this.missionBoard.SetMissionBoard(GameStageManager.I.stageInfo.missionInfo);

			GameStageManager.I.Init();
			GameStageManager.I.CreateBlock();

			//보스 생성.
			if (GameStageManager.I.stageInfo.missionInfo.missioinType == MissionInfo.MissionType.HIT_BOSS)
			{
				GameStageManager.I.CreateBoss();
			}

            this.missionBoard.SetMissionIcon();

            // SetBg must come before SetCharacter and SetAnimal because both parent their objects
            // under chapterBg.
            this.SetBg(chapter);
			this.SetCharacter();
			this.SetAnimal();

			SetScore(0);
			// The starting turn count comes from the stage data. SetTurn also writes the turn
			// label.
			SetTurn(GameStageManager.I.stageInfo.turn);
			SetGameContinueCount(0);
			this.bonusScore = 0;
			this.bonusPercent = 0f;

			//캐릭터 조각 생성
			InitCreateCharacterPieceObject();
			#endregion

			#region Caching
			cellLayerMask = (1 << LayerMask.NameToLayer("Cell"));
			useItemLayerMask = (1 << LayerMask.NameToLayer("UseItem"));
			#endregion

			// Entering WAIT again here restarts the step timer after setup, so the 0.5 second WAIT
			// delay counts from this point.
			SetState(State.WAIT);

			// A stage with a tutorial starts with the hint object switched to direct mode.
			if (this.tutorialId != 0)
			{
				GameUIManager.I.hintObject.SetDirect(true);
			}

            if (null != UserInfoManager.Instance)
            {
                // A stored value of 0 turns music or sound effects off; any other value turns them
                // on.
                GameSoundManager.enableBGM = (UserInfoManager.Instance.UserInfo.settingInfo_.recievedInfo_.music == 0) ? false : true;
                GameSoundManager.enableSound = (UserInfoManager.Instance.UserInfo.settingInfo_.recievedInfo_.sound == 0) ? false : true;
            }


            if (GameStageManager.I.stageInfo.missionInfo.missioinType == MissionInfo.MissionType.HIT_BOSS)
            {
                GameSoundManager.I.PlayBGM("BGM", "bgm-ingame-Boss");
            }
            else
            {
                GameSoundManager.I.PlayBGM("BGM", "bgm-ingame-01");
            }

            this.isHack = false;

            // The boss tutorial hides the pause button and the item window so neither can be used
            // during it.
            if(this.isBossTutorial)
            {
                GameUIManager.I.pauseButton.SetActive(false);
                GameUIManager.I.itemWindow.gameObject.SetActive(false);
            }
        }

        // Update is called once per frame
        void LateUpdate()
		{
			// One state is advanced per frame. Running in LateUpdate means the Update calls of
			// other components in the same frame have already finished.
			switch (state)
			{
				case State.WAIT:                //대기
					Update_Wait();
					break;
				case State.START:               //시작 연출
					Update_Start();
					break;
				case State.READY:               //유저의 놀이가 능한 상태(매치 체크)
					Update_Ready();
					break;
				case State.USER:                //유저 조작 가능 상태
					Update_User();
					break;
				case State.MATCH:               //매치 상태
					Update_Match();
					break;
				case State.SUCCESS:             //성공 상태
					Update_Success();
					break;
				case State.FAIL:		        //실패 상태
					Update_Fail();
					break;
			}
        }
        #endregion


        #region Update

        #region [Update] WAIT
        /// <summary>
        /// Waits 0.5 seconds in WAIT, then starts the intro in START.
        /// </summary>
        private void Update_Wait()
		{
			_stepTime += Time.deltaTime;
			switch (_step)
			{
				case 0:
					if (_stepTime >= 0.5f)
					{
						SetState(State.START);
					}
					break;
			}
		}
		#endregion

		#region [Update] START
        /// <summary>
        /// Gap between last-fever blocks. SUCCESS step 4 sets it to 0.45 seconds and step 5
        /// shortens it by 0.04 per block, down to 0.15.
        /// </summary>
        private float _createLastFeverBlockTime = 0f;        //Last Fever 보너스 블록 생성 시간.
        /// <summary>
        /// Index into character.skillData. It is shared by the START skill loop (steps 100 to 103)
        /// and the SUCCESS loop (steps 101 to 103).
        /// </summary>
        private int _skillIndex = 0;
        /// <summary>
        /// Reason for failing: 1 means turns ran out after the continue offer, and 2 means no move
        /// was left and shuffling was no longer allowed. Update_Fail and StageFail read it.
        /// </summary>
        private int _failType = 0;
        /// <summary>
        /// Intro sequence: mission dialog, boss entrance, tutorial, the start-data effect,
        /// ready-item effects and start skills. It then goes to MATCH if the new board already has
        /// a match, or to READY otherwise.
        /// </summary>
        private void Update_Start()
		{
			_stepTime += Time.deltaTime; ;
			switch (_step)
			{
				// Opens the mission dialog, and step 1 waits until the dialog has deactivated
				// itself.
				case 0:
					GameUIManager.I.missionDialog.Enable(true);
					SetStep(1);
					break;
				case 1:
					if (!GameUIManager.I.missionDialog.gameObject.activeSelf)
					{
						SetStep(2);
					}
					break;
				// Only HIT_BOSS stages play the boss entrance, 0.5 seconds into this step. Other
				// missions skip to step 5.
				case 2:
					if (GameStageManager.I.stageInfo.missionInfo.missioinType == MissionInfo.MissionType.HIT_BOSS)
					{
						if (_stepTime >= 0.5f)
						{
							GameStageManager.I.boss.SetAdvent();
							SetStep(3);
						}
					}
					else
					{
						SetStep(5);
					}
					break;
				// Waits until the boss is back in WAIT after its entrance, then pauses 1 second in
				// step 4.
				case 3:
					if (GameStageManager.I.boss.state == BossBase.State.WAIT)
					{
						SetStep(4);
					}
					break;
				case 4:
					if (_stepTime >= 1f)
					{
						SetStep(5);
					}
					break;
				// Shows the tutorial dialog only when the stage has a tutorial id; step 6 waits
				// for it to close and step 7 adds a 1 second pause.
				case 5:
					if (this.tutorialId != 0)
					{
						GameUIManager.I.tutorialDialog.Enable(true, this.tutorialId);
						SetStep(6);
					}
					else
					{
						SetStep(8);
					}
					break;
				case 6:
					if (!GameUIManager.I.tutorialDialog.isEnable)
					{
						SetStep(7);
					}
					break;
				case 7:
					if (_stepTime >= 1f)
					{
						SetStep(8);
					}
					break;
				// When sb_drop_flag in the cached start data is 1, spawns an effect that is given
				// the stage_fail count from the same data.
				case 8:
					if (!GameUIManager.I.tutorialDialog.isEnable)
					{
						//쿨타임 차감
						if(UserInfoManager.Instance.cachingLastStageStartData.sb_drop_flag == 1)
						{
							GameObject itemEffectObject = GameObjectManager.I.CreateGameObject("Effect", "ItemEffect_SmartBalanceEffect");
							itemEffectObject.transform.SetParent(root);
							itemEffectObject.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0f);
							itemEffectObject.GetComponent<ItemEffect_SmartBalanceEffect>().Init(UserInfoManager.Instance.cachingLastStageStartData.stage_fail);
						}
						SetStep(9);
					}
					break;
				// Plays the ready items one at a time in a fixed order: 3-turn, rainbow, then
				// mystery. Each effect step comes back here once ItemEffectBase.totalCount is 0,
				// and it clears its own flag or cursor so it is not picked again.
				case 9:
					if (ItemEffectBase.totalCount == 0)
					{
						if (_use3TurnPlusItem)
						{
							SetStep(11);
						}
						else if (_useRainbowEffectItem)
						{
							SetStep(21);
						}
						else if (_useMysteryEffectItem && _mysteryEffectCursor >= 8)
						{
							SetStep(31);
						}
						else
						{
							SetStep(100);
						}
					}
					break;
				case 11:
					if (_stepTime >= 0.3f)
					{
						GameObject itemEffectObject = GameObjectManager.I.CreateGameObject("Effect", "ItemEffect_Ready3TurnPlus");
						itemEffectObject.transform.SetParent(root);
						itemEffectObject.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0f);
						itemEffectObject.GetComponent<ItemEffect_Ready3TurnPlus>().Init();

						SetStep(12);
					}
					break;
				case 12:
					if (ItemEffectBase.totalCount == 0)
					{
						// targetCellList is static and shared by all item effects, so it is
						// cleared before the next effect runs.
						ItemEffectBase.targetCellList.Clear();
						_use3TurnPlusItem = false;
						SetStep(9);
					}
					break;
				case 21:
					if (_stepTime > 0.3f)
					{
						GameObject itemEffectObject = GameObjectManager.I.CreateGameObject("Effect", "ItemEffect_ReadyRainbowEffect");
						itemEffectObject.transform.SetParent(root);
						itemEffectObject.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0f);
						itemEffectObject.GetComponent<ItemEffect_ReadyRainbowEffect>().Init();

						SetStep(22);
					}
					break;
				case 22:
					if (ItemEffectBase.totalCount == 0)
					{
						ItemEffectBase.targetCellList.Clear();
						_useRainbowEffectItem = false;
						SetStep(9);
					}
					break;
				case 31:
					if (_stepTime >= 0.3f)
					{
						GameObject itemEffectObject = GameObjectManager.I.CreateGameObject("Effect", "ItemEffect_ReadyMysteryEffect");
						itemEffectObject.transform.SetParent(root);
						itemEffectObject.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0f);
						itemEffectObject.GetComponent<ItemEffect_ReadyMysteryEffect>().Init();
						_mysteryEffectCursor = 0;

						SetStep(32);
					}
					break;
				case 32:
					if (ItemEffectBase.totalCount == 0)
					{
						ItemEffectBase.targetCellList.Clear();
						SetStep(9);
					}
					break;
				case 100:
					// Starts the start-skill loop at the first skill slot. Steps 101 to 103 run
					// once for each entry of character.skillData.
					_skillIndex = 0;
					
					SetStep(101);
					break;
				case 101:
					//ACTIVE SKILL
                    if (character.skillData[_skillIndex].type == GameCharacterBase.SkillData.Type.ACTIVE_START && character.skillData[_skillIndex].IsSkillInvoke())
					{
						bgMask.SetEnable(true);
						character.meshRenderer.sortingOrder = 1000;
						character.ProcessActiveStartSkill(_skillIndex);

						SetStep(102);
					}
					else if (character.skillData[_skillIndex].type == GameCharacterBase.SkillData.Type.ACTIVE)
					{
						bgMask.SetEnable(true);
						character.meshRenderer.sortingOrder = 1000;
						character.ProcessActiveSkill(_skillIndex);

						SetStep(102);
					}
					else
					{
						SetStep(103);
					}
					break;
				case 102:
					// Waits until every character skill effect has finished before moving to the
					// next slot.
					if (CharacterSkillEffectBase.totalCount == 0)
					{
						SetStep(103);
					}
					break;
				case 103:
					// After the last slot the mask is turned off and the character goes back to
					// sortingOrder 250, the same order SetCharacter used.
					_skillIndex++;
					if (_skillIndex < character.skillData.Length)
					{
						SetStep(101);
					}
					else
					{
						bgMask.SetEnable(false);
						character.meshRenderer.sortingOrder = 250;

						// A board that already holds a match goes straight to MATCH for resolving.
						// Otherwise READY runs the between-turn processes.
						if (GameStageManager.I.CheckMatch() == 1)
						{
							SetState(State.MATCH);
						}
						else
						{
							SetState(State.READY);
						}

					}
					break;
			}
		}

        #region Ready Properties
        /// <summary>
        /// Cursors that count player moves until the next between-turn process. Mystery starts at 8
        /// and fires again once 8 moves have been counted after its last use. Spider starts at 1,
        /// so the first READY runs the spider pass. Hypnosis and rocks start at 0 and fire after
        /// the next move.
        /// </summary>
        private int _mysteryEffectCursor = 8;
        private int _spiderEffectCursor = 1;
        private int _infectionHypnosisCursor = 0;
        private int _blockRocksCursor = 0;
        #endregion
        #endregion

        #region [Update] READY
        /// <summary>
        /// Step 0 waits for the board to settle. A ready match goes to MATCH; otherwise the step is
        /// parked at 99, which has no case, and the coroutine finishes the state by calling
        /// SetState itself.
        /// </summary>
        private void Update_Ready()
        {
            switch (_step)
            {
                case 0:
                    if (IsAllGameObjectStop())
                    {
                        if (GameStageManager.I.CheckMatch() == 1)
                        {
                            SetState(State.MATCH);
                        }
                        else
                        {
							SetStep(99);
							StartCoroutine(Update_Ready_Process());
                        }
                    }
                    break;
            }
        }

		/// <summary>
		/// Runs in this order: boss action, mystery item, repeat skills, spider web, hypnosis,
		/// block rocks, turret, then USER. After the boss and after each repeat skill the board is
		/// checked again, and a new match ends the coroutine early in MATCH.
		/// </summary>
		IEnumerator Update_Ready_Process()
		{
			#region 기본적으로 처리되는 거
			#region Boss 동작
			if (GameStageManager.I.boss != null)
			{
				yield return Update_Ready_ProcessBoss();
				if (GameStageManager.I.CheckMatch() == 1)
				{
					SetState(State.MATCH);
					yield break;
				}
			}
			#endregion

			#region Mysterious Effect
			if (_useMysteryEffectItem && _mysteryEffectCursor >= 8)
			{
				yield return Update_Ready_ProcessItem();
			}
			#endregion

			#region Repeat Skill
			// Checks only skill slots 0 and 1, so character.skillData needs at least two entries.
			for (int i = 0; i < 2; i++)
			{
				if (character.skillData[i].type == GameCharacterBase.SkillData.Type.REPEAT && character.skillData[i].IsSkillInvoke())
				{
					yield return Update_Ready_ProcessSkill(i);
					if (GameStageManager.I.CheckMatch() == 1)
					{
						SetState(State.MATCH);
						yield break;
					}
				}
			}
			#endregion
			#endregion



			#region 우리가 추가 처리해야되는 거
			#region SPIDER
			// Spider, hypnosis and rocks run only when their cursor is at least 1. Each handler
			// sets its cursor back to 0.
			if (_spiderEffectCursor >= 1)
			{
				yield return Update_Ready_ProcessSpider();
			}
            #endregion

            #region Infect Hypnosis
            if (_infectionHypnosisCursor >= 1)
            {
                yield return Update_Ready_ProcessHypnosis();
            }
            #endregion

            #region Block Rocks
            if (_blockRocksCursor >= 1)
            {
                yield return Update_Ready_ProcessBlockRocks();
            }
            #endregion

			#region Turret
			yield return Update_Ready_ProcessTurret();
			#endregion
			#endregion

			SetState(State.USER);

		}

		/// <summary>
		/// Waits one frame, runs the boss action and waits for the boss to return to WAIT. If
		/// ProcessStartAbility returns true, it waits for WAIT again, then waits for the whole
		/// board to settle.
		/// </summary>
		IEnumerator Update_Ready_ProcessBoss()
		{
			yield return null;
			GameStageManager.I.boss.ProcessAction();
			yield return new WaitUntil(() =>
			{
				return (GameStageManager.I.boss.state == BossBase.State.WAIT);
			});


			if (GameStageManager.I.boss.ProcessStartAbility())
			{
				yield return new WaitUntil(() =>
				{
					return (GameStageManager.I.boss.state == BossBase.State.WAIT);
				});
			}
			yield return new WaitUntil(() =>
			{
				bool value = true;
				return (IsAllGameObjectStop() == value);
			});
		}

		/// <summary>
		/// Waits 0.5 seconds, plays the mystery item effect and resets its cursor. Once all item
		/// effects are done it clears the shared target list.
		/// </summary>
		IEnumerator Update_Ready_ProcessItem()
		{
			yield return new WaitForSeconds(0.5f);

			GameObject itemEffectObject = GameObjectManager.I.CreateGameObject("Effect", "ItemEffect_ReadyMysteryEffect");
			itemEffectObject.transform.SetParent(root);
			itemEffectObject.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0f);
			itemEffectObject.GetComponent<ItemEffect_ReadyMysteryEffect>().Init();
			_mysteryEffectCursor = 0;

			yield return new WaitUntil(() =>
			{
				return (ItemEffectBase.totalCount == 0);
			});
			ItemEffectBase.targetCellList.Clear();
		}

		/// <summary>
		/// Shows the mask, raises the character above it and runs the repeat skill. It returns
		/// after all skill effects have finished and the mask is off.
		/// </summary>
		IEnumerator Update_Ready_ProcessSkill(int skill_index)
		{
			bgMask.SetEnable(true);
			character.meshRenderer.sortingOrder = 1000;
			character.ProcessRepeatSkill(skill_index);
			yield return new WaitUntil(() =>
			{
				return (CharacterSkillEffectBase.totalCount == 0);
			});
			bgMask.SetEnable(false);
		}

		/// <summary>
		/// The cursor is reset before waiting, and AddSpiderEffectCursor raises it again in MATCH
		/// step 0.
		/// </summary>
		IEnumerator Update_Ready_ProcessSpider()
		{
			FrontSpiderWeb.CreateSpiderEffect();
			_spiderEffectCursor = 0;

			yield return new WaitUntil(() =>
			{
				return (SpiderEffect.totalCount == 0);
			});
		}

        /// <summary>
        /// Finished once DeviceHypnotics.createFlag is false.
        /// </summary>
        IEnumerator Update_Ready_ProcessHypnosis()
        {
            SkinHypnosis.CreateHypnosis();
            _infectionHypnosisCursor = 0;

			yield return new WaitUntil(() =>
			{
				return (!DeviceHypnotics.createFlag);
			});
        }

        /// <summary>
        /// Calls ProcessRocks on every match block whose rocksFlag is set, skipping null or NONE
        /// cells and empty cells. Nothing here waits, so it finishes in the same frame.
        /// </summary>
        IEnumerator Update_Ready_ProcessBlockRocks()
        {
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
                if (cell.linkBlock == null)
                {
                    continue;
                }
                if (!cell.linkBlock.blockInfo.IsMatchBlock())
                {
                    continue;
                }
                if (!cell.linkBlock.blockInfo.rocksFlag)
                {
                    continue;
                }

                cell.linkBlock.GetComponent<BlockMatch>().ProcessRocks();
            }
            _blockRocksCursor = 0;
            yield break;
        }

        /// <summary>
        /// Lets the turrets act, then waits until every enemy effect has finished.
        /// </summary>
        IEnumerator Update_Ready_ProcessTurret()
		{
			DummyTurret.ProcessTurrets();

			yield return new WaitUntil(() =>
			{
				return (EnemyEffectBase.totalCount == 0);
			});
		}

		#endregion

		#region [Update] USER
		/// <summary>
		/// Player phase: wait for the board to settle, offer a hint, read the press and the drag,
		/// then resolve the swap. A move with no match is swapped back and input starts again.
		/// </summary>
		private void Update_User()
		{
			int value = 0;
			_stepTime += Time.deltaTime;
			switch (_step)
			{
				// The board counts as settled only when all objects have stopped and there are no
				// block or enemy effects. Match marks and the combo count are cleared before the
				// board is checked.
				case 0:
					if (IsAllGameObjectStop() && BlockEffectBase.totalCount == 0 && EnemyEffectBase.totalCount == 0)
					{
						InitMatch();
                        comboCount = 0;

						if (GameStageManager.I.CheckMatch() == 1)
						{
							SetState(State.MATCH);
						}
						else if (GameStageManager.I.CheckEnableMatch(hintInfo))
						{
							// At least one possible move exists, so its info is stored for the
							// hint. Step 1 then opens the hint and waits for input.
							GameUIManager.I.hintObject.SetHintInfo(hintInfo);
							SetStep(1);
						}
						else
						{
							//섞인 횟수가 제한 횟수를 넘으면 실패 처리
							if (!GameStageManager.I.CheckEnableShuffleBlock())
							{
								// No move is left and no more shuffles are allowed, so the stage
								// fails with type 2.
								_failType = 2;
								SetState(State.FAIL);
							}
							//섞기 이펙트
							else
							{

								// Otherwise a shuffle effect is started and the step stays at 0.
								// The check runs again once the effect and the board have settled.
								GameObject effectObject = GameObjectManager.I.CreateGameObject("Effect", "BlockShuffleEffect");
								effectObject.transform.SetParent(root);
								effectObject.transform.position = new Vector3(360, 495, 0);
								effectObject.GetComponent<BlockShuffleEffect>().Init();
							}
						}
					}
					break;
				// Step 1 shows the hint and step 2 waits for a press; ProcessMouseDown moves to
				// step 3 when a valid cell or item target is hit.
				case 1:
					GameUIManager.I.hintObject.Enable(true);

					SetStep(2);
					break;
				case 2:
					ProcessMouseDown();
					break;
				// Hides the hint once a press is accepted, then step 4 follows the drag or the
				// release.
				case 3:
					GameUIManager.I.hintObject.Enable(false);

					SetStep(4);
					break;
				case 4:
					ProcessMouse();
					break;
				// Runs once both swapped blocks have finished moving. Special combinations are
				// checked first, with the destination cell passed as the first argument, before an
				// ordinary match.
				case 5:
					if (selectCells[0].linkBlock.state == BlockBase.State.IDLE && selectCells[1].linkBlock.state == BlockBase.State.IDLE)
					{
						value = CheckSpecialMatch(selectCells[1], selectCells[0]);
						if (value != 0)
						{
							// Block creation is held off until MATCH step 0 turns it on again.
							// Both branches count the move the same way: one turn used, the combo
							// raised, and every per-move cursor advanced.
							Cell.enableCreateBlock = false;
							PlayAnimation("joy", false);

							AddTurn(-1);
							AddComboCount();
							AddCreateDropBlockCursor();
							AddMysteryEffectCursor();
							AddInfectionHypnosisCursor();
							AddBlockRocksCursor();
							AddTurretCreateObstockCursor();
							AddBossActionCursor();
							SubCreateCharacterPieceBlockCursor();
							character.AddRepeatSkillCursor();
							ProcessFiveTurnBelowEffect();

							_tourchInfo.Init();
							selectCells[0] = null;
							selectCells[1] = null;
                            SetState(State.MATCH);
						}
						else
						{
							// An ordinary match puts a match effect on every marked cell, using
							// BENCHMARK for the score position (MATCH cascades use CENTER).
							value = GameStageManager.I.CheckMatch();
							if (value != 0)
							{
								Cell.enableCreateBlock = false;

								AddTurn(-1);
								AddComboCount();
								AddCreateDropBlockCursor();
								AddMysteryEffectCursor();
								AddInfectionHypnosisCursor();
								AddBlockRocksCursor();
								AddTurretCreateObstockCursor();
								AddBossActionCursor();
								SubCreateCharacterPieceBlockCursor();
								character.AddRepeatSkillCursor();
								ProcessFiveTurnBelowEffect();

								_tourchInfo.Init();
								selectCells[0] = null;
								selectCells[1] = null;
								SetState(State.MATCH);

								for (int i = 0; i < GameStageManager.I.cellList.list.Count; i++)
								{
									Cell cell = GameStageManager.I.cellList.list[i];
									if (cell.matchType != Define.MatchType.NONE)
									{
										GameObject effectObject = GameObjectManager.I.CreateGameObject("Effect", "BlockMatchEffect");
										effectObject.transform.SetParent(root);
										effectObject.transform.position = cell.transform.position;
										effectObject.GetComponent<BlockMatchEffect>().Init(cell, BlockMatchEffect.ScorePositionType.BENCHMARK);
									}
								}
							}
							else
							{
								// No match: the blocks are swapped back, the no-match sound plays,
								// and step 6 waits for both blocks to finish moving before input
								// starts again.
								selectCells[0].ChangeLinkBlock(selectCells[1]);
								SetStep(6);
                                GameSoundManager.I.PlaySound("FX", "gem-no_match");
                            }
						}
					}
					break;
				case 6:
					// A cell whose block is gone counts as ready, the same as a block that is
					// IDLE.
					if (selectCells[0].linkBlock == null || selectCells[0].linkBlock.state == BlockBase.State.IDLE)
					{
						if (selectCells[1].linkBlock == null || selectCells[1].linkBlock.state == BlockBase.State.IDLE)
						{
							_tourchInfo.Init();
							selectCells[0] = null;
							selectCells[1] = null;
							SetStep(1);
						}
					}
					break;

			}
        }

		#region Process Mouse

		/// <summary>
		/// Reads the initial press for step 2. The ray test picks the layer (UseItem layer for
		/// shuffle, Cell layer otherwise) and the selected item decides which cells are accepted.
		/// </summary>
		private void ProcessMouseDown()
		{
			// 월드치를 사용할 때 서버에서 결과 값을 받을동안은 유저의 입력을 받지 않고 대기한다.
			if (WWWManager.Instance != null && WWWManager.Instance.IsRequest)
				return;

			// Holds at most one touch, from mouse button 0. The loop below is written for a list,
			// but this build adds only one entry.
			List<EveryPang.Game.Define.TouchInfo> touchInfoList = new List<EveryPang.Game.Define.TouchInfo>();

			if (Input.GetMouseButtonDown(0))
			{
				// A press that lands on a UI element is ignored, so buttons do not also select a
				// cell.
				if (UICamera.Raycast(Input.mousePosition))
				{
					return;
				}

				touchInfoList.Add(new EveryPang.Game.Define.TouchInfo(0, Camera.main.ScreenToWorldPoint(Input.mousePosition)));
			}

			for (int i = 0; i < touchInfoList.Count; i++)
			{
				#region 셔플 아이템 사용
				// The shuffle item needs no cell; any hit on the UseItem layer is accepted and the
				// release later applies it.
				if (selectItemId == ITEM_SHUFFLE)
				{
					//아이템 영역이 터치되었는지 체크
					Ray2D ray = new Ray2D(touchInfoList[i].position, Vector2.zero);
					RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, Mathf.Infinity, useItemLayerMask);
					if (hit.collider == null)
					{
						continue;
					}

					_tourchInfo = touchInfoList[i];

					SetStep(3);
				}
				#endregion

				#region 일반 게임
				else
				{
					Ray2D ray = new Ray2D(touchInfoList[i].position, Vector2.zero);
					RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, Mathf.Infinity, cellLayerMask);
					if (hit.collider == null)
					{
						continue;
					}

					Cell cell = hit.collider.GetComponent<Cell>();
					if (cell == null)
					{
						continue;
					}

					_tourchInfo = touchInfoList[i];

					// The change item needs an unlocked cell that has a block, and it shows a
					// marker on that cell.
					if (selectItemId == ITEM_CHANGE)
					{
						if (cell.IsLock())
						{
							continue;
						}

						if (cell.linkBlock == null)
						{
							continue;
						}

						selectCells[0] = cell;
						SetStep(3);

						changeItemEffectObject = GameObjectManager.I.CreateGameObject("Effect", "ItemEffect_ChangeEffect");
						changeItemEffectObject.transform.SetParent(root);
						changeItemEffectObject.transform.position = selectCells[0].transform.position;
						changeItemEffectObject.SetActive(true);
					}
					else if (selectItemId != 0)
					{
						// Other items accept any cell that is not an empty object, even a locked
						// one.
						if (cell.IsEmptyObject())
						{
							continue;
						}

						selectCells[0] = cell;
						SetStep(3);
					}
					else
					{
						// Plain play hides the previous highlight first, then accepts only an
						// unlocked cell that has a block.
						if (selectEffectObject != null)
						{
							selectEffectObject.SetActive(false);
						}

						if (cell.IsLock())
						{
							continue;
						}

						if (cell.linkBlock == null)
						{
							continue;
						}

						selectCells[0] = cell;
						SetStep(3);
					}
				}
				#endregion
			}
		}

		/// <summary>
		/// Handles the held or released touch for step 4. A drag longer than minThreshold picks a
		/// neighbour and swaps or uses an item; a release without a drag places a highlight or uses
		/// a tap item.
		/// </summary>
		private void ProcessMouse()
		{
			// 월드치를 사용할 때 서버에서 결과 값을 받을동안은 유저의 입력을 받지 않고 대기한다.
			if (WWWManager.Instance != null && WWWManager.Instance.IsRequest)
				return;

			// Distance in world units, measured from the press point, that a drag must pass before
			// a direction is chosen.
			float minThreshold = 20f;

			// Stays at Began if the button is neither held nor released this frame, and in that
			// case nothing below runs.
			TouchPhase touchPhase = TouchPhase.Began;
			EveryPang.Game.Define.TouchInfo touchInfo = new EveryPang.Game.Define.TouchInfo();

			#region 마우스나 터치 처리
			if (Input.GetMouseButton(0))
			{
				if (UICamera.Raycast(Input.mousePosition))
				{
					return;
				}

				touchInfo = new EveryPang.Game.Define.TouchInfo(0, Camera.main.ScreenToWorldPoint(Input.mousePosition));

				// While the button is held, a drag shorter than the threshold returns early and
				// the next frame checks again.
				Vector2 dir = touchInfo.position - _tourchInfo.position;
				float magnitude = Vector2.Distance(Vector2.zero, dir);

				if (magnitude < minThreshold)
				{
					return;
				}

				touchPhase = TouchPhase.Moved;
			}
			else if (Input.GetMouseButtonUp(0))
			{
				if (UICamera.Raycast(Input.mousePosition))
				{
					return;
				}

				touchInfo = new EveryPang.Game.Define.TouchInfo(0, Camera.main.ScreenToWorldPoint(Input.mousePosition));
				touchPhase = TouchPhase.Ended;
			}
			#endregion

			if (touchPhase == TouchPhase.Moved || touchPhase == TouchPhase.Stationary)
			{
				Vector2 dir = touchInfo.position - _tourchInfo.position;
				float magnitude = Vector2.Distance(Vector2.zero, dir);

				if (magnitude > minThreshold)
				{
					if (changeItemEffectObject != null)
					{
						changeItemEffectObject.SetActive(false);
					}

					if (selectCells[0] != null)
					{
						if (!selectCells[0].IsLock())
						{
							if (selectCells[0].linkBlock != null)
							{
								// The larger axis sets the direction. For example, dir (-30, 12)
								// gives |x| > |y| with x < 0, so the left cell is chosen. A tie
								// such as (20, 20) falls to the vertical branch.
								if (Mathf.Abs(dir.x) > Mathf.Abs(dir.y))
								{
									if (dir.x < 0)
									{
										selectCells[1] = selectCells[0].leftCell;
									}
									else
									{
										selectCells[1] = selectCells[0].rightCell;
									}
								}
								else
								{
									if (dir.y < 0)
									{
										selectCells[1] = selectCells[0].bottomCell;
									}
									else
									{
										selectCells[1] = selectCells[0].topCell;
									}
								}

								if (selectCells[1] != null)
								{
									if (!selectCells[1].IsLock())
									{
										if (selectCells[1].linkBlock != null)
										{
											// With no item, the blocks are swapped and step 5
											// waits for the animation. With the change item, the
											// swap goes through the server. Any other item returns
											// without clearing anything, so the later release
											// still reaches the item branch below.
											if (selectItemId == 0)
											{
												//블록 교환 가능 여부 체크
												selectCells[0].ChangeLinkBlock(selectCells[1]);
												GameSoundManager.I.PlaySound("FX", "gem-switch");

												SetStep(5);
											}
											else if(selectItemId == ITEM_CHANGE)
											{
												UseItem_Change();
											}
											return;
										}
									}
								}
							}
						}
					}

					// Reached when the neighbour is missing, locked or empty, or the first cell is
					// unusable. The selection is dropped and input restarts at step 1.
					_tourchInfo.Init();
					selectCells[0] = null;
					selectCells[1] = null;
					SetStep(1);
				}
			}
			else if(touchPhase == TouchPhase.Ended)
			{
				if(selectItemId == ITEM_SHUFFLE)
				{
					// The shuffle item is used on release only if the press recorded a touch with
					// a finger id of 0 or more.
					if (_tourchInfo.fingerId >= 0)
					{
						UseItem_Shuffle();
						return;
					}
				}
				else
				{

					#region 변경 아이템 관련 너무 긴 코드
					if (changeItemEffectObject != null)
					{
						changeItemEffectObject.SetActive(false);
					}

					if (selectCells[0] != null)
					{
						// On a release without a drag, the break, cross and test items act on the
						// pressed cell. A change item only tapped, without a drag, falls through
						// to the reset below.
						if (selectItemId > 0)
						{
							switch (selectItemId)
							{
								//When Break Button Pressed.
								case ITEM_BREAK:
									UseItem_Break();
									return;
								case ITEM_CHANGE:
									break;
								case ITEM_CROSS:
									UseItem_CrossEffect();
									return;
								default:
									UseTestItem(selectItemId);
									return;
							}
						}
						else
						{
							// Plain play: a tap without a drag leaves a highlight on the cell
							// until the next press.
							selectEffectObject = GameObjectManager.I.CreateGameObject("Effect", "BlockEffect-Select");
							selectEffectObject.transform.SetParent(root);
							selectEffectObject.transform.position = selectCells[0].transform.position;
							selectEffectObject.SetActive(true);
						}
					}
					#endregion

				}

				// Reset shared by every release path that did not return early.
				_tourchInfo.Init();
				selectCells[0] = null;
				selectCells[1] = null;
				SetStep(1);
			}
		}

		/// <summary>
		/// Sends the use request. When it succeeds, shuffles the board and re-enters USER at step
		/// 0, so the new board is checked for matches and hints.
		/// </summary>
		private void UseItem_Shuffle()
		{
			UseItem(selectItemId, ()=> {
				GameStageManager.I.ShuffleBlock(false);

				// The button is refreshed while selectItemId still holds the used id, so it must
				// run before the id is cleared. The other item callbacks follow the same order.
				GameUIManager.I.itemWindow.GetItemButton(selectItemId).UpdateButton();
				selectItemId = 0;
				if (selectEffectObject != null)
				{
					selectEffectObject.SetActive(false);
				}

				_tourchInfo.Init();
				selectCells[0] = null;
				selectCells[1] = null;
				SetState(State.USER);
			});

		}

		private void UseItem_Break()
		{
            // Checked before any request: if the cell's linked object cannot be removed directly,
            // input returns to step 1 with the item still selected and nothing spent.
            if(!selectCells[0].CheckDirectRemoveLinkObject(ObjectBase.DestroyType.SPECIAL))
            {
                SetStep(1);
                return;
            }

			UseItem(selectItemId, ()=> {

				Cell cell = selectCells[0];

                // A null result means no linked object was removed directly, so the block itself
                // is handled instead.
                if(cell.DirectRemoveLinkObject(ObjectBase.DestroyType.SPECIAL) == null)
                {
				#region 일반 블록 처리
				// A block whose normal destroy kind is NONE returns to step 1 at once, before the
				// button refresh and item reset further down.
				if (cell.linkBlock.GetNormalDestroyKind() == NormalDestroy.Kind.NONE)
				{
                    selectCells[0] = null;
                    SetStep(1);
                    return ;
				}

				if (cell.linkBlock.blockInfo.IsMatchBlock())
				{
					// A match block is worth 20 plus the character's bonus for its type. For
					// example, a bonus of 5 adds 25 to the score.
					int score = 20 + character.GetBlockBonusScore(cell.linkBlock.blockInfo);
					AddScore(score);
					GameObject scoreObject = GameObjectManager.I.CreateGameObject("UI", "UIScoreText");
					scoreObject.transform.SetParent(GameUIManager.I.uiNumberTextRoot);
					scoreObject.transform.position = GameUIManager.WorldToUI(cell.transform.position);
					scoreObject.transform.localScale = Vector3.one;
					scoreObject.GetComponent<UIScoreText>().SetScore(cell.linkBlock.blockInfo.type, score);

					BlockMatch blockMatch = cell.linkBlock.GetComponent<BlockMatch>();
					if (blockMatch != null)
					{
                        //혹시보스근처에서 터지면
                        if(blockMatch.CheckNearBoss() && GameStageManager.I.boss != null)
                        {
                            // A block removed next to a living boss deals 3 damage to it.
                            GameStageManager.I.boss.Damage(3, false);
                        }

						blockMatch.Remove(ObjectBase.DestroyType.NORMAL, true, true, true);
                        cell.DisableDrop(0.3f);

						// Plays one of the gem-match sounds, chosen by Util.RandomMinMax(1, 3) and
						// written with two digits.
						GameSoundManager.I.PlaySound("FX", "gem-match-" + string.Format("{0:00}", Util.RandomMinMax(1, 3)));
					}
				}

				//스페셜 블록
				else
				{
					// Special blocks are removed through their own Remove, so their effects play.
					cell.linkBlock.Remove();
				}
				#endregion
				}

				// Every path that does not return early ends in MATCH, so whatever the break left
				// behind is resolved there.
				GameUIManager.I.itemWindow.GetItemButton(selectItemId).UpdateButton();
				selectItemId = 0;
				if (selectEffectObject != null)
				{
					selectEffectObject.SetActive(false);
				}
				_tourchInfo.Init();
				selectCells[0] = null;
				selectCells[1] = null;
				SetState(State.MATCH);
			});
		}

		/// <summary>
		/// Needs a neighbour that differs from the first cell; otherwise input returns to step 1
		/// without a request.
		/// </summary>
		private void UseItem_Change()
		{
			if (selectCells[1] == null || selectCells[0] == selectCells[1])
			{
				SetStep(1);
				return;
			}

			UseItem(selectItemId, ()=> {
				#region 블록 변경
				// Unlike a plain swap there is no match check and no swap-back; MATCH resolves the
				// board as it is.
				selectCells[0].ChangeLinkBlock(selectCells[1]);

				GameUIManager.I.itemWindow.GetItemButton(selectItemId).UpdateButton();
				selectItemId = 0;
				if (selectEffectObject != null)
				{
					selectEffectObject.SetActive(false);
				}
				_tourchInfo.Init();
				selectCells[0] = null;
				selectCells[1] = null;
				SetState(State.MATCH);
				GameSoundManager.I.PlaySound("FX", "gem-switch");
				#endregion
			});
		}

		private void UseItem_CrossEffect()
		{
			// The cell is captured before the request. If selectCells[0] is still set when the
			// reply arrives, that cell is used instead.
			Cell cell = selectCells[0];
			UseItem(selectItemId, ()=> {

				if(selectCells[0] != null)
				{
					cell = selectCells[0];
				}

				GameObject effectObject = GameObjectManager.I.CreateGameObject("Effect", "BlockSpecialEffect-Cross");
				effectObject.transform.SetParent(root);
				effectObject.transform.position = cell.transform.position;
				effectObject.GetComponent<BlockSpecialEffectBase>().Init(cell, null, null);

				GameUIManager.I.itemWindow.GetItemButton(selectItemId).UpdateButton();
				selectItemId = 0;
				if (selectEffectObject != null)
				{
					selectEffectObject.SetActive(false);
				}
				_tourchInfo.Init();
				selectCells[0] = null;
				selectCells[1] = null;
				SetState(State.MATCH);
			});
		}

		/// <summary>
		/// Asks the server to use one unit of the item. The callback runs only on success. On error
		/// the selection is cleared and USER starts again, leaving the board as it was. Input is
		/// ignored while the request is pending.
		/// </summary>
		private void UseItem(int item_id, System.Action action_)
		{
			GameUIManager.I.itemWindow.DeselectItem();
			GameUIManager.I.hintObject.Pause(false);

			// Every request sends a single unit, so vol is 1.
			item_info itemInfo = new item_info();
			itemInfo.item_midx = item_id;
			itemInfo.vol = 1;
			
			DelegateSet<cs_game_use_item_c> cs_game_use_item = DelegateSet<cs_game_use_item_c>.ErrorNDataDel(UserInfoManager.Instance.UpdateGameUseItem);
			cs_game_use_item.SetCompleteDel(action_);
			// The error path clears the selected item as well, so the player has to pick it again.
			cs_game_use_item.SetErrorDel(() =>{
				selectItemId = 0;
				if (selectEffectObject != null)
				{
					selectEffectObject.SetActive(false);
				}
				_tourchInfo.Init();
				selectCells[0] = null;
				selectCells[1] = null;
				SetState(State.USER);
			});

			OutGame.WWWRequest.Requestgame_use_item(cs_game_use_item, new []{ itemInfo }, -1, null);
		}

		/// <summary>
		/// Applied locally, with no server request. Ids 1 to 4 give the pressed block a special and
		/// id 5 replaces it with a rainbow block. The matching test toggle at index id minus 1 is
		/// switched off.
		/// </summary>
		private void UseTestItem(int item_id)
		{
			if (item_id == 5)
			{
				//선택한 셀 블럭을 레인보우 블럭으로 변경
				Cell cell = selectCells[0];
				if (cell.linkBlock != null)
				{
					cell.linkBlock.Destroy();
				}

				BlockInfo blockInfo = new BlockInfo();
				blockInfo.type = BlockInfo.Type.RAINBOW;
				cell.CreateBlock(blockInfo);
				cell.linkBlock.SetAdvent(false);
				GameUIManager.I.testItemToggle[item_id - 1].value = false;
				item_id = 0;
			}
			else if (item_id != 0)
			{
				//선택한 셀 블럭에 스페셜 설정
				BlockMatch blockMatch = selectCells[0].linkBlock.GetComponent<BlockMatch>();
				// If the pressed block has no BlockMatch component, nothing changes and the toggle
				// stays on.
				if (blockMatch != null)
				{
					switch (item_id)
					{
						case 1:
							blockMatch.SetSpecial(BlockInfo.Special.BUTTERFLY);
							break;
						case 2:
							blockMatch.SetSpecial(BlockInfo.Special.HORIZONTAL);
							break;
						case 3:
							blockMatch.SetSpecial(BlockInfo.Special.VERTICAL);
							break;
						case 4:
							blockMatch.SetSpecial(BlockInfo.Special.BIG);
							break;
					}
					GameUIManager.I.testItemToggle[item_id - 1].value = false;
					item_id = 0;
				}
			}

			if (selectEffectObject != null)
			{
				selectEffectObject.SetActive(false);
			}

			_tourchInfo.Init();
			selectCells[0] = null;
			selectCells[1] = null;
			// Goes back to step 1, so this tool does not spend a turn.
			SetStep(1);
		}

		#endregion

		#endregion

		#region [Update] MATCH
		/// <summary>
		/// Resolves a move. Steps 0 to 2 repeat while new matches form; step 200 decides between
		/// success, the boss turn, READY and running out of turns; steps 300 and 301 handle the
		/// continue offer.
		/// </summary>
		private void Update_Match()
		{
			int value = 0;
			_stepTime += Time.deltaTime;
			switch (_step)
			{
				// Waits for block effects, clears match marks and counts a spider cursor for the
				// cascade. It then lets cells create blocks and blocks drop again.
				case 0:
					if (BlockEffectBase.totalCount == 0)
					{
						InitMatch();

						AddSpiderEffectCursor();
						Cell.enableCreateBlock = true;
						BlockBase.enableDrop = true;
						SetStep(1);
					}
					break;
				case 1:
					if (IsAllGameObjectStop())
					{
						SetStep(2);
					}
					break;
				// Each new match raises the combo, puts an effect on every marked cell and goes
				// back to step 0. This loop runs until the board holds no match.
				case 2:
					value = GameStageManager.I.CheckMatch();
					if (value == 1)
					{
						AddComboCount();
						AddCreateDropBlockCursor();

						for (int i = 0; i < GameStageManager.I.cellList.list.Count; i++)
						{
							Cell cell = GameStageManager.I.cellList.list[i];
							if (cell.matchType != Define.MatchType.NONE)
							{
								GameObject effectObject = GameObjectManager.I.CreateGameObject("Effect", "BlockMatchEffect");
								effectObject.transform.SetParent(root);
								effectObject.transform.position = cell.transform.position;
								effectObject.GetComponent<BlockMatchEffect>().Init(cell, BlockMatchEffect.ScorePositionType.CENTER);
							}
						}
						SetStep(0);

					}
					else
					{
						// Once the chain has ended, the combo message tier is chosen. For example,
						// 8 combos falls in the 7 to 9 tier and 10 or more uses the top tier.
						// Below 5 there is no message.
						if (comboCount >= 10)
						{
							GameUIManager.I.comboMessage.SetMessage(3, 2000);
							PlayAnimation("joy", false);
                            GameSoundManager.I.PlaySound("FX-Combo", "ComboEnd3_en");
                        }
                        else if (comboCount >= 7)
						{
							GameUIManager.I.comboMessage.SetMessage(2, 1000);
							PlayAnimation("joy", false);
                            GameSoundManager.I.PlaySound("FX-Combo", "ComboEnd2_en");
                        }
                        else if (comboCount >= 5)
						{
							GameUIManager.I.comboMessage.SetMessage(1, 0);
							PlayAnimation("joy", false);
                            GameSoundManager.I.PlaySound("FX-Combo", "ComboEnd1_en");
                        }
                        SetStep(200);
					}
					break;
				// Waits until mission and turn-bonus effects are done. If the board has not
				// settled, it goes back to step 0, because new drops can still make matches.
				case 200:
					if (MissionEffectBase.totalCount == 0 && UITurnBonusEffect.totalCount == 0)
					{
						if (IsAllGameObjectStop())
						{
							bgMask.SetEnable(false);
							character.meshRenderer.sortingOrder = 250;

							//Combo Reset
							comboCount = 0;

							InitMatch();

							// The mission is checked before the turn count, so clearing it on the
							// last move still wins.
							if (IsMissionClear())
							{
								//미션 성공
								PlayAnimation("happy", true);
								SetState(State.SUCCESS);
							}
							else if (turn > 0)
							{
								//보스 전이면
								if (GameStageManager.I.boss != null)
								{
									// With a boss present, steps 201 and 202 repeat while
									// ProcessEndAbility keeps returning true, waiting each time
									// for the boss to return to WAIT and for enemy effects to
									// finish.
									SetStep(201);
								}
								else
								{
									SetState(State.READY);
								}
							}
							else
							{
								// No turns left: step 300 waits 1 second, then either finishes the
								// tutorial or offers a continue.
								SetStep(300);
							}
						}
						else
						{
							SetStep(0);
						}
					}
					break;
				case 201:
					if (GameStageManager.I.boss.ProcessEndAbility())
					{
						SetStep(202);
					}
					else
					{
						SetState(State.READY);
					}
					break;
				case 202:
					if (GameStageManager.I.boss.state == BossBase.State.WAIT && EnemyEffectBase.totalCount == 0)
					{
						SetStep(201);
					}
					break;
				case 203:
					if (_stepTime >= 0.5f)
					{
						SetState(State.READY);
					}
					break;
				case 300:
					if (_stepTime >= 1f)
					{
                        // The boss tutorial does not fail when its turns run out: it sets the boss
                        // HP to 0, kills the boss and goes to SUCCESS.
                        if(this.isBossTutorial)
                        {
                            GameStageManager.I.boss.SetHp(0);
                            GameStageManager.I.boss.Death();
                            GameStageManager.I.boss.PlayAnimation("death", true);
                            PlayAnimation("happy", true);
                            SetState(State.SUCCESS);
                        }
						else
						{
						GameUIManager.I.gameContinueDialog.Enable(true, gameContinueCount);
						GameSoundManager.I.StopBGM();
						GameSoundManager.I.PlaySound("FX", "game-continue");

						SetStep(301);
						}
					}
					break;
				// Runs after the continue dialog closes and its item effects finish. If turns were
				// added, music resumes and play goes back to READY; otherwise the stage fails with
				// type 1.
				case 301:
					if (!GameUIManager.I.gameContinueDialog.isEnable && ItemEffectBase.totalCount == 0)
					{
						if (turn > 0)
						{
							GameSoundManager.I.PlayBGM();
							SetState(State.READY);
						}
						else
						{
							PlayAnimation("sad", true);
							_failType = 1;
							SetState(State.FAIL);
						}
					}
					break;
			}
		}
		#endregion

		#region [Update] Success

		/// <summary>
		/// Clear sequence: clear message, last fever (leftover turns become special blocks, which
		/// are then set off), end skills, bonus score, then StageSuccess. Step 999 is parked until
		/// the scene changes.
		/// </summary>
		private void Update_Success()
		{
			int value = 0;
			_stepTime += Time.deltaTime;
			switch (_step)
			{
				case 0:
					if (_stepTime >= 0.4f && CreateBlockEffect.totalCount == 0)
					{
						GameUIManager.I.stageClearMessage.Enable(true);
						SetStep(1);
						GameSoundManager.I.StopBGM();
						GameSoundManager.I.PlaySound("FX", "game-win_intro");
					}
					break;
				// Runs once the clear message has closed. remainTurn takes its copy here, before
				// step 5 spends the turns.
				case 1:
					if (!GameUIManager.I.stageClearMessage.isEnable)
					{
						_skillIndex = 0;
						remainTurn = turn;

                        if (this.isBossTutorial)
                        {
                            GameUIManager.I.tutorialMessageDialog.Enable(true, StringLocalUtil.GetStrTable("tuto_start_102"));
                            SetStep(999);
                        }
						else if (turn > 0 || GameStageManager.I.GetSpecialBlockCount() > 0)
						{
							// The last fever runs only if turns or special blocks are left;
							// otherwise it goes straight to the end skills.
							SetStep(2);
						}
						else
						{
							SetStep(101);
						}
					}
					break;
				case 2:
					if (_stepTime >= 0.5f)
					{
						checkLastFeverTime = false;
						lastFeverTime = 0;
						// Within this block the local character is the master-data row and hides
						// the character field. It holds bonus_percent, not the scene object.
						GameStageManager.I.AddBlockNotUsedAll();

						GameSoundManager.I.PlayBGM("BGM", "game-win_looping");
						GameSoundManager.I.PlaySound("FX", "game-last_fever");
						
						if (null != UserInfoManager.Instance)
						{
							MyData.Data.mst_character character = MyData.Data.DataManager.Getmst_character(characterMIDX);

							char_info character_info = UserInfoManager.Instance.UserInfo.characterInfo.SearchCharInfoFromIdx(characterIDX);

							//캐릭터의 보너스
							int character_level = character_info.lv;
							int stage_clear_grade = UserInfoManager.Instance.UserInfo.stageInfo_.GetStageClearGrade(stageId);
							// The character bonus grows with level. For example, bonus_percent 10
							// plus lv_up_add_percent 1 at level 5 gives 10 + 1 × 4 = 14.
							float character_bonus = character.bonus_percent + (character.lv_up_add_percent * (character_level - 1));
							float medal_bonus = 0f;
							// The medal bonus comes from config row 1 and depends on the grade
							// from an earlier clear. With no earlier clear it is 0.
							switch (stage_clear_grade)
							{
								case 1:
									medal_bonus = DataManager.GetMST_CONFIG(1).bronze_bonus;
									break;
								case 2:
									medal_bonus = DataManager.GetMST_CONFIG(1).silver_bonus;
									break;
								case 3:
									medal_bonus = DataManager.GetMST_CONFIG(1).gold_bonus;
									break;
							}

							// Example: score 50000 with 4 turns left gives 50000 + 12000 = 62000.
							// A total bonus of 14 adds (int)(62000 × 0.14) = 8680, for a final
							// score of 70680.
							int left_turn_score = remainTurn * 3000;
							int total_score = score + left_turn_score;
							float total_bonus = character_bonus + medal_bonus;
							int bonus_score = (int)(total_score * (total_bonus * 0.01f));
							int final_score = total_score + bonus_score;

							//배점을 따라서 메달 측정
							int medal_grade = 1;
							// Grade 3 needs medalScores[2], grade 2 needs medalScores[1], and
							// anything lower stays at grade 1.
							if (final_score >= GameStageManager.I.stageInfo.medalScores[2])
							{
								medal_grade = 3;
							}
							else if (final_score >= GameStageManager.I.stageInfo.medalScores[1])
							{
								medal_grade = 2;
							}

							//SAVE FOR INGAME RESULT
							EveryPang.OutGame.SaveLocalUtil.SaveValue("InGame_Result_SuccessFlag", 1);
							// These locally saved keys are written again by StageSuccess with the
							// score and grade it computes itself.
							EveryPang.OutGame.SaveLocalUtil.SaveValue("InGame_Result_StageStartKey", UserInfoManager.Instance.StageStartKey);
							EveryPang.OutGame.SaveLocalUtil.SaveValue("InGame_Result_Score", final_score);
							EveryPang.OutGame.SaveLocalUtil.SaveValue("InGame_Result_MedalGrade", medal_grade);
							EveryPang.OutGame.SaveLocalUtil.SaveValue("InGame_Result_StageId", stageId);
							EveryPang.OutGame.SaveLocalUtil.SaveValue("InGame_Result_CharacterPieceFindFlag", characterPieceFindFlag);
							EveryPang.OutGame.SaveLocalUtil.SaveValue("InGame_Result_RemainTurn", (int)remainTurn);
						}
						SetStep(3);
					}
					break;
				// Starts each last-fever pass: waits for block effects, clears match marks, sets
				// the combo to 1 and lets blocks be created again.
				case 3:
					if (BlockEffectBase.totalCount == 0)
					{
						InitMatch();
						comboCount = 1;
						Cell.enableCreateBlock = true;

						//스팟포인트 계산
						for (int i = 0; i < GameStageManager.I.cellList.list.Count; i++)
						{
							// Adds every special block on the board that is not already listed, so
							// specials made by earlier cascades are set off too.
							Cell cell = GameStageManager.I.cellList.list[i];
							if (cell == null)
							{
								continue;
							}
							if (cell.cellInfo.type == CellInfo.Type.NONE)
							{
								continue;
							}
							if (cell.linkBlock == null)
							{
								continue;
							}
							if (!cell.linkBlock.blockInfo.IsSpecial())
							{
								continue;
							}
							if (IsLastFeverBlock(cell.linkBlock))
							{
								continue;
							}
							lastFeverBlockList.Add(cell.linkBlock);
						}
						SetStep(4);
					}
					break;
				// Once the board settles, any match is resolved and the pass goes back to step 3.
				// The block interval is reset to 0.45 seconds at the start of each pass.
				case 4:
					if (IsAllGameObjectStop())
					{
						checkLastFeverTime = true;
						_createLastFeverBlockTime = 0.45f;
						value = GameStageManager.I.CheckMatch();
						if (value == 1)
						{
							for (int i = 0; i < GameStageManager.I.cellList.list.Count; i++)
							{
								Cell cell = GameStageManager.I.cellList.list[i];
								if (cell.matchType != Define.MatchType.NONE)
								{
									GameObject effectObject = GameObjectManager.I.CreateGameObject("Effect", "BlockMatchEffect");
									effectObject.transform.SetParent(root);
									effectObject.transform.position = cell.transform.position;
									effectObject.GetComponent<BlockMatchEffect>().Init(cell, BlockMatchEffect.ScorePositionType.CENTER);
								}
							}
							SetStep(3);
						}
						else
						{
							// Continues the fever while turns remain or specials are waiting;
							// otherwise it goes to the end skills.
							if (turn > 0 || (lastFeverBlockList.Count > 0))
							{
								SetStep(5);
							}
							else
							{
								SetStep(101);
							}
						}
					}
					break;
				// Each time the interval passes, one turn is spent on one board block. Step 5
				// restarts, so with the interval shrinking the gaps run 0.45, 0.41, 0.37 and so on
				// down to 0.15 seconds.
				case 5:
					if (_stepTime >= _createLastFeverBlockTime)
					{
						if (turn > 0)
						{
							// The scan starts one cell after a random index and wraps around the
							// list. For example, with 30 cells and a random index of 29, the first
							// cell checked is 0. Every cell is checked once at most.
							int indexRandom = UnityEngine.Random.Range(0, GameStageManager.I.cellList.list.Count);
							for (int i = 0; i < GameStageManager.I.cellList.list.Count; i++)
							{
								indexRandom = (indexRandom + 1) % GameStageManager.I.cellList.list.Count;
								Cell cell = GameStageManager.I.cellList.list[indexRandom];

								if (cell == null)
								{
									continue;
								}
								if (cell.IsLock())
								{
									continue;
								}
								if (cell.linkBlock == null)
								{
									continue;
								}
								if (!cell.linkBlock.blockInfo.IsMatchBlock())
								{
									continue;
								}
								if (cell.linkBlock.blockInfo.IsSpecial())
								{
									continue;
								}
								if (lastFeverBlockList.Contains(cell.linkBlock))
								{
									continue;
								}

								//그 블럭에 스페셜 블럭을 만들어줌. 스페셜 설정은 랜덤으로 할것임
								BlockInfo tempBlockInfo = new BlockInfo();
								// The candidate must be an unlocked plain match block that is not
								// yet listed. The effect receives a BlockInfo of the same type
								// with a random special.
								tempBlockInfo.type = cell.linkBlock.blockInfo.type;
								tempBlockInfo.special = BlockInfo.GetRandomSpecialType();

								// The block is listed here so later scans skip it while its effect
								// is still flying.
								lastFeverBlockList.Add(cell.linkBlock);

								AddTurn(-1);

								GameObject effectObject = GameObjectManager.I.CreateGameObject("UI", "UILastFeverBonusEffect");
								effectObject.transform.SetParent(GameUIManager.I.uiEffectRoot);
								effectObject.transform.position = GameUIManager.I.turnInfo.turnLabel.transform.position;
								effectObject.transform.localScale = Vector3.one;
								effectObject.GetComponent<UILastFeverBonusEffect>().Init(cell, tempBlockInfo, GameUIManager.I.turnInfo.turnLabel.transform.position, GameUIManager.WorldToUI(cell.transform.position));
                                
                                _createLastFeverBlockTime = Mathf.Max(0.15f, (_createLastFeverBlockTime - 0.04f));

								Sequence turnLabelEffectSequence = DOTween.Sequence();
								Transform turnLabelTransform = GameUIManager.I.turnInfo.turnLabel.transform;
								turnLabelEffectSequence.Append(turnLabelTransform.DOScale(new Vector3(1.4f, 1.4f, 1f), 0.1f).SetEase(Ease.OutQuad)).Append(turnLabelTransform.DOScale(Vector3.one, 0.1f).SetEase(Ease.OutQuad));
								GameSoundManager.I.PlaySound("FX", "special-spawn");
								SetStep(5);
								return;
							}
						}
						// Reached when turns are gone or no cell qualified.
						SetStep(6);
					}
					break;
				// Sets off the first listed block at most once every 0.4 seconds, after all bonus
				// effects have landed. It repeats until the list is empty.
				case 6:
					if (UILastFeverBonusEffect.totalCount == 0 && _stepTime >= 0.4f)
					{
						if (lastFeverBlockList.Count > 0)
						{
							lastFeverBlockList[0].Remove();
							SetStep(6);
						}
						else
						{
							SetStep(7);
						}
					}
					break;
				// Once all explosions have settled, it goes back to step 3 to resolve new matches
				// and collect any new specials.
				case 7:
					if (IsAllGameObjectStop())
					{
						SetStep(3);
					}
					break;
				// End skills: only ACTIVE_END skills that pass IsSkillInvoke run, using the same
				// _skillIndex loop as START.
				case 101:
					//ACTIVE SKILL
                    if (character.skillData[_skillIndex].type == GameCharacterBase.SkillData.Type.ACTIVE_END && character.skillData[_skillIndex].IsSkillInvoke())
					{
						bgMask.SetEnable(true);
						character.meshRenderer.sortingOrder = 1000;
						character.ProcessActiveEndSkill(_skillIndex);

						SetStep(102);
					}
					else
					{
						SetStep(103);
					}
					break;
				case 102:
					if (CharacterSkillEffectBase.totalCount == 0)
					{
						SetStep(103);
					}
					break;
				case 103:
					_skillIndex++;
					if (_skillIndex < character.skillData.Length)
					{
						SetStep(101);
					}
					else
					{
						bgMask.SetEnable(false);
						character.meshRenderer.sortingOrder = 250;

						SetStep(201);
					}
					break;
				case 201:
					if (_stepTime >= 0.5f)
					{
						//보너스 배율 계산
						MyData.Data.mst_character character = MyData.Data.DataManager.Getmst_character(characterMIDX);
						// The bonus percent is worked out the same way as in step 2, but here it
						// is applied to the score after the fever.
						char_info character_info = UserInfoManager.Instance.UserInfo.characterInfo.SearchCharInfoFromIdx(characterIDX);

						//캐릭터의 보너스
						int character_level = character_info.lv;
						int stage_clear_grade = UserInfoManager.Instance.UserInfo.stageInfo_.GetStageClearGrade(stageId);

						float character_bonus = character.bonus_percent + (character.lv_up_add_percent * (character_level - 1));
						float medal_bonus = 0f;
						switch (stage_clear_grade)
						{
							case 1:
								medal_bonus = DataManager.GetMST_CONFIG(1).bronze_bonus;
								break;
							case 2:
								medal_bonus = DataManager.GetMST_CONFIG(1).silver_bonus;
								break;
							case 3:
								medal_bonus = DataManager.GetMST_CONFIG(1).gold_bonus;
								break;
						}


						bonusPercent = (character_bonus + medal_bonus);

						// Example: a score of 70000 at 14 percent gives (int)(70000 × 0.14) =
						// 9800, which is added to the score and shown as text.
						bonusScore = (int)((int)score * ((float)bonusPercent * 0.01f));
						AddScore((int)bonusScore);
						GameUIManager.I.characterBonusMessage.SetActive(true);
						GameObject scoreObject = GameObjectManager.I.CreateGameObject("UI", "UIBonusScoreText");
						scoreObject.transform.SetParent(GameUIManager.I.uiNumberTextRoot);
						scoreObject.transform.position = GameUIManager.I.characterBonusMessage.transform.position;
						// Subtracting (0, -50, 0) moves the text 50 units up from the bonus
						// message.
						scoreObject.transform.localPosition = scoreObject.transform.localPosition - new Vector3(0, -50, 0);
						scoreObject.transform.localScale = Vector3.one;
						scoreObject.GetComponent<UIBonusScoreText>().SetScore((int)bonusScore);

						SetStep(202);
					}
					break;
				// Waits for the bonus text and the medal effects to finish, then reports success
				// and parks at step 999.
				case 202:
					if (UIBonusScoreText.totalCount == 0 && UIMedalEffect.totalCount == 0)
					{
                        StageSuccess();
						SetStep(999);
					}
					break;
			}
		}

		#endregion

		#region [Update] Fail

		/// <summary>
		/// Fail sequence. For type 2 it plays the shuffle effect twice, 0.5 seconds apart, then
		/// shows the no-match message. Every type then reports the failure.
		/// </summary>
		private void Update_Fail()
		{
			_stepTime += Time.deltaTime;
			switch (_step)
			{
				case 0:
					if (_failType == 2)
					{
						GameObject effectObject = GameObjectManager.I.CreateGameObject("Effect", "BlockShuffleEffect");
						effectObject.transform.SetParent(root);
						effectObject.transform.position = new Vector3(360, 495, 0);
						effectObject.GetComponent<BlockShuffleEffect>().Init(true);
						SetStep(1);
					}
					else
					{
						SetStep(10);
					}
					break;
				case 1:
					if (BlockEffectBase.totalCount == 0)
					{
						SetStep(2);
					}
					break;
				case 2:
					if (_stepTime >= 0.5f)
					{
						GameObject effectObject = GameObjectManager.I.CreateGameObject("Effect", "BlockShuffleEffect");
						effectObject.transform.SetParent(root);
						effectObject.transform.position = new Vector3(360, 495, 0);
						effectObject.GetComponent<BlockShuffleEffect>().Init(true);
						SetStep(3);
					}
					break;
				case 3:
					if (BlockEffectBase.totalCount == 0)
					{
						SetStep(4);
					}
					break;
				case 4:
					if (_stepTime >= 0.5f)
					{
						GameUIManager.I.noMatchBlockMessageMessage.Enable(true);
						SetStep(5);
					}
					break;
				case 5:
					if (!GameUIManager.I.noMatchBlockMessageMessage.isEnable)
					{
						SetStep(10);
					}
					break;
				// StageFail(0) is always called from here, so the fail path in StageFail that
				// loads the out-game directly is not reached from this sequence.
				case 10:
					if (_stepTime >= 0.5f)
					{
						StageFail(0);
						SetStep(999);
					}
					break;
			}
        }

        #endregion
        #endregion


        #region Functions
        /// <summary>
        /// True only when GameStageManager reports all objects stopped and no block being created,
        /// and no special-block effect is running.
        /// </summary>
        private bool IsAllGameObjectStop()
		{
			if ((GameStageManager.I.IsAllObjectStop()) && (GameStageManager.I.IsCreateBlock() == false) && (BlockSpecialEffectBase.totalCount == 0))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Clears the selection and every cell's match values, so marks from an earlier check do
		/// not produce effects in the next one.
		/// </summary>
		private void InitMatch()
		{
			selectCells[0] = null;
			selectCells[1] = null;

			for (int i = 0; i < GameStageManager.I.cellList.list.Count; ++i)
			{
				GameStageManager.I.cellList.list[i].InitMatchValue();
			}
		}

		/// <summary>
		/// Checks swap pairs that trigger a combined effect without a normal match, and returns 1
		/// if one was started or 0 otherwise. Order matters: rainbow pairs come first, then BIG
		/// pairs, then line and butterfly pairs. Each pair is checked in both directions.
		/// </summary>
		private int CheckSpecialMatch(Cell cell1_, Cell cell2_)
		{
			if(cell1_.linkBlock == null || cell2_.linkBlock == null)
			{
				return 0;
			}

			//무지개 파티
			if(cell1_.linkBlock.blockInfo.type == BlockInfo.Type.RAINBOW && cell2_.linkBlock.blockInfo.type == BlockInfo.Type.RAINBOW)
			{
				// The effect gets cell2_'s blockInfo before both blocks are destroyed, because
				// Destroy removes the linked blocks it reads.
				GameObject effectObject = GameObjectManager.I.CreateGameObject("Effect", "BlockSpecialEffect-RainbowParty");
				effectObject.transform.SetParent(root);
				effectObject.transform.position = cell1_.transform.position;
				effectObject.GetComponent<BlockSpecialEffectBase>().Init(cell1_, cell2_, cell2_.linkBlock.blockInfo);
				cell1_.linkBlock.Destroy();
				cell2_.linkBlock.Destroy();
				return 1;
			}
			
			//무지개 + (스페셜 또는 일반) 블럭
			if 
			( 
				(cell1_.linkBlock.blockInfo.type == BlockInfo.Type.RAINBOW && cell2_.linkBlock.blockInfo.IsMatchBlock()) 
				|| (cell2_.linkBlock.blockInfo.type == BlockInfo.Type.RAINBOW && cell1_.linkBlock.blockInfo.IsMatchBlock())
			)
			{
				// The rainbow cell is the main cell and the other cell supplies the colour or the
				// special.
				Cell cellMain;
				Cell cellSub;
				if (cell1_.linkBlock.blockInfo.type == BlockInfo.Type.RAINBOW)
				{
					cellMain = cell1_;
					cellSub = cell2_;
				}
				else
				{
					cellMain = cell2_;
					cellSub = cell1_;
				}

				//일반 블럭
				if (cellSub.linkBlock.blockInfo.special == BlockInfo.Special.NONE)
				{
					// A rainbow with a plain block needs no effect object: BlockRainbow removes
					// every block of the partner's type, and neither block is destroyed here.
					cellMain.linkBlock.GetComponent<BlockRainbow>().Remove(cellSub.linkBlock.blockInfo.type, cellSub);
				}
				//스페셜 블럭
				else
				{
					GameObject effectObject = GameObjectManager.I.CreateGameObject("Effect", "BlockSpecialEffect-Rainbow_Special");
					effectObject.transform.SetParent(root);
					effectObject.transform.position = cellMain.transform.position;
					effectObject.GetComponent<BlockSpecialEffectBase>().Init(cellMain, cellSub, cellSub.linkBlock.blockInfo);
					// Some combined effects are flagged for mission priority. For the butterfly
					// pair only the first of the three effects gets the flag.
					effectObject.GetComponent<BlockSpecialEffectBase>().SetMissionPriorityFlag(true);
					cell1_.linkBlock.Destroy();
					cell2_.linkBlock.Destroy();
				}
				return 1;
			}

			// BIG with BIG is checked before BIG with a line or butterfly, so a pair of BIGs never
			// reaches the mixed cases.
			if (cell1_.linkBlock.blockInfo.special == BlockInfo.Special.BIG
				&& cell2_.linkBlock.blockInfo.special == BlockInfo.Special.BIG)
			{
				GameObject effectObject = GameObjectManager.I.CreateGameObject("Effect", "BlockSpecialEffect-BigBig");
				effectObject.transform.SetParent(root);
				effectObject.transform.position = cell1_.transform.position;
				effectObject.GetComponent<BlockSpecialEffectBase>().Init(cell1_, cell2_, cell2_.linkBlock.blockInfo);
				cell1_.linkBlock.Destroy();
				cell2_.linkBlock.Destroy();
				return 1;
			}
			else if
			(
				(cell1_.linkBlock.blockInfo.special == BlockInfo.Special.BIG && cell2_.linkBlock.blockInfo.IsLineSpecial())
				|| (cell2_.linkBlock.blockInfo.special == BlockInfo.Special.BIG && cell1_.linkBlock.blockInfo.IsLineSpecial())
			)
			{
				GameObject effectObject = GameObjectManager.I.CreateGameObject("Effect", "BlockSpecialEffect-BigCross");
				effectObject.transform.SetParent(root);
				effectObject.transform.position = cell1_.transform.position;
				effectObject.GetComponent<BlockSpecialEffectBase>().Init(cell1_, cell2_, cell2_.linkBlock.blockInfo);
				cell1_.linkBlock.Destroy();
				cell2_.linkBlock.Destroy();
				return 1;
			}
			else if
			(
				(cell1_.linkBlock.blockInfo.special == BlockInfo.Special.BIG && cell2_.linkBlock.blockInfo.special == BlockInfo.Special.BUTTERFLY)
				|| (cell2_.linkBlock.blockInfo.special == BlockInfo.Special.BIG && cell1_.linkBlock.blockInfo.special == BlockInfo.Special.BUTTERFLY)
			)
			{
				GameObject effectObject = GameObjectManager.I.CreateGameObject("Effect", "BlockSpecialEffect-BigFly");
				effectObject.transform.SetParent(root);
				effectObject.transform.position = cell1_.transform.position;
				effectObject.GetComponent<BlockSpecialEffectBase>().Init(cell1_, cell2_, cell2_.linkBlock.blockInfo);
				effectObject.GetComponent<BlockSpecialEffectBase>().SetMissionPriorityFlag(true);
				// Only the BIG and butterfly pair also clears the back objects under both cells.
				cell1_.linkBlock.RemoveBackObject(ObjectBase.DestroyType.NORMAL);
				cell2_.linkBlock.RemoveBackObject(ObjectBase.DestroyType.NORMAL);
				cell1_.linkBlock.Destroy();
				cell2_.linkBlock.Destroy();
				return 1;
			}
			else if(cell1_.linkBlock.blockInfo.IsLineSpecial() && cell2_.linkBlock.blockInfo.IsLineSpecial())
			{
				// Two line specials, in any mix of horizontal and vertical, make a cross.
				GameObject effectObject = GameObjectManager.I.CreateGameObject("Effect", "BlockSpecialEffect-Cross");
				effectObject.transform.SetParent(root);
				effectObject.transform.position = cell1_.transform.position;
				effectObject.GetComponent<BlockSpecialEffectBase>().Init(cell1_, cell2_, cell2_.linkBlock.blockInfo);
				cell1_.linkBlock.Destroy();
				cell2_.linkBlock.Destroy();
				return 1;
			}
			else if
			(
				(cell1_.linkBlock.blockInfo.special == BlockInfo.Special.VERTICAL && cell2_.linkBlock.blockInfo.special == BlockInfo.Special.BUTTERFLY)
				|| (cell2_.linkBlock.blockInfo.special == BlockInfo.Special.VERTICAL && cell1_.linkBlock.blockInfo.special == BlockInfo.Special.BUTTERFLY)
			)
			{
				GameObject effectObject = GameObjectManager.I.CreateGameObject("Effect", "BlockSpecialEffect-VerticalFly");
				effectObject.transform.SetParent(root);
				effectObject.transform.position = cell1_.transform.position;
				effectObject.GetComponent<BlockSpecialEffectBase>().Init(cell1_, cell2_, cell2_.linkBlock.blockInfo);
				effectObject.GetComponent<BlockSpecialEffectBase>().SetMissionPriorityFlag(true);
				cell1_.linkBlock.Destroy();
				cell2_.linkBlock.Destroy();
				return 1;
			}
			else if
			(
				(cell1_.linkBlock.blockInfo.special == BlockInfo.Special.HORIZONTAL && cell2_.linkBlock.blockInfo.special == BlockInfo.Special.BUTTERFLY)
				|| (cell2_.linkBlock.blockInfo.special == BlockInfo.Special.HORIZONTAL && cell1_.linkBlock.blockInfo.special == BlockInfo.Special.BUTTERFLY)
			)
			{
				GameObject effectObject = GameObjectManager.I.CreateGameObject("Effect", "BlockSpecialEffect-HorizontalFly");
				effectObject.transform.SetParent(root);
				effectObject.transform.position = cell1_.transform.position;
				effectObject.GetComponent<BlockSpecialEffectBase>().Init(cell1_, cell2_, cell2_.linkBlock.blockInfo);
				effectObject.GetComponent<BlockSpecialEffectBase>().SetMissionPriorityFlag(true);

				cell1_.linkBlock.Destroy();
				cell2_.linkBlock.Destroy();
				return 1;
			}
			else if (cell1_.linkBlock.blockInfo.special == BlockInfo.Special.BUTTERFLY && cell2_.linkBlock.blockInfo.special == BlockInfo.Special.BUTTERFLY)
			{
				// Two butterflies make three butterfly effects from cell1_.
				for (int i = 0; i < 3; i++)
				{
					GameObject effectObject = GameObjectManager.I.CreateGameObject("Effect", "BlockSpecialEffect-Butterfly");
					effectObject.transform.SetParent(root);
					effectObject.transform.position = cell1_.transform.position;
					effectObject.GetComponent<BlockSpecialEffectBase>().Init(cell1_, cell2_, cell2_.linkBlock.blockInfo);

					if (i == 0)
					{
						effectObject.GetComponent<BlockSpecialEffectBase>().SetMissionPriorityFlag(true);
					}
				}
				cell1_.linkBlock.Destroy();
				cell2_.linkBlock.Destroy();
				return 1;
			}

			// Pairs not listed, such as a rainbow with a non-match block, return 0 and are then
			// checked as an ordinary match.
			return 0;
		}

		public void AddComboCount()
		{
			comboCount++;
			// The sound index cycles from 1 to 12. For example, combo 12 plays combo-12 and combo
			// 13 plays combo-01.
			int count = ((comboCount - 1) % 12) + 1;
			GameSoundManager.I.PlaySound("FX-Combo", "combo-" + string.Format("{0:00}", count));
		}

		/// <summary>
		/// Compares with Equals entry by entry and returns true at the first hit; an empty list
		/// gives false.
		/// </summary>
		public bool IsLastFeverBlock(BlockBase block_base)
		{
			for (int i = 0; i < lastFeverBlockList.Count; i++)
			{
				if (lastFeverBlockList[i].Equals(block_base))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// NONE missions are score goals. Every other type is cleared when the mission board's
		/// remaining count reaches 0.
		/// </summary>
		public bool IsMissionClear()
		{
			//Score Check
			if (GameStageManager.I.stageInfo.missionInfo.missioinType == MissionInfo.MissionType.NONE)
			{
				if (score >= GameStageManager.I.stageInfo.missionInfo.goalValue)
				{
					return true;
				}
			}
			//Remain Count Check
			else if (missionBoard.missionBoardInfo.remainCount == 0)
			{
				return true;
			}
			return false;
		}
		#endregion

		#region Init
		/// <summary>
		/// Every step change also restarts the step timer, so timed conditions count from the
		/// moment the step is entered.
		/// </summary>
		private void SetStep(int step_)
		{
			_step = step_;
			_stepTime = 0f;
		}

		/// <summary>
		/// Entering any state always starts at step 0, even when the state is the same as before.
		/// </summary>
		public void SetState(State state_)
		{
			state = state_;
			SetStep(0);
		}

		private void SetBg(int chapter_index)
		{
            // Chapters wrap every 70. For example, 70 stays 70, 71 becomes 1 and 140 becomes 70.
            // The result is formatted with two digits for the resource path.
            chapter_index = (chapter_index - 1) % 70 + 1;
            GameObject bgObject = Instantiate(Resources.Load<GameObject>(string.Format("LHH/BG/Chapter{0:00}", chapter_index)));
			bgObject.transform.SetParent(bgRoot);
			bgObject.transform.localPosition = Vector3.zero;
			bgObject.transform.localScale = Vector3.one;
			chapterBg = bgObject.GetComponent<BGChapterBase>();
		}

		private void SetCharacter()
		{
			// Spawned under the chapter background's character root and given its skills for the
			// chosen character index.
			GameObject characterObject = ResourceManager.Instance.InstantiateSpin(this.characterMIDX, 250, "BG");
			characterObject.transform.SetParent(chapterBg.characterRoot);
			characterObject.transform.localPosition = Vector3.zero;
			characterObject.transform.localScale = Vector3.one;
			character = characterObject.GetComponent<GameCharacterBase>();

			#region Skill Init
			character.InitSkillData(characterIDX);
			#endregion
		}

		private void SetAnimal()
		{
			// Picks two different animals at random from this list, removing each pick so it
			// cannot be chosen again.
			string[] animalNameArray = new string[] { "WATSON", "HOOD", "TOTO", "YOYO", "LUNA", "KUKU", "BOBO" };
			List<string> animalNameList = new List<string>();
			for (int i = 0; i < animalNameArray.Length; i++)
			{
				animalNameList.Add(animalNameArray[i]);
			}
			// A copy of the ground roots. A used root is removed so two ground animals never share
			// one.
			List<Transform> animalGroundRootsTemp = new List<Transform>();
			for (int i = 0; i < chapterBg.animalGroundRoots.Length; i++)
			{
				animalGroundRootsTemp.Add(chapterBg.animalGroundRoots[i]);
			}

			for (int i = 0; i < 2; i++)
			{
				string animalName = animalNameList[UnityEngine.Random.Range(0, animalNameList.Count)];
				animalNameList.Remove(animalName);

				Transform parent;
				// HOOD goes on a random top root and every other animal on a ground root. Removing
				// a top root from the ground copy finds nothing and changes nothing.
				if (animalName.Equals("HOOD"))
				{
					parent = chapterBg.animalTopRoots[UnityEngine.Random.Range(0, chapterBg.animalTopRoots.Length)];
				}
				else
				{
					parent = animalGroundRootsTemp[UnityEngine.Random.Range(0, animalGroundRootsTemp.Count)];
				}
				animalGroundRootsTemp.Remove(parent);

				GameObject animalObject = Instantiate(Resources.Load<GameObject>(string.Format("Common/Animal/{0}", animalName)));
				animalObject.transform.SetParent(parent);
				animalObject.transform.localPosition = Vector3.zero;
				animalObject.transform.localScale = Vector3.one;
				GameAnimalBase animal = animalObject.GetComponent<GameAnimalBase>();
				// Animals draw on the BG layer at order 250 with shadows at 210, so each shadow
				// sits below its animal.
				animal.meshRenderer.sortingLayerName = "BG";
				animal.meshRenderer.sortingOrder = 250;
				animal.shadow.sortingLayerName = "BG";
				animal.shadow.sortingOrder = 210;

				animalList.Add(animal);
			}
		}

		/// <summary>
		/// Also refreshes the medal progress UI, so every score change goes through here.
		/// </summary>
		public void SetScore(int score_)
		{
			score = score_;
			GameUIManager.I.medalInfo.UpdateAddScore();
		}

		public void AddScore(int add_score)
		{
			SetScore(score +  add_score);
		}

		/// <summary>
		/// Clamps at 0 and updates the turn label. For example, 1 turn with AddTurn(-3) gives 0.
		/// </summary>
		public void SetTurn(int turn_)
		{
			turn = turn_;
			if (turn < 0)
			{
				turn = 0;
			}
			GameUIManager.I.turnInfo.turnLabel.text = string.Format("{0}", turn);
		}

		public void AddTurn(int add_turn)
		{
			SetTurn(turn + add_turn);
		}

		/// <summary>
		/// At 5 turns or fewer the turn warning and the uneasy animation play. The 5-turn sound
		/// plays only when exactly 5 are left.
		/// </summary>
		public void ProcessFiveTurnBelowEffect()
		{
			if (turn <= 5)
			{
				if(turn == 5)
				{
					GameSoundManager.I.PlaySound("FX", "5-turn_left");
				}
				GameUIManager.I.turnInfo.FiveTurnBelowEffect();
				PlayAnimation("uneasy", true, 2);
			}
		}

		public void SetGameContinueCount(int game_continue_count)
		{
			gameContinueCount = game_continue_count;
		}
        #endregion

        #region Create Block From Drop(Material & Character Piece) Properties

        /// <summary>
        /// Moves left on a DROP stage before character-piece blocks may be created, counted down by
        /// SubCreateCharacterPieceBlockCursor.
        /// </summary>
        private int createCharacterPieceBlockCursor = 0;
		/// <summary>
		/// Match count on a DROP stage since material-block creation was last switched on or off.
		/// </summary>
		private int _createMaterialBlockCursor = 0;

		//CREATE 조건 체크 flag
		public bool enableCreateMaterialBlock { get; private set; }
		public bool enableCreateCharacterPieceBlock { get; private set; }


		/// <summary>
		/// Resets the counter whether creation is switched on or off, so after a disable three new
		/// counts are needed.
		/// </summary>
		public void EnableCreateDropBlock(bool enable_)
		{
			enableCreateMaterialBlock = enable_;
			_createMaterialBlockCursor = 0;
		}

		/// <summary>
		/// Counted on each player move and each cascade match, only on DROP stages and only while
		/// creation is off. The third count switches it on.
		/// </summary>
		void AddCreateDropBlockCursor()
		{
			if (GameStageManager.I.stageInfo.missionInfo.missioinType != MissionInfo.MissionType.DROP)
			{
				return;
			}

			if (enableCreateMaterialBlock)
			{
				return;
			}

			_createMaterialBlockCursor++;

			if (_createMaterialBlockCursor >= 3)
			{
				EnableCreateDropBlock(true);
			}
		}

		/// <summary>
		/// Counts player moves only when the mystery item is in use. READY fires the item again
		/// once the count reaches 8.
		/// </summary>
		void AddMysteryEffectCursor()
		{
			if (!_useMysteryEffectItem)
			{
				return;
			}

			_mysteryEffectCursor++;
		}

		/// <summary>
		/// Counted on each MATCH pass when the stage has a spider web limit. READY runs the spider
		/// pass when the count is 1 or more.
		/// </summary>
		void AddSpiderEffectCursor()
		{
			if (GameStageManager.I.stageInfo.frontSpiderWebInfo.limitCount == 0)
			{
				return;
			}

			_spiderEffectCursor++;
		}

        /// <summary>
        /// Counted only while hypnosis skins or hypnotic devices exist on the board.
        /// </summary>
        void AddInfectionHypnosisCursor()
        {
            if (SkinHypnosis.hypnosisList.Count == 0 && DeviceHypnotics.hypnoticsList.Count == 0)
            {
                return;
            }

            _infectionHypnosisCursor++;
        }

        void AddBlockRocksCursor()
        {
            _blockRocksCursor++;
        }

        /// <summary>
        /// Advances the turret cursors only when turrets exist.
        /// </summary>
        void AddTurretCreateObstockCursor()
        {
            if (DummyTurret.turretList.Count == 0)
            {
                return;
            }

            DummyTurret.AddCreateObstockCursors();
        }

		void AddBossActionCursor()
		{
			if (GameStageManager.I.boss == null)
			{
				return;
			}

            GameStageManager.I.boss.AddCursor();
		}

		/// <summary>
		/// Hides one character piece when the flag is set. The place depends on the mission: a move
		/// countdown for DROP, or a random cell, skin, dummy or boss for the other types. If no
		/// cell qualifies, nothing is placed.
		/// </summary>
		public void InitCreateCharacterPieceObject()
		{
			if (characterPieceCreateFlag == 0)
			{
				return;
			}

			MissionInfo.MissionType missionType = GameStageManager.I.stageInfo.missionInfo.missioinType;
			#region 일반 판
			if (missionType == MissionInfo.MissionType.DROP)
			{
				enableCreateCharacterPieceBlock = false;
				// The countdown starts at a random value from Util.RandomMinMax(2, turn / 2). For
				// example, a 20-turn stage gives RandomMinMax(2, 10).
				createCharacterPieceBlockCursor = Util.RandomMinMax(2, GameStageManager.I.stageInfo.turn/2);
			}
			#endregion

			#region 독 랜덤
			else if (missionType == MissionInfo.MissionType.REMOVE_POISON || missionType == MissionInfo.MissionType.FIND)
			{
				// Candidates are live cells with a POISON back and nothing hidden on them yet. The
				// chosen cell gets a 1x1 character-piece hiding.
				List<Cell> cellList = new List<Cell>();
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
					if (cell.linkBack == null)
					{
						continue;
					}

					if (cell.linkBack.backInfo.type != BackInfo.Type.POISON)
					{
						continue;
					}
					if (cell.linkHiding != null)
					{
						continue;
					}

					cellList.Add(cell);
				}
					
				if (cellList.Count > 0) 
				{
					int indexRandom = UnityEngine.Random.Range(0, cellList.Count);
					Cell cell = cellList[indexRandom];

					HidingInfo hidingInfo = new HidingInfo();
					hidingInfo.type = HidingInfo.Type.CHARACTER_PIECE;
					hidingInfo.size = HidingInfo.Size.S1X1;
					hidingInfo.benchmarkCoord = cell.coord;
					hidingInfo.groupCoordList.Add(cell.coord);

					GameObject hidingObject = GameObjectManager.I.CreateGameObject("Object", "Hiding_CharacterPiece");
					hidingObject.transform.SetParent(GameStageManager.I.hidingRoot);
					hidingObject.transform.position = cell.transform.position;
					HidingBase hidingBase = hidingObject.GetComponent<HidingBase>();
					hidingBase.SetHiding(hidingInfo);
					cell.SetLinkHiding(hidingBase);
				}
			}
			#endregion

            #region Hypnosis
            else if (missionType == MissionInfo.MissionType.REMOVE_HYPNOSIS)
            {
                // Candidates are live cells with a HYPNOSIS skin, and the chosen skin hides the
                // piece.
                List<Cell> cellList = new List<Cell>();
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
                    if (cell.linkSkin == null)
                    {
                        continue;
                    }

                    if (cell.linkSkin.skinInfo.type != SkinInfo.Type.HYPNOSIS)
                    {
                        continue;
                    }

                    cellList.Add(cell);
                }

                if (cellList.Count > 0)
                {
                    int indexRandom = UnityEngine.Random.Range(0, cellList.Count);
                    Cell cell = cellList[indexRandom];
                    cell.linkSkin.HideCharacterPiece(true);
                }
            }
            #endregion
            
            #region 보스
            else if (missionType == MissionInfo.MissionType.HIT_BOSS)
			{
				GameStageManager.I.boss.HideCharacterPiece(true);
			}
			#endregion

			#region ICE
			else if (missionType == MissionInfo.MissionType.FIND_ICE || missionType == MissionInfo.MissionType.REMOVE_ICE)
			{
				// Candidates are ice cells whose block is not MATERIAL. Their stage layout must
				// place no fixed block (only NONE or RANDOM) and no dummy.
				List<Cell> cellList = new List<Cell>();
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
					if (cell.linkFront == null)
					{
						continue;
					}

					if (cell.linkFront.frontInfo.type != FrontInfo.Type.ICE)
					{
						continue;
					}
					//매치 얼음 셀로 셋팅되어진 것은 패스
					if (cell.linkBlock != null && cell.linkBlock.blockInfo.type == BlockInfo.Type.MATERIAL)
					{
						continue;
					}

					StageDisposeInfo disposeInfo = GameStageManager.I.stageDisposeInfos[cell.coord.x, cell.coord.y];
					if (disposeInfo.blockInfo.type != BlockInfo.Type.NONE && disposeInfo.blockInfo.type != BlockInfo.Type.RANDOM)
					{
						continue;
					}
					if (disposeInfo.dummyInfo.type != DummyInfo.Type.NONE)
					{
						continue;
					}

					cellList.Add(cell);
				}

				if (cellList.Count > 0)
				{
					int indexRandom = UnityEngine.Random.Range(0, cellList.Count);
					Cell cell = cellList[indexRandom];

					// The chosen ice hides the piece. Any block or dummy already on that cell is
					// destroyed and replaced by a level 1 character-piece dummy.
					cell.linkFront.HideCharacterPiece(true);
					if (cell.linkBlock != null)
					{
						cell.linkBlock.Destroy();
					}
					if (cell.linkDummy != null)
					{
						cell.linkDummy.Destroy();
					}

					GameObject dummyObject = GameObjectManager.I.CreateGameObject("Object", "Dummy_CharacterPiece");
					dummyObject.transform.SetParent(GameStageManager.I.blockRoot);
					dummyObject.transform.position = cell.transform.position;

					DummyInfo dummyInfo = new DummyInfo();
					dummyInfo.type = DummyInfo.Type.CHARACTER_PIECE;
					dummyInfo.level = 1;
					DummyBase dummyBase = dummyObject.GetComponent<DummyBase>();
					dummyBase.SetDummy(dummyInfo);
					cell.SetLinkDummy(dummyBase);
				}


			}
			#endregion

			#region EGG, HAY
			//Egg
			else if(missionType == MissionInfo.MissionType.RESCUE_EGG_WORKER)
			{
				// EGG_WORKER and HAY missions choose one matching dummy at random and hide the
				// piece in it.
				List<Cell> cellList = new List<Cell>();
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
					if (cell.linkDummy == null)
					{
						continue;
					}

					if (cell.linkDummy.dummyInfo.type != DummyInfo.Type.EGG_WORKER)
					{
						continue;
					}

					cellList.Add(cell);
				}

				if (cellList.Count > 0)
				{
					int indexRandom = UnityEngine.Random.Range(0, cellList.Count);
					Cell cell = cellList[indexRandom];
					cell.linkDummy.HideCharacterPiece(true);
				}
			}
			//Hay
			else if (missionType == MissionInfo.MissionType.REMOVE_HAY)
			{
				List<Cell> cellList = new List<Cell>();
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
					if (cell.linkDummy == null)
					{
						continue;
					}

					if (cell.linkDummy.dummyInfo.type != DummyInfo.Type.HAY)
					{
						continue;
					}

					cellList.Add(cell);
				}

				if (cellList.Count > 0)
				{
					int indexRandom = UnityEngine.Random.Range(0, cellList.Count);
					Cell cell = cellList[indexRandom];
					cell.linkDummy.HideCharacterPiece(true);
				}
			}
			#endregion

		}

		public void EnableCreateCharacterPieceBlock(bool enable_)
		{
			enableCreateCharacterPieceBlock = enable_;
		}

		/// <summary>
		/// Counts down one player move on DROP stages that have a piece, while creation is still
		/// off. The count that reaches 0 switches creation on. For example, 3 moves from a cursor
		/// of 3 enables it.
		/// </summary>
		void SubCreateCharacterPieceBlockCursor()
		{
			if(GameStageManager.I.stageInfo.missionInfo.missioinType != MissionInfo.MissionType.DROP)
			{
				return;
			}
			
			if (characterPieceCreateFlag == 0)
			{
				return;
			}

			if (enableCreateCharacterPieceBlock)
			{
				return;
			}
			if (createCharacterPieceBlockCursor <= 0)
			{
				return;
			}
			createCharacterPieceBlockCursor--;

			if (createCharacterPieceBlockCursor <= 0)
			{
				EnableCreateCharacterPieceBlock(true);
			}
		}

		public void SetCharacterPieceFindFlag(int flag_)
		{
			characterPieceFindFlag = flag_;
		}

		#endregion

		#region Mission

		#region Quest
		/// <summary>
		/// Blocks removed per block kind, reported with the success request for block quests.
		/// </summary>
		public Dictionary<MyData.Data.eBlockKind, int> questBlockDic = new Dictionary<MyData.Data.eBlockKind, int>();
		public void AddQuestBlock(MyData.Data.eBlockKind block_kind)
		{
			// Nothing is counted after SUCCESS, so blocks cleared by the last fever add nothing.
			if (state == State.SUCCESS)
			{
				return;
			}

			if(questBlockDic.ContainsKey(block_kind))
			{
				questBlockDic[block_kind] = questBlockDic[block_kind] + 1;
			}
			else
			{
				questBlockDic.Add(block_kind, 1);
			}
		}

		/// <summary>
		/// Builds one entry for each in-progress quest of type 8800 or 8900 whose goal block has
		/// been counted. It returns null when there is no user data or no entry.
		/// </summary>
		private EveryPang.OutGame.quest_block_info[] GetQuestBlockInfoList()
		{
			if(UserInfoManager.Instance == null)
			{
				return null;
			}

			List<EveryPang.OutGame.quest_block_info> questBlockInfoList = new List<EveryPang.OutGame.quest_block_info>();
			EveryPang.OutGame.UserQuestInfo userQuestInfo = UserInfoManager.Instance.UserInfo.questInfo_;
			foreach (KeyValuePair<int, EveryPang.OutGame.QuestInfo> keyValue in userQuestInfo.DicUserQuestInfo_)
			{
				if(keyValue.Value.questState_ != EveryPang.OutGame.ServerDefine.QuestState.Progress)
				{
					continue;
				}

				// Only the first master row for the quest id is read.
				MyData.Data.MST_QUEST questInfo = MyData.Data.DataManager.GetMST_QUEST_id(keyValue.Value.questID_)[0];
				if(questInfo.quest_type != 8800 && questInfo.quest_type != 8900)
				{
					continue;
				}

				if(!questBlockDic.ContainsKey(questInfo.goal_block))
				{
					continue;
				}

				EveryPang.OutGame.quest_block_info info = new EveryPang.OutGame.quest_block_info();
				info.block_midx = (int)questInfo.goal_block;
				info.vol = questBlockDic[questInfo.goal_block];
				questBlockInfoList.Add(info);
			}

			if (questBlockInfoList.Count == 0)
			{
				return null;
			}
			return questBlockInfoList.ToArray();
		}
		#endregion

		/// <summary>
		/// Reports a clear. It records the old grade, level and exp, picks the medal grade from the
		/// current score, saves the result locally and sends it. On reply it loads the next
		/// chapter's stage info if needed, then shows the clear dialog.
		/// </summary>
		public void StageSuccess()
		{
			stageClearInfo.Init();

			char_info playCharacterInfo = UserInfoManager.Instance.UserInfo.characterInfo.SearchCharInfoFromIdx(characterIDX);
			stageClearInfo.oldMedalGrade = UserInfoManager.Instance.UserInfo.stageInfo_.GetStageClearGrade(stageId);
			stageClearInfo.oldLevel = playCharacterInfo.lv;
			stageClearInfo.oldExp = playCharacterInfo.exp;

			// Same thresholds as the local estimate in step 2, but applied to the score after the
			// bonus.
			if (score >= GameStageManager.I.stageInfo.medalScores[2])
			{
				stageClearInfo.medalGrade = 3;
			}
			else if (score >= GameStageManager.I.stageInfo.medalScores[1])
			{
				stageClearInfo.medalGrade = 2;
			}
			else
			{
				stageClearInfo.medalGrade = 1;
			}

			//Adjust Event
            com.adjust.sdk.Adjust.trackEvent(new com.adjust.sdk.AdjustEvent("ADJUST_EVENT_TOKEN_STAGE_CLEAR"));
            Debug.Log("Adjust Tracked <<< ADJUST_EVENT_TOKEN_STAGE_CLEAR >>>");

            // Beyond the general clear event, gold-grade events go to Adjust only for stages 5 and
            // 10.
            if (3 == stageClearInfo.medalGrade)
			{
				if (this.stageId == 5)
				{
					com.adjust.sdk.Adjust.trackEvent(new com.adjust.sdk.AdjustEvent("ADJUST_EVENT_TOKEN_STAGE5_GOLD"));
					Debug.Log("Adjust Tracked <<< ADJUST_EVENT_TOKEN_STAGE5_GOLD >>>");
				}
				else if (this.stageId == 10)
				{
					com.adjust.sdk.Adjust.trackEvent(new com.adjust.sdk.AdjustEvent("ADJUST_EVENT_TOKEN_STAGE10_GOLD"));
					Debug.Log("Adjust Tracked <<< ADJUST_EVENT_TOKEN_STAGE10_GOLD >>>");
				}
			}

			//SAVE FOR INGAME RESULT
			EveryPang.OutGame.SaveLocalUtil.SaveValue("InGame_Result_SuccessFlag", 1);
			// The success flag is saved as 1 before the request and set back to 0 on both reply
			// and error.
			EveryPang.OutGame.SaveLocalUtil.SaveValue("InGame_Result_StageStartKey", UserInfoManager.Instance.StageStartKey);
			EveryPang.OutGame.SaveLocalUtil.SaveValue("InGame_Result_Score", (int)score);
			EveryPang.OutGame.SaveLocalUtil.SaveValue("InGame_Result_MedalGrade", (int)stageClearInfo.medalGrade);
			EveryPang.OutGame.SaveLocalUtil.SaveValue("InGame_Result_StageId", this.stageId);
			EveryPang.OutGame.SaveLocalUtil.SaveValue("InGame_Result_CharacterPieceFindFlag", characterPieceFindFlag);
			EveryPang.OutGame.SaveLocalUtil.SaveValue("InGame_Result_RemainTurn", (int)remainTurn);

			EveryPang.OutGame.NetworkManager.Instance.RequestGameSuccess(score, stageClearInfo.medalGrade, this.stageId, characterPieceFindFlag, remainTurn, (EveryPang.OutGame.cs_game_end_c _recievedServerData) => {
			EveryPang.OutGame.SaveLocalUtil.SaveValue("InGame_Result_SuccessFlag", 0);
			
			// If the next stage has no master row, indexing [0] throws. The empty catch then
			// leaves is_request_stage_info false, and the dialog is shown without the request.
			bool is_request_stage_info = false;
			int chapter_index = 0;
			try
			{
					int NextStageId = stageId + 1;

					MyData.Data.mst_stage mst_stage = MyData.Data.DataManager.Getmst_stage_stage_index(NextStageId)[0];
				chapter_index = mst_stage.chapter_index;

				// Stage info is requested only for a chapter the server has not sent yet.
				if (false == UserInfoManager.Instance.UserInfo.stageInfo_.chapterIdList_RecievedByServer.Contains(chapter_index))
				{
					is_request_stage_info = true;
				}
			}
			catch
			{
			}

			stageClearInfo.mailBoxInfoArray = _recievedServerData.mail_box_info;

			// Final step on every reply path: applies the clear to user data and shows the clear
			// dialog with the current character's info.
			System.Action end_action = () =>
			{
				UserInfoManager.Instance.OnStageSuccess(stageId, stageClearInfo.medalGrade, _recievedServerData);
				char_info character_info = UserInfoManager.Instance.SearchCharInfoFromIDX(UserInfoManager.Instance.SelectCharIDX);

				GameUIManager.I.stageClearDialog.Enable(true, stageClearInfo, character_info);
				GameSoundManager.I.StopBGM();
				GameSoundManager.I.PlaySound("FX", "game-win_outro");

			};

			if (is_request_stage_info)
			{
				EveryPang.OutGame.DelegateSet<EveryPang.OutGame.cs_stage_info_c> next_stage_info = EveryPang.OutGame.DelegateSet<EveryPang.OutGame.cs_stage_info_c>.ErrorNDataDel(UserInfoManager.Instance.SetStageInfo);

				next_stage_info.SetCompleteDel(() =>
				{
					end_action();
				});
				OutGame.WWWRequest.Requeststage_info(next_stage_info, chapter_index, null);
			}
			else
			{
				end_action();
			}
		}, 
		(string error) =>
		{
			EveryPang.OutGame.SaveLocalUtil.SaveValue("InGame_Result_SuccessFlag", 0);
			Debug.Log("StageSuccess Error : " + error);
		},
		GetQuestBlockInfoList(),
		null
		);
		}

		/// <summary>
		/// Reports a failure, except in the boss tutorial, which only shows its tutorial message. A
		/// flag of 0 sends 0 and any other flag sends 2.
		/// </summary>
		public void StageFail(int fail_flag)
		{
			stageFailInfo.Init();

            if(this.isBossTutorial)
            {
                GameUIManager.I.tutorialMessageDialog.Enable(true, StringLocalUtil.GetStrTable("tuto_start_102"));
            }
            else
            { 
			int stage_fail_flag;
			if (fail_flag == 0)
			{
				stage_fail_flag = 0;
			}
			else
			{
				stage_fail_flag = 2;
			}

			EveryPang.OutGame.NetworkManager.Instance.RequestGameFail(stageId, stage_fail_flag, (EveryPang.OutGame.cs_game_end_c _recievedServerData) =>
			{
				EveryPang.OutGame.SaveLocalUtil.SaveValue("InGame_Result_SuccessFlag", 0);
				UserInfoManager.Instance.OnStageFail(_recievedServerData);

				// Flag 2 goes straight to the out-game fail load. Any other flag fills
				// stageFailInfo from _failType and the reply, then shows the fail dialog.
				if (fail_flag == 2)
				{
					OnStageFail();
				}
				else
				{
					stageFailInfo.failType = _failType;
					stageFailInfo.stageFailCount = _recievedServerData.stage_fail;
					stageFailInfo.smartBalanceInfoArray = _recievedServerData.sb_info;
					GameUIManager.I.stageFailDialog.Enable(true, stageFailInfo);
					GameSoundManager.I.PlaySound("FX", "game-lose_outro");
				}
				GameSoundManager.I.StopBGM();
			},
			(string error) =>
			{
				EveryPang.OutGame.SaveLocalUtil.SaveValue("InGame_Result_SuccessFlag", 0);
				Debug.Log("StageFail Error : " + error);
			}, GetFailRemainMissionArray());
			}
		}

		/// <summary>
		/// Score missions send null. Every other type sends one entry with the board's block kind
		/// and remaining count, plus the boss HP for HIT_BOSS.
		/// </summary>
		private EveryPang.OutGame.fail_remain_mission[] GetFailRemainMissionArray()
		{
			if(GameStageManager.I.stageInfo.missionInfo.missioinType == MissionInfo.MissionType.NONE)
			{
				return null;
			}

			List<EveryPang.OutGame.fail_remain_mission> failRemainMission = new List<EveryPang.OutGame.fail_remain_mission>();
			EveryPang.OutGame.fail_remain_mission failRemainMissionOne = new EveryPang.OutGame.fail_remain_mission();
			failRemainMissionOne.ekind = (int)missionBoard.missionBoardInfo.blockKind;
			failRemainMissionOne.remain_cnt = missionBoard.missionBoardInfo.remainCount;
			if(GameStageManager.I.stageInfo.missionInfo.missioinType == MissionInfo.MissionType.HIT_BOSS)
			{
				failRemainMissionOne.remain_hp = GameStageManager.I.boss.hp;
			}
			failRemainMission.Add(failRemainMissionOne);

			return failRemainMission.ToArray();
		}

		 #endregion

		#region Renderer Method

		public void OnStageSuccess(int medal_grade, bool show_next_stage_info)
		{
			LoadingManager.OutGameLoad(LoadingManager.LOAD_STATE.StageSuccess, show_next_stage_info);
		}

		/// <summary>
		/// Leaves the scene through the out-game loader in its StageFail load state.
		/// </summary>
		public void OnStageFail()
		{
			LoadingManager.OutGameLoad(LoadingManager.LOAD_STATE.StageFail, false);
		}

		/// <summary>
		/// Asks the server to start the same stage with the same ready items. On reply it stores
		/// the start data and reloads the Game scene.
		/// </summary>
		public void OnStageRestart()
		{
			EveryPang.OutGame.item_info[] itemInfo = EveryPang.OutGame.UserInfoManager.Instance.UserInfo.itemInfo.GetReadySelectItemList();

			EveryPang.OutGame.DelegateSet<EveryPang.OutGame.cs_game_start_c> game_start = EveryPang.OutGame.DelegateSet<EveryPang.OutGame.cs_game_start_c>.ErrorNDataDel((EveryPang.OutGame.cs_game_start_c _data) =>
			{
				EveryPang.OutGame.UserInfoManager.Instance.SetGameStart(_data);
				UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
			});

			EveryPang.OutGame.NetworkManager.Instance.RequestGameStart(this.stageId, itemInfo, game_start, null);
		}

		/// <summary>
		/// The character always plays the animation, and animals play it only while their
		/// GameObject is active.
		/// </summary>
		public void PlayAnimation(string animation_name, bool loop_, int loop_count)
		{
			character.PlayAnimation(animation_name, loop_, loop_count);

			for (int i = 0; i < animalList.Count; i++)
			{
				if (!animalList[i].gameObject.activeSelf)
				{
					continue;
				}
				animalList[i].PlayAnimation(animation_name, loop_, loop_count);
			}
		}

		/// <summary>
		/// A loop count of 0 is passed for calls that give only a loop flag.
		/// </summary>
		public void PlayAnimation(string animation_name, bool loop_)
		{
			PlayAnimation(animation_name, loop_, 0);
		}

        public void PlayWaitAnimation()
        {
            character.PlayWaitAnimation();

            for (int i = 0; i < animalList.Count; i++)
            {
                if (!animalList[i].gameObject.activeSelf)
                {
                    continue;
                }
                animalList[i].PlayWaitAnimation();
            }
        }

        #endregion

        #region ETC
		// SecureTypeForUnity.ISecureTypeWrapper를 상속한 클래스에서 Hack이 감지됐을 때 호출될 Event.
		private void HandleSecureTypeHackEvent()
		{
			// Reports the detected tampering to the server and marks the session. The reply
			// handler shows a one-button popup, and closing it quits the application.
			OutGame.WWWRequest.Requestcheck_h(
				EveryPang.OutGame.DelegateSet<EveryPang.OutGame.cs_check_h_c>.ErrorNDataDel(SecureTypeHackDel), "SecureType hack!!", null);
            isHack = true;
        }

		private void SecureTypeHackDel(EveryPang.OutGame.cs_check_h_c cs_check_h)
		{
			OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), StringLocalUtil.GetStrTable("notice_01")).onClosed_ = () =>
			{
				Application.Quit();
			};
		}

		/// <summary>
		/// Set to false in Start and true once a secure-type check reports tampering.
		/// </summary>
		public bool isHack { get; private set; }


		#endregion

	}

}
