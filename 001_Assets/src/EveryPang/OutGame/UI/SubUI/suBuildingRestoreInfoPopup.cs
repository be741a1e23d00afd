/*
 * Shows a popup for one village building restore entry: the building art, the chapter title, the
 * reward icon, one element per linked stage, and a button row that reflects the reward state.
 * OnOpened casts the option and runs Init, which rebuilds the building object, the stage elements
 * and the buttons from the table row and the user's saved progress. The left and right buttons
 * call OnOpened again on the same instance with a neighbouring table id. When the popup is opened
 * for the restore effect, it shows only a confirm button and plays a sprite animation that
 * switches the building to its finished look at frame 5. Input blockers keyed by the popup name
 * are held during the open tween and during the build-complete effect, and each is released when
 * that step ends.
 */
using MyData.Data;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

namespace EveryPang.OutGame
{
    public class suBuildingRestoreInfoPopup : uOutGameSubUIBase
    {
        /// <summary>
        /// Drives the open and close tweens; its play-forward end callback releases the input
        /// blocker set in OnEnable.
        /// </summary>
        [SerializeField] uTweenStarter	tweenStarter_;

        /// <summary>
        /// Parent under which Init places the instantiated building at the local origin with unit
        /// scale.
        /// </summary>
        [SerializeField]	GameObject	buildingObjRoot_;

        [SerializeField]	UILabel		locationLabel_;

        #region Rewards
        [SerializeField] UIGrid		elementRootGrid_;

        [SerializeField] UISprite	rewardIcon_;

        /// <summary>
        /// Put on every UITexture of the building while it is not yet built; passing null restores
        /// the default material once it is built.
        /// </summary>
        [SerializeField] Material	grayScaleMat_;
        #endregion

        [SerializeField] GameObject		rewardCompleteBtn_;
        [SerializeField] GameObject		rewardGetBtn_;
        /// <summary>
        /// Shown together with the get button when the reward state is NotGetYet, so the button is
        /// visible but covered.
        /// </summary>
        [SerializeField] GameObject		rewardGetBtnBlocker_;
        [SerializeField] GameObject		confirmBtn_;

        /// <summary>
        /// Replaced on each OnOpened; paging builds a new option with only the table id, so
        /// openForRestoreEffect_ is false, enablePlayBtn is true and onEndDel is null afterwards.
        /// </summary>
        BuildingRestoreInfoPopupUIOpenOption	openOption_;

        /// <summary>
        /// Rebuilt by InitScrollView from the seven stage slots of the table row; only slots with a
        /// positive stage id end up here.
        /// </summary>
        List<ResourceStageInfo>	resourceStageInfoList_ = new List<ResourceStageInfo>();
        /// <summary>
        /// Maps a stage id to its element so StartRestoreEffect can find the element of the stage
        /// just cleared; it is cleared and refilled on each InitScrollView.
        /// </summary>
        Dictionary<int, uBuildingRestoreStateElement>	createdElementTable_ = new Dictionary<int, uBuildingRestoreStateElement>();

        /// <summary>
        /// The table row for the shown entry, read by the button handlers after Init, so Init must
        /// have run before any of them.
        /// </summary>
        MyData.Data.mst_village_restore		tableInfo_;

        /// <summary>
        /// The current building instance, destroyed and replaced on every Init so that paging does
        /// not stack copies.
        /// </summary>
        GameObject		buildingObj_;

        #region Building Restore Effect
        /// <summary>
        /// Sprite animation whose frame and end callbacks are wired in Co_StartBuildCompleteEffect;
        /// activating its GameObject is the trigger used here.
        /// </summary>
        [SerializeField] NGUISpriteAnimation	buildingRestoreEffect_;
        [SerializeField] GameObject				buildCompleteEffect_;
        [SerializeField] GameObject				buildEffect_;

        /// <summary>
        /// Inspector toggle: when Update sees it set, it clears it and calls StartRestoreEffect
        /// once.
        /// </summary>
        [SerializeField] bool	testRestoreEffect_ = false;

        void Awake()
        {
            // Registered here and removed in OnDestroy, so the callback stays attached for as long
            // as the component exists.
            tweenStarter_.AddPlayForwardEndCallback(OnTweenPlayForwardEnd);
        }
        void OnDestroy()
        {
            tweenStarter_.RemovePlayForwardEndCallback(OnTweenPlayForwardEnd);
        }
        #endregion

        // 마을 리워드 Effect (건물완성되는 효과)
        
        
        public override eOutGameSubUIType GetUIType()
        {
            return eOutGameSubUIType.SU_BuildingRestoreInfoPopup;
        }
        
        public override void OnOpened(OutGameUIOptionBase _optionBase = null)
        {
            base.OnOpened(_optionBase);
            
            // The option must be a BuildingRestoreInfoPopupUIOpenOption; a null option leaves
            // openOption_ null, and Init then fails on its first field access.
            openOption_ = (BuildingRestoreInfoPopupUIOpenOption)_optionBase;

            Init();
        }
        void OnEnable()
        {
            // Blocks input from enable until the open tween ends; OnTweenPlayForwardEnd releases
            // it with the same key.
            OutGameUIManager.Instance.SetInputBlocker(true, false, name + "-Wait Tween");
        }
        public override void OnClosed(OutGameUIOptionBase _optionBase = null)
        {
            base.OnClosed(_optionBase);
        }

        void OnTweenPlayForwardEnd(string _id)
        {
            OutGameUIManager.Instance.SetInputBlocker(false, false, name + "-Wait Tween");

            // Lets the tutorial continue only after the open animation has finished.
            OutGameTutorialManager.Instance.BroadCastEvent_TutorialStepStart(eTutoStepStartEvent.After_RestoreInfoPopup_OpenAnimEnd);
        }

        void Init()
        {
            // Takes the first row that matches the id; an empty result throws, so the id must
            // exist in the table.
            tableInfo_ = DataManager.Getmst_village_restore_id(openOption_.restoreTableID_)[0];

            #region 건물 Object 생성
            // create object
            if (buildingObj_ != null)
            {
                DestroyImmediate(buildingObj_);
            }
            GameObject buildingObj = ResourceManager.Instance.InstantiateBuildingObject(tableInfo_.chapter, tableInfo_.build_num);
            buildingObj.transform.parent = buildingObjRoot_.transform;
            buildingObj.transform.localPosition = Vector2.zero;
            buildingObj.transform.localScale = Vector2.one;

            // Texture animations on the building copy are switched off so that it shows as a still
            // image.
            uTextureAnimation[]	texAnims = buildingObj.GetComponentsInChildren<uTextureAnimation>();
            for (int texAnimIdx = 0;texAnimIdx < texAnims.Length;++texAnimIdx)
            {
                texAnims[texAnimIdx].enabled = false;
            }

            buildingObj_ = buildingObj;
            #endregion

            #region Title
            // 챕터 타이틀
            string titleStr = StringLocalUtil.GetStrTable("restore_02");	// 마을
            string chapterStr = StringLocalUtil.GetStrTable("restore_03");	// 챕터
            int chaptNum = tableInfo_.chapter;
            // The NGUI colour tag wraps only the village word, and [-] ends it; for chapter 3 the
            // text is the village word, the chapter word, then 3.
            locationLabel_.text = string.Format("[c8c8c8]{0}[-] {1} {2}", titleStr, chapterStr, chaptNum);
            #endregion

            #region Rewards

            // For character pieces, goods_price is used as a character id: it becomes the sprite
            // name suffix here and is passed to Getmst_character when the icon is clicked.
            if (tableInfo_.goods_type == eGoodsType.CharacterPiece)
            {
                rewardIcon_.spriteName = "icon_reward_" + tableInfo_.goods_price;
            }
            else
            {
                rewardIcon_.spriteName = "icon_reward";
            }
            #endregion

            #region 건물 영역 설정

            string notBuildStr = StringLocalUtil.GetStrTable("restore_04");	// 건설 완료


            int alreadyGotGoldMedalCount = 0, alreadyGotResourceCount = 0;
            UserInfoManager.Instance.UserInfo.villageRestoreInfo_.GetAlreadyGotGoldMedalAndResource(tableInfo_.id, out alreadyGotGoldMedalCount, out alreadyGotResourceCount);
            // The building counts as complete only when both counts reach need_stage_num; with a
            // need of 3, having 3 gold medals but 2 resources still means it is not built.
            bool isBuildCompleted = alreadyGotGoldMedalCount >= tableInfo_.need_stage_num && alreadyGotResourceCount >= tableInfo_.need_stage_num;

            // In normal mode, the building's look and its idle effect follow the saved progress
            // directly.
            if (openOption_.openForRestoreEffect_ == false)
            {
                if (isBuildCompleted == false)
                {
                    SetBuildingMaterial_NotBuildYet();
                    buildEffect_.SetActive(false);
                }
                else
                {
                    SetBuildingMaterial_BuildComplete();
                    buildEffect_.SetActive(true);
                }
            }
            else
            {
                // In effect mode the idle effect stays off here; the restore animation's frame
                // callback turns it on together with the finished look.
                if (isBuildCompleted == false)
                {
                    SetBuildingMaterial_NotBuildYet();
                }
                else
                {
                    SetBuildingMaterial_BuildComplete();
                }

                buildEffect_.SetActive(false);
            }

            // Effect mode shows only the confirm button; otherwise the buttons follow the reward
            // flag.
            InitButton(openOption_.openForRestoreEffect_);
            #endregion

            InitScrollView(openOption_.openForRestoreEffect_);



            #region Effect 관련.
            // 마지막 복구상태에서 복구 이펙트부터 준비하지 않도록 처리.
            buildingRestoreEffect_.gameObject.SetActive(false);
            // Effect mode starts the build-complete animation at once, whether or not
            // isBuildCompleted is true.
            if (openOption_.openForRestoreEffect_)
            {
                StartBuildCompleteEffect();
            }

            #endregion
            // Co_StartBuildCompleteEffect only wires its callbacks and returns, so this runs after
            // that wiring; the finished-building effect then stays hidden until the animation's
            // end callback shows it.
            SetBuildCompleteEffect(false);
        }

        void SetBuildCompleteEffect(bool _set)	{	buildCompleteEffect_.gameObject.SetActive(_set);	}
        
        public void Update()
        {
            if (testRestoreEffect_)
            {
                testRestoreEffect_ = false;
                StartRestoreEffect();
            }
        }

        /// <summary>
        /// Plays the per-stage restore effect on the element of the stage just cleared, telling it
        /// whether this was the first clear and whether the grade rose to 3 or more;
        /// OnRestoreEffectEnd runs when the effect finishes.
        /// </summary>
        void StartRestoreEffect()
        {
            bool isFirstClearStage = false;
            bool isGotStar = false;

            // A first clear means the record before the update was NULL_StageInfo and the current
            // one is not.
            if(UserInfoManager.Instance.UserInfo.stageInfo_.curClearedStageInfo_BeforeUpdate_ == UserStageInfo.NULL_StageInfo && UserInfoManager.Instance.UserInfo.stageInfo_.curClearedStageInfo_ != UserStageInfo.NULL_StageInfo)
            {
                isFirstClearStage = true;
            }
            else
            {
                isFirstClearStage = false;
            }

            // A star counts as gained only when the grade crosses from below 3 to 3 or more; 2
            // then 3 gives true, while 3 then 3 gives false.
            if(UserInfoManager.Instance.UserInfo.stageInfo_.curClearedStageInfo_BeforeUpdate_.grade < 3 && UserInfoManager.Instance.UserInfo.stageInfo_.curClearedStageInfo_.grade >= 3)
            {
                isGotStar = true;
            }
            else
            {
                isGotStar = false;
            }

            // The cleared stage must be one of this building's element keys, or the indexer throws
            // KeyNotFoundException.
            var ele = createdElementTable_[UserInfoManager.Instance.UserInfo.stageInfo_.curClearedStageInfo_.stage_idx];

            ele.StartRestoreEffect(isGotStar, isFirstClearStage, OnRestoreEffectEnd);
        }

        void OnRestoreEffectEnd()
        {
            // The build-complete sequence runs only if the entry is now eligible for its reward;
            // the buttons leave confirm mode first.
            bool isBuildComplete = UserInfoManager.Instance.UserInfo.villageRestoreInfo_.IsEnableGetReward(tableInfo_.id);
            if (isBuildComplete)
            {
                InitButton(false);
                StartBuildCompleteEffect();
            }
        }

        void OnBuildCompleteEffectEnd()
        {
            // Releases the blocker taken in StartBuildCompleteEffect using the same key, then
            // redraws the buttons from the current reward flag.
            OutGameUIManager.Instance.SetInputBlocker(false, false, name + nameof(StartBuildCompleteEffect));
            InitButton(false);

            // The first table row is treated as the first village entry; its tutorial opens only
            // while that entry's reward flag is GetReward.
            int villageResotre1_Id = DataManager.Getmst_village_restores()[0].id;

            if (tableInfo_.id == villageResotre1_Id && UserInfoManager.Instance.UserInfo.villageRestoreInfo_.GetTotalVillageRestoreInfo(villageResotre1_Id).reward_flag == (int)eVillageRewardState.GetReward)
            {
                OutGameTutorialManager.Instance.BroadCastEvent_TutorialOpen(eTutoOpenID.First_Restore_Reward);
                OutGameTutorialManager.Instance.BroadCastEvent_TutorialStepStart(eTutoStepStartEvent.After_Popup_BuildEffect);
            }
        }

        void StartBuildCompleteEffect()
        {
            
            // Input stays blocked from here until the animation's end callback reaches
            // OnBuildCompleteEffectEnd.
            OutGameUIManager.Instance.SetInputBlocker(true, false, name + nameof(StartBuildCompleteEffect));
            StartCoroutine(Co_StartBuildCompleteEffect());
        }

        IEnumerator Co_StartBuildCompleteEffect()
        {
            SoundManager.Instance.PlayFx("build-complete", false);

            // The callbacks are assigned, not added, so running the effect again does not stack
            // handlers.
            buildingRestoreEffect_.onChangeFrame = (__frameIndex =>
            {
                // At frame 5 the grayscale material is dropped and the idle build effect is shown.
                if (__frameIndex == 5)	// 텍스쳐 변환.
                {
                    SetBuildingMaterial_BuildComplete();
                    buildEffect_.SetActive(true);
                }
            });

            // Effect End
            buildingRestoreEffect_.onEnd = (() =>
            {
                // The finished-building effect is shown first; then the blocker is released and
                // the tutorial hooks run.
                SetBuildCompleteEffect(true);
                OnBuildCompleteEffectEnd();
            });
            // The coroutine ends at once; all later work is driven by the two callbacks.
            buildingRestoreEffect_.gameObject.SetActive(true);
            yield break;
        }

        /// <summary>
        /// The not-yet-built look is the grayscale material plus a fixed tint on every UITexture of
        /// the building.
        /// </summary>
        void SetBuildingMaterial_NotBuildYet()	{	SetBuildingMaterial(grayScaleMat_, new Color(211 / 255f, 173 / 255f, 128 / 255f));	}
        void SetBuildingMaterial_BuildComplete() {	SetBuildingMaterial(null, Color.white); }
        /// <summary>
        /// Applies to every UITexture under the current building, so buildingObj_ must already be
        /// set by Init.
        /// </summary>
        void SetBuildingMaterial(Material _mat, Color _color)
        {
            UITexture[]	objTexs = buildingObj_.GetComponentsInChildren<UITexture>();
            for (int texIdx = 0;texIdx < objTexs.Length;++texIdx)
            {
                objTexs[texIdx].material = _mat;
                objTexs[texIdx].color = _color;
            }
        }

        /// <summary>
        /// Records one stage slot; a stage id of 0 or less marks an empty slot, which is skipped.
        /// </summary>
        void CheckAndInsertToElementInfoList(int _stageId, string _resourceImgName, bool _initForRestoreEffect)
        {
            // 0이면 Stage가 없는 것.
            if (_stageId > 0)
            {
                bool isGotResource = false;
                bool isGotGoldMedal = false;

                int lastOpenedStageId = UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_;
                // The resource counts as got when the stage comes before the last opened one; with
                // the last opened stage at 12, stage 10 is got and stage 12 is not.
                isGotResource = (_stageId < lastOpenedStageId) ? true : false;
                // A gold medal means a clear grade of 3 or more.
                isGotGoldMedal = UserInfoManager.Instance.UserInfo.stageInfo_.GetStageClearGrade(_stageId) >= 3 ? true : false;

                resourceStageInfoList_.Add(new ResourceStageInfo
                {
                    stageId_				= _stageId,
                    resourceImgName_		= _resourceImgName,
                    isGotResource_			= isGotResource,
                    isGotGoldMedal_			= isGotGoldMedal
                });
            }
        }

        void InitScrollView(bool _initForRestoreEffect)
        {
            int lastOpenedStageId = UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_;
            int stageIdx = 0;
            string resourceImgName = string.Empty;
            // Cleared first so that reopening or paging does not append to the previous entry's
            // stages.
            resourceStageInfoList_.Clear();

            // The seven slots are read in order, so the elements appear in slot order with the
            // empty slots left out.
            stageIdx = tableInfo_.stage1;
            resourceImgName = tableInfo_.stage1_img;
            CheckAndInsertToElementInfoList(stageIdx, resourceImgName, _initForRestoreEffect);
            stageIdx = tableInfo_.stage2;
            resourceImgName = tableInfo_.stage2_img;
            CheckAndInsertToElementInfoList(stageIdx, resourceImgName, _initForRestoreEffect);
            stageIdx = tableInfo_.stage3;
            resourceImgName = tableInfo_.stage3_img;
            CheckAndInsertToElementInfoList(stageIdx, resourceImgName, _initForRestoreEffect);
            stageIdx = tableInfo_.stage4;
            resourceImgName = tableInfo_.stage4_img;
            CheckAndInsertToElementInfoList(stageIdx, resourceImgName, _initForRestoreEffect);
            stageIdx = tableInfo_.stage5;
            resourceImgName = tableInfo_.stage5_img;
            CheckAndInsertToElementInfoList(stageIdx, resourceImgName, _initForRestoreEffect);
            stageIdx = tableInfo_.stage6;
            resourceImgName = tableInfo_.stage6_img;
            CheckAndInsertToElementInfoList(stageIdx, resourceImgName, _initForRestoreEffect);
            stageIdx = tableInfo_.stage7;
            resourceImgName = tableInfo_.stage7_img;
            CheckAndInsertToElementInfoList(stageIdx, resourceImgName, _initForRestoreEffect);
            
            // Elements from the previous Init are destroyed before new ones are created, so only
            // the current entry's elements remain under the grid.
            List<uBuildingRestoreStateElement>	createdElementList = createdElementTable_.Values.ToList();
            for (int destroyEleIdx = 0;destroyEleIdx < createdElementList.Count;++destroyEleIdx)
            {
                DestroyImmediate(createdElementList[destroyEleIdx].gameObject);
            }
            createdElementTable_.Clear();

            for (int insertEleIdx = 0;insertEleIdx < resourceStageInfoList_.Count;++insertEleIdx)
            {
                uBuildingRestoreStateElement resourceElement = null;
                resourceElement = ResourceManager.Instance.InstantiateBuildingRestoreStateElement();

                // Keyed by stage id; if two slots share an id, Dictionary.Add throws
                // ArgumentException.
                createdElementTable_.Add(resourceStageInfoList_[insertEleIdx].stageId_, resourceElement);
                resourceElement.gameObject.SetActive(true);
                resourceElement.transform.parent = elementRootGrid_.transform;
                resourceElement.transform.localPosition = Vector2.zero;
                resourceElement.transform.localScale = Vector2.one;

                // enablePlayBtn from the open option is passed to every element.
                resourceElement.Init(resourceStageInfoList_[insertEleIdx].resourceImgName_, resourceStageInfoList_[insertEleIdx].stageId_, resourceStageInfoList_[insertEleIdx].isGotResource_,
                    resourceStageInfoList_[insertEleIdx].isGotGoldMedal_, openOption_.enablePlayBtn);
            }

            // Switching the grid off and on runs its enable path again with the new children in
            // place.
            elementRootGrid_.enabled = false;
            elementRootGrid_.enabled = true;
        }



        void InitButton(bool _isInitForEffect)
        {
            // reward_flag is cast to eVillageRewardState; a value outside the three handled cases
            // leaves all four buttons hidden.
            int rewardState = UserInfoManager.Instance.UserInfo.villageRestoreInfo_.GetTotalVillageRestoreInfo(tableInfo_.id).reward_flag;

            // All four are hidden first, so after each call only the buttons of the current case
            // are visible.
            confirmBtn_.gameObject.SetActive(false);
            rewardGetBtn_.gameObject.SetActive(false);
            rewardGetBtnBlocker_.gameObject.SetActive(false);
            rewardCompleteBtn_.gameObject.SetActive(false);

            // 효과가 같이 나오는 경우는, Confirm, BuildingCompleteEffect로 나온다.
            if (_isInitForEffect)
            {
                confirmBtn_.gameObject.SetActive(true);
            }
            else
            {
                switch ((eVillageRewardState)rewardState)
                {
                    case eVillageRewardState.NotGetYet:
                        rewardGetBtn_.gameObject.SetActive(true);
                        rewardGetBtnBlocker_.gameObject.SetActive(true);
                        break;
                    case eVillageRewardState.GetReward:
                        rewardGetBtn_.gameObject.SetActive(true);
                        break;
                    case eVillageRewardState.UseComplete:
                        rewardCompleteBtn_.gameObject.SetActive(true);
                        break;
                }
            }
        }

        #region Button Event
        public override void OnClickClose()
        {
            base.OnClickClose();

            // onEndDel runs at once, before the close tween starts; the sub UI is closed only when
            // the tween ends.
            if (openOption_.onEndDel != null)
            {
                openOption_.onEndDel();
            }

            tweenStarter_.PlayForward("close", delegate ()
            {
                OutGameUIManager.Instance.CloseSubUI(this);
            });
        }

        /// <summary>
        /// Steps to the previous table id and wraps from the first to the last; with ids 1 to 20,
        /// id 1 goes to 20.
        /// </summary>
        public void OnClickLeftButton()
        {
            var allTableInfoList = DataManager.Getmst_village_restores();
            int minTableId = allTableInfoList[0].id;
            int maxTableId = allTableInfoList[allTableInfoList.Length - 1].id;
            int destId = openOption_.restoreTableID_ - 1;
            if (destId < minTableId)
            {
                destId = maxTableId;
            }

            // Looked up by a computed id, so every id between the first and the last must exist,
            // or the [0] access throws.
            var destTableInfo = DataManager.Getmst_village_restore_id(destId)[0];

            // The target chapter's stage data is ensured before reopening, because Init reads the
            // user's per-stage progress.
            CheckAndRequestNoRecievedChapterInfo(destTableInfo.chapter, () =>
            {
                // Reopens on the same instance with only the table id, which rebuilds everything
                // through Init.
                OnOpened(new BuildingRestoreInfoPopupUIOpenOption { restoreTableID_ = destId });
            });
        }

        /// <summary>
        /// Mirrors the left button and wraps from the last id to the first; with ids 1 to 20, id 20
        /// goes to 1.
        /// </summary>
        public void OnClickRightButton()
        {
            var allTableInfoList = DataManager.Getmst_village_restores();
            int minTableId = allTableInfoList[0].id;
            int maxTableId = allTableInfoList[allTableInfoList.Length - 1].id;
            int destId = openOption_.restoreTableID_ + 1;
            if (destId > maxTableId)
            {
                destId = minTableId;
            }

            var destTableInfo = DataManager.Getmst_village_restore_id(destId)[0];

            CheckAndRequestNoRecievedChapterInfo(destTableInfo.chapter, () =>
            {
                OnOpened(new BuildingRestoreInfoPopupUIOpenOption { restoreTableID_ = destId });
            });
        }
        void CheckAndRequestNoRecievedChapterInfo(int curChapterId, System.Action _onEnd)
        {
            /// 1. 서버에서 받지 못한 챕터인 경우 서버에서 받아옴. (10 챕터 클리어 -> 랭킹리스트 리프래쉬 이후 10 챕터 클리어에서 11 챕터 입장시 문제 발생)
            /// 2. 서버에서 받지 못했고, 이전에도 클라가 임으로 11챕터를 등록하지 않은 경우 등록. (이전에 도감을 통해서 보지 않은 경우에 해당)
            /// 3. 레디스에서 왔고, 서버에서만 받지 못한 경우는 데이터를 클라에서 만들지 않음. (10 챕터 클리어 -> 다른 계정에 의해서 레디스 리스트 변경 -> 기존 값이 랭킹에 노출 -> 10 챕터 클리어시 문제 발생)
            /// 4. 1, 2가 false이면 액션 필요없음.
            int lastOpenedStageId = UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_;
            // curMaxChapterId is the chapter of the last opened stage; with 10, a chapter 9 not
            // yet received is fetched, while an unseen chapter 11 gets placeholder data built
            // locally.
            int curMaxChapterId = DataManager.Getmst_stage_stage_index(lastOpenedStageId)[0].chapter_index;
            if (UserInfoManager.Instance.UserInfo.stageInfo_.chapterIdList_RecievedByServer.Contains(curChapterId) == false && curChapterId <= curMaxChapterId)
            {
                // 1. 서버에서 받아옴.
                var stageDataDel = DelegateSet<cs_stage_info_c>.ErrorNDataDel(UserInfoManager.Instance.SetStageInfo);
                // _onEnd runs from the request's complete callback, so the popup reopens only once
                // the request finishes.
                stageDataDel.SetCompleteDel(() => { _onEnd(); });
                WWWRequest.Requeststage_info(stageDataDel, curChapterId, null);
            }
            else if (UserInfoManager.Instance.UserInfo.stageInfo_.chapterIdList_RecievedByServer.Contains(curChapterId) == false &&
                     UserInfoManager.Instance.UserInfo.stageInfo_.chapterIdList_MadeByClient.Contains(curChapterId) == false &&
                     curChapterId > curMaxChapterId)
            {
                // 2. 클라에서 임의로 등록.
                var stageTableList = DataManager.Getmst_stage_chapter_index(curChapterId);
                List<stage_info> stageInfoList = new List<stage_info>();
                for (int stageIdx = 0;stageIdx < stageTableList.Length;++stageIdx)
                {
                    MyData.Data.mst_stage stageInfo = stageTableList[stageIdx];
                    // Placeholder stages start uncleared, with grade 0 and score 0, one for each
                    // stage of the chapter.
                    stageInfoList.Add(new stage_info { stage_idx = stageInfo.stage_index, grade = 0, score = 0 });
                }
                var villageRestoreTableList = DataManager.Getmst_village_restore_chapter(curChapterId);
                List<village_restore_info> villageRestoreInfoList = new List<village_restore_info>();
                for (int vilInfoIdx = 0;vilInfoIdx < villageRestoreTableList.Length;++vilInfoIdx)
                {
                    MyData.Data.mst_village_restore vilTableInfo = villageRestoreTableList[vilInfoIdx];
                    // One placeholder for each building of the chapter, with its reward not yet
                    // taken.
                    villageRestoreInfoList.Add(new village_restore_info { chapter = curChapterId, build_num = vilTableInfo.build_num, reward_flag = (int)eVillageRewardState.NotGetYet });
                }

                UserInfoManager.Instance.SetStageInfo_MadeByClient(stageInfoList.ToArray(), villageRestoreInfoList.ToArray());

                // Unlike the server branch, the continuation runs synchronously here.
                _onEnd();
            }
            else
            {
                // Reached when the chapter came from the server, or is past the reached chapter
                // and was already built locally; the continuation runs at once.
                _onEnd();
            }
        }


        public void OnClickConfirmButton()
        {
            // Closes without the close tween and without calling onEndDel.
            OutGameTutorialManager.Instance.BroadCastEvent_TutorialComplete(eTutoCompleteID.Click_RestorePopup_Confirm);

            OutGameUIManager.Instance.CloseSubUI(this);
        }

        public void OnClickRewardGetButton()
        {
            // The server reply goes to UpdateVillageRewardInfo; the complete callback then updates
            // the map building, buttons, tutorial, reward display and achievement.
            var delSet = DelegateSet<cs_village_reward_req_c>.ErrorNDataDel(UserInfoManager.Instance.UpdateVillageRewardInfo);
            delSet.AddCompleteDataDel(__data =>
            {
                OnGetRewardComplete(tableInfo_);
                // The buttons are redrawn from the updated reward flag.
                InitButton(false);
                OutGameTutorialManager.Instance.BroadCastEvent_TutorialComplete(eTutoCompleteID.Get_RestoreReward);
                // onEndDel runs only after all reward popups are closed.
                CheckAndShowVillageRestoreRewardPopup(__data, () =>
                {
                    if (openOption_.onEndDel != null)
                    {
                        openOption_.onEndDel();
                    }
                });

                Singleton<AchievementManager>.Instance.BuildingAchievement(tableInfo_);
            });
            // The reward is identified to the server by chapter and building number, not by table
            // id.
            WWWRequest.Requestvillage_reward_req(delSet, tableInfo_.chapter, tableInfo_.build_num, null);
        }

        /// <summary>
        /// Only the first building in the map scroll list whose TableId_ matches is notified.
        /// </summary>
        void OnGetRewardComplete(MyData.Data.mst_village_restore _tableInfo)
        {
            var restorableBuildingList = Map.Instance.GetRestorableBuildingObjectListInScroll();
            for (int buildingIdx = 0;  buildingIdx < restorableBuildingList.Count;  ++buildingIdx)
            {
                if(restorableBuildingList[buildingIdx].TableId_ == _tableInfo.id)
                {
                    restorableBuildingList[buildingIdx].OnGetRewardComplete();
                    break;
                }
            }
        }

        public void OnClickRewardIcon()
        {
            CheckAndShowCharacterPiecePopup();
        }
        #endregion

        void CheckAndShowVillageRestoreRewardPopup(cs_village_reward_req_c __data, System.Action _onCloseAll)
        {
            // When this reports that the puzzle UI opened, the chest effect is skipped;
            // _onCloseAll has been handed to that UI instead.
            if (OutGameUIManager.Instance.CheckAndOpenCharacterPuzzleGetUI(eGoodsType.CharacterPiece, fxPuzzleGet.PuzzleFXType.Skip, _onCloseAll))
            {
                return;
            }

            OutGameUIManager.Instance.OpenSubUI( eOutGameSubUIType.SU_ChestOpenEffect, new ChestOpenEffectUIOpenOption
            {
                onWhiteFadeInEnd_	= () =>
                {
                    // At the end of the white fade-in, the reward popups are shown, the previous
                    // UI list is cleared and this popup closes.
                    OutGameUIManager.Instance.CheckAllTypesRewardAndShowGetPopup(__data.get_goods_info, null, null, _onCloseAll, true, false);
                    OutGameUIManager.Instance.ClearPrevUIList();

                    OutGameUIManager.Instance.CloseSubUI(this);
                },
            });
        }

        /// <summary>
        /// Opens character info for a character-piece reward; otherwise it opens the generic
        /// building reward description popup.
        /// </summary>
        void CheckAndShowCharacterPiecePopup()	// UITexture에 ClickHandler 수동 설정.
        {
            // 캐릭터 조각인 경우
            if (tableInfo_.goods_type == eGoodsType.CharacterPiece)
            {
                int charId = tableInfo_.goods_price;

                var charTable = DataManager.Getmst_character(charId);
                OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_CharInfo, new popCharInfo.popCharInfoData(charTable, null, null, popCharInfo.ConfirmBtnType.Puzzle, null));
            }
            // 캐릭터 Icon이 아니면.
            else
            {
                OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_BuildingRewardDesc, null);
            }
        }




        /// <summary>
        /// Per-stage snapshot built by CheckAndInsertToElementInfoList and read once by
        /// InitScrollView to initialise each element.
        /// </summary>
        public class ResourceStageInfo
        {
            public string resourceImgName_ = string.Empty;
            public int stageId_;
            public bool isGotResource_;
            public bool isGotGoldMedal_;
        }
    }

    /// <summary>
    /// restoreTableID_ selects the table row; openForRestoreEffect_ switches to confirm-only
    /// buttons with the build-complete animation.
    /// </summary>
    public class BuildingRestoreInfoPopupUIOpenOption : OutGameUIOptionBase
    {
        public int restoreTableID_;
        public bool openForRestoreEffect_;
        /// <summary>
        /// Passed to the Init of every stage element.
        /// </summary>
        public bool enablePlayBtn = true;

        /// <summary>
        /// Invoked on close and after the reward popups close.
        /// </summary>
        public System.Action onEndDel;
    }
}
