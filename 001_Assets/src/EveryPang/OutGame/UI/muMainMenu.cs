/*
 * Runs the out-game main menu screen. When the screen opens, it sets up the map scroll, the
 * player's map character and the HUD. It then starts a chain of coroutines and callbacks. The
 * chain plays stage medal and stage-open effects, village building restore effects and
 * chapter-open effects. It shows queued notice, attendance, login-reward and monthly popups, and
 * it submits a stage-success result that was saved locally. Finally it moves the character to the
 * newly opened stage and can open the stage-ready UI. A one-second repeating check keeps the mail,
 * coupon and capsule badges current, and static flags record how far the one-time map-init effects
 * got, so a later open does not replay them.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using co.selletec.traditional.lib;
using MyData.Data;
using EveryPang.ObnenixPlatform;
using EveryPangPacket.Packet.Define;

namespace EveryPang.OutGame
{
    /// <summary>
    /// Main UI registered as MU_MainMenu. Most work starts in OnOpened and continues through
    /// coroutines and UI close callbacks, not through direct calls. Other classes reach it through
    /// the static Instance property.
    /// </summary>
    public class muMainMenu : uOutGameMainUIBase
    {
        /// <summary>
        /// Backing field for Instance. Awake assigns it and OnDestroy sets it back to null, so it
        /// only points at a live menu while one exists.
        /// </summary>
        private static muMainMenu instance_;

        /// <summary>
        /// Used only for the infinite scroll setup and for refreshing friend characters. Every
        /// other map query in this class goes through the static Map.Instance.
        /// </summary>
        [SerializeField]
        private Map mapController_ = null;

        /// <summary>
        /// Quest icon strip that InitQuestIconList shows or hides depending on whether the user has
        /// any quests.
        /// </summary>
        [SerializeField]
        private MapQuestList mapQuestList_ = null;

        /// <summary>
        /// The player's own character on the map. It is placed by InitCharacterPos, walked by
        /// StartMoveCharacterAndLockMove and swapped by the once-a-second refresh.
        /// </summary>
        [SerializeField]
        private uMapCharacter mapCharacter_ = null;

        /// <summary>
        /// IgnoreHudTween can snap this top HUD to its tween end position instead of letting it
        /// animate in.
        /// </summary>
        [SerializeField]
        TweenPosition topHudTweener_ = null;

        /// <summary>
        /// Bottom HUD counterpart of topHudTweener_, handled in the same way by IgnoreHudTween.
        /// </summary>
        [SerializeField]
        TweenPosition bottomHudTweener_ = null;

        /// <summary>
        /// Shown by InitPlatformLoginButton only when PlatformManager reports a Google login.
        /// </summary>
        [SerializeField]
        private GameObject googlePlayBtn_ = null;

        /// <summary>
        /// InitPlatformLoginButton hides this button on every open.
        /// </summary>
        [SerializeField]
        private GameObject gameCenterBtn_ = null;

		[SerializeField]
		private GameObject attendanceEventBtn_ = null;

        [SerializeField]
        private GameObject showVideoAdsBtn_ = null;

        /// <summary>
        /// Hidden in Awake and again by UpdateAdsButton on each open.
        /// </summary>
        [SerializeField]
        private GameObject waitingAdsBtn_ = null;

        [SerializeField]
        private GameObject specialPriceNoticeBtn_ = null;

        [SerializeField]
        private GameObject waitingAdsTimeBg_ = null;
        /// <summary>
        /// Badge objects and labels are refreshed once a second by CheckAndUpdate. Awake hides
        /// every badge except the coupon icon, which is set on the first tick.
        /// </summary>
        public GameObject inviteCharacterCouponCountIcon;
        public GameObject luckyCapsuleFreeIcon;
        public GameObject luckyCapsuleFreeTicketCountIcon;
        public GameObject characterNewIcon;
        public GameObject characterCompleteIcon;
        public GameObject messageCountIcon;
        public UILabel inviteCharacterCouponCountLabel;
        public UILabel luckyCapsuleFreeTicketCountLabel;
        public UILabel messageCountLabel;
        public UILabel adsRemainTimeLabel;

        /// <summary>
        /// Delay in seconds passed to uMapCharacter.StartMove before the walk to the newly opened
        /// stage starts.
        /// </summary>
        [SerializeField]
        private float mapCharacterMoveDelay_ = 0.1f;

        /// <summary>
        /// The map character's enableStateChange event shows this button when that state is false.
        /// UpdateMeButton also sets it on open.
        /// </summary>
        public muMainMenuMeButton meButton;

        /// <summary>
        /// Copy of the saved "InGame_Result_SuccessFlag" value, loaded in OnOpened. A value of 1
        /// makes CheckPopupAndDisplay submit the saved stage result. Every branch that handles it
        /// resets both this field and the saved value to 0.
        /// </summary>
        private int _inGameResultSuccessFlag = 0;
        /// <summary>
        /// Becomes true once the attendance request has been issued. OnOpened does not reset it, so
        /// the popup chain requests attendance at most once per lifetime of this component.
        /// </summary>
        private bool _checkAttendanceEvent = false;

        [SerializeField]
        private uStageMedalChangeEffect stageMedalChangeEffect_;

        [SerializeField]
        private uStageOpenEffect stageOpenEffect_;

        [SerializeField]
        private uCurrentStageEffect currentStageEffect_;

        private System.Action onFirstChapterRewardPopupClosed_;
        /// <summary>
        /// Cleared at the start of InitMapScroll and set again at its end. Because that method does
        /// not yield, only code running inside the call can see false.
        /// </summary>
        private bool mapScrollInitEnd_ = true;

        /// <summary>
        /// Static, so it survives the menu being closed and reopened. Once true, InitStageEffect,
        /// Co_CheckAndDoStageEffect and Co_CheckChapterOpenAndCharacterMove all exit at once.
        /// MapInitComplete sets it.
        /// </summary>
        private static bool isAllMapInitEffectEnd_ = false;
        /// <summary>
        /// Static sub-flags of the map-init sequence. isMapStageEffectEnd_ stops the medal and
        /// stage-open effects from replaying. isMapCharacterEnd_ stops a second walk to the last
        /// opened stage.
        /// </summary>
        private static MapInitEffectDefailState mapInitEffectDetailState_ = new MapInitEffectDefailState();

        /// <summary>
        /// Stages whose friend pictures were fanned out by OnClickPlayerPicture.
        /// DoContractStageFriend collapses every one of them and empties the list.
        /// </summary>
        private List<MapStageInfo> stageFriendExpandedStageInfoList_ = new List<MapStageInfo>();

        /// <summary>
        /// Lazy lookup. If no muMainMenu exists in the scene, instance_ stays null and each access
        /// searches the scene again.
        /// </summary>
        public static muMainMenu Instance
        {
            get
            {
                if (instance_ == null)
                {
                    instance_ = FindObjectOfType<muMainMenu>();
                }
                return instance_;
            }
        }

        /// <summary>
        /// The setter writes all three flags together, so setting false from outside re-arms both
        /// the stage effects and the character walk for the next open. MapInitComplete writes the
        /// field directly and leaves the sub-flags as they are.
        /// </summary>
        public static bool IsAllMapInitEffectEnd_
        {
            get
            {
                return isAllMapInitEffectEnd_;
            }

            set
            {
                isAllMapInitEffectEnd_ = value;
                mapInitEffectDetailState_.isMapCharacterEnd_ = value;
                mapInitEffectDetailState_.isMapStageEffectEnd_ = value;
            }
        }

        public uMapCharacter MapCharacter_
        {
            get
            {
                return mapCharacter_;
            }
        }

        /// <summary>
        /// Lets OutGameUIManager and Co_StartCheckAndDoMapBuildingRestoreEffect recognise this
        /// screen as the current main UI.
        /// </summary>
        public override eOutGameMainUIType GetUIType()
        {
            return eOutGameMainUIType.MU_MainMenu;
        }

        public void RefreshFriendMapCharacter()
        {
            mapController_.RefreshFriendMapCharacter();
        }

        /// <summary>
        /// Registers the singleton before any Instance lookup can run a scene search, and hides the
        /// badges until the first CheckAndUpdate tick decides what to show.
        /// </summary>
        private void Awake()
        {
            instance_ = this;

            luckyCapsuleFreeIcon.gameObject.SetActive(false);
            luckyCapsuleFreeTicketCountIcon.gameObject.SetActive(false);
            characterNewIcon.gameObject.SetActive(false);
            characterCompleteIcon.gameObject.SetActive(false);
            messageCountIcon.gameObject.SetActive(false);
            waitingAdsBtn_.SetActive(false);
        }

        /// <summary>
        /// Sets the static reference to null without checking which instance it holds, so Instance
        /// falls back to a scene search afterwards.
        /// </summary>
        public void OnDestroy()
        {
            instance_ = null;
        }

        /// <summary>
        /// Cancels first so that enabling the component several times cannot stack timers. The
        /// first check runs immediately with zero delay, then every 1.0 second.
        /// </summary>
        void OnEnable()
        {
            CancelInvoke("CheckAndUpdate");
            InvokeRepeating("CheckAndUpdate", 0.0f, 1.0f);
        }

        /// <summary>
        /// Runs each frame only to collapse expanded stage-friend pictures on a click that misses
        /// them.
        /// </summary>
        private void Update()
        {
            CheckContractStageFriend();
        }

        /// <summary>
        /// The order here matters. Leftover effects are hidden first. The HUD tween is disabled
        /// before the HUD objects are activated. The saved result flag is loaded before the
        /// coroutines that end in CheckPopupAndDisplay are started.
        /// </summary>
        public override void OnOpened(OutGameUIOptionBase _optionBase = null)
        {
            Debug.Log("Open Main Menu");
            base.OnOpened(_optionBase);

            // These effect objects start hidden. InitCharacterPos and the stage-effect coroutines
            // start them again when there is something to show.
            stageMedalChangeEffect_.gameObject.SetActive(false);
            stageOpenEffect_.gameObject.SetActive(false);
            currentStageEffect_.gameObject.SetActive(false);

            MainMenuOpenOption optionData = _optionBase as MainMenuOpenOption;
            if(optionData != null)
            {
                // Callers can request an instant HUD. The tween starter must be disabled before
                // the HUD is activated two steps below.
                if(optionData.ignoreHudTween_)
                {
                    IgnoreHudTween();
                }
            }

            topHudTweener_.gameObject.SetActive(true);
            bottomHudTweener_.gameObject.SetActive(true);

            SoundManager.Instance.PlayBgm("bgm-Intro");
            SoundManager.Instance.PlayFx("map-ambient", true);

            // Defaults to 0 when nothing was saved, which means no pending stage result.
            SaveLocalUtil.GetValue("InGame_Result_SuccessFlag", out _inGameResultSuccessFlag, 0);
            Debug.Log("Game Result Local Save Load : " + _inGameResultSuccessFlag);

            // The scroll view must be initialised here, because the three coroutines below poll
            // Map until the stage and decor objects that this initialisation creates exist.
            InitPlayerMapCharacter();
            InitMapScroll();
            InitPlatformLoginButton();

            // All three run in parallel. InitMapEffect blocks input and is the entry point into
            // ProgressMapEffect and the popup chain.
            StartCoroutine(InitStageEffect());
            StartCoroutine(InitCharacterPos());
            StartCoroutine(InitMapEffect());

            if (optionData != null)
            {
                // A reservedSubUI_ of 0 means no sub UI was queued for this open.
                if(optionData.reservedSubUI_ != 0)
                {
                    OutGameUIManager.Instance.OpenSubUI(optionData.reservedSubUI_, optionData.openOption_);
                }
            }

            // If a tutorial resumes on open, the HUD is snapped into place as well. The objects
            // are already active at this point, so IgnoreHudTween places them directly.
            if(OutGameTutorialManager.Instance.CheckAndStartPreProgressingTutorial())
            {
                IgnoreHudTween();
            }

            // Badge states that do not depend on the repeating timer are set once per open.
            UpdateNewCharInfo();
            UpdateCharProductionSkillCompleteIcon();

            UpdateAdsButton();

            UpdateMeButton();
        }

        /// <summary>
        /// Prepares the map so that the later effects have something to animate. The cleared stage
        /// shows its grade from before the update, and the last opened stage shows its image before
        /// the stage-open effect has played. For example, with a previous grade of 1 and a new
        /// grade of 3, the stage shows grade 1 until the medal effect in Co_CheckAndDoStageEffect
        /// switches it to 3. Each half retries every frame until Map has created its object. A
        /// stage id of 0 or finished stage effects count as done at once.
        /// </summary>
        IEnumerator InitStageEffect()
        {
            if (!isAllMapInitEffectEnd_)
            {
                bool initCleardStageImageForEffect = false;
                bool initLastOpendStageImageForEffect = false;

                while (true)
                {
                    if (!initCleardStageImageForEffect)
                    {
                        int curClearedStage = UserInfoManager.Instance.UserInfo.stageInfo_.curClearedStageInfo_.stage_idx;
                        if (!mapInitEffectDetailState_.isMapStageEffectEnd_ && curClearedStage != 0)
                        {
                            MapStageInfo curClearedStageObject = Map.Instance.GetMapStageObject(curClearedStage);
                            if (curClearedStageObject != null)
                            {
                                stage_info oldStageInfo = UserInfoManager.Instance.UserInfo.stageInfo_.curClearedStageInfo_BeforeUpdate_;
                                // UserStageInfo.NULL_StageInfo marks a stage with no earlier
                                // record, so it is drawn with grade 0.
                                if(oldStageInfo != UserStageInfo.NULL_StageInfo)
                                {
                                    curClearedStageObject.UpdateStageImage_Cleared(oldStageInfo.grade);
                                }
                                else
                                {
                                    curClearedStageObject.UpdateStageImage_Cleared(0);
                                }
                                initCleardStageImageForEffect = true;
                            }
                        }
                        else
                        {
                            initCleardStageImageForEffect = true;
                        }
                    }
                    if(!initLastOpendStageImageForEffect)
                    {
                        int lastOpenedStage = UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_;
                        if (!mapInitEffectDetailState_.isMapStageEffectEnd_ && lastOpenedStage != 0)
                        {
                            MapStageInfo lastOpenedStageObject = Map.Instance.GetMapStageObject(lastOpenedStage);
                            if (lastOpenedStageObject != null)
                            {
                                // Passes false while the character still stands before the last
                                // opened stage, which is the case that Co_CheckAndDoStageEffect
                                // later animates with the stage-open effect. Otherwise it passes
                                // true.
                                if(UserInfoManager.Instance.UserInfo.stageInfo_.CharStandingStageID_ < UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_)
                                {
                                    lastOpenedStageObject.UpdateStageImage(false);
                                }
                                else
                                {
                                    lastOpenedStageObject.UpdateStageImage(true);
                                }
                                initLastOpendStageImageForEffect = true;
                            }
                        }
                        else
                        {
                            initLastOpendStageImageForEffect = true;
                        }
                    }
                    // The loop leaves once both stages are prepared or skipped. Otherwise it waits
                    // one frame, because the scroll view may not have created the objects yet.
                    if (initCleardStageImageForEffect && initLastOpendStageImageForEffect)
                    {
                        break;
                    }
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Holds input until Map reports that the decor objects exist, then releases it and starts
        /// ProgressMapEffect, which drives everything else after opening.
        /// </summary>
        IEnumerator InitMapEffect()
        {
            // SetInputBlocker calls in this class are paired by an identical tag string, so the
            // release below must use exactly the same name.
            OutGameUIManager.Instance.SetInputBlocker(true, false, this.name + "-InitMapEffect");
            while (true)
            {
                if (Map.Instance.IsCreateMapDecorObjectEnd())
                {
                    OutGameUIManager.Instance.SetInputBlocker(false, false, this.name + "-InitMapEffect");
                    ProgressMapEffect();
                    break;
                }
                yield return null;
            }
        }

        public override void OnBeforeClosed(OutGameUIOptionBase _optionBase = null)
        {

			base.OnBeforeClosed(_optionBase);
        }

        public override void OnClosed(OutGameUIOptionBase _optionBase = null)
        {
			base.OnClosed(_optionBase);
        }

        /// <summary>
        /// Public so that other screens can refresh the new-character badge after the character
        /// list changes.
        /// </summary>
        public void UpdateNewCharInfo()
        {
            characterNewIcon.SetActive(UserInfoManager.Instance.UserInfo.characterInfo.IsNewCharInfo);
        }

        /// <summary>
        /// Shows the completion badge as soon as one owned character has a Production-type first
        /// skill whose skill1_endtime is below Time.time. An empty list, or no match, hides the
        /// badge.
        /// </summary>
        void UpdateCharProductionSkillCompleteIcon()
        {
            for(int i = 0; i < UserInfoManager.Instance.UserInfo.characterInfo.characterInfos.Count; ++i)
            {
                char_info charInfo = UserInfoManager.Instance.UserInfo.characterInfo.characterInfos[i];

                mst_character mstChar = DataManager.Getmst_character(charInfo.char_midx);
                if (mstChar.skill1_id > 0)
                {
                    var skill = DataManager.Getmst_character_skill(mstChar.skill1_id);
                    if (skill.skill_type == (int)ServerDefine.CharSkillType.Production &&
                        charInfo.skill1_endtime < Time.time)
                    {
                        characterCompleteIcon.SetActive(true);
                        return;
                    }
                }
            }
            characterCompleteIcon.SetActive(false);
        }

        /// <summary>
        /// Body of the one-second InvokeRepeating timer started in OnEnable.
        /// </summary>
        void CheckAndUpdate()
        {
            CheckAndShowMailCount();
            CheckAndRefreshPlayerMapCharacter();
            CheckAndShowCouponAndTicketInfo();
        }

        void CheckAndShowMailCount()
        {
            if (UserInfoManager.Instance == null)
            {
                return;
            }

            // Friend and gift mail are counted together and capped for display. For example, 70 +
            // 40 = 110 shows as "99".
            int mailTotalCount = Mathf.Min(99, UserInfoManager.Instance.MailInfo.friendMailList.Count + UserInfoManager.Instance.MailInfo.giftMailList.Count);
            if (mailTotalCount > 0)
            {
                messageCountIcon.SetActive(true);
                messageCountLabel.text = mailTotalCount.ToString();
            }
            else
            {
                messageCountIcon.SetActive(false);
            }
        }

        /// <summary>
        /// Swaps the map character when the selected character was changed elsewhere. It does
        /// nothing until the character is initialised, when either id is 0, when the character
        /// belongs to another player, or when the selection is unchanged.
        /// </summary>
        void CheckAndRefreshPlayerMapCharacter()
        {
            if (!mapCharacter_.IsInit_)
            {
                return;
            }

            int ownerPlayerUniqueId = mapCharacter_.OwnerPlayerUniqueID_;
            int curCreatedCharID = mapCharacter_.CurCreatedCharID_;
            if (ownerPlayerUniqueId == 0 ||
                curCreatedCharID == 0)
            {
                return;
            }

            if (UserInfoManager.Instance == null)
            {
                return;
            }

            if (ownerPlayerUniqueId != UserInfoManager.Instance.uid)
            {
                return;
            }

            if (curCreatedCharID == UserInfoManager.Instance.SelectCharMIDX)
            {
                return;
            }
            mapCharacter_.RefreshCharacter(UserInfoManager.Instance.SelectCharMIDX);
        }

        void CheckAndShowCouponAndTicketInfo()
        {
            if (UserInfoManager.Instance.UserInfo == null)
            {
                return;
            }

            int normalCouponCnt = UserInfoManager.Instance.UserInfo.goodsInfo.GetGoodsCount(eGoodsType.CouponNormal);
            int premiumCouponCnt = UserInfoManager.Instance.UserInfo.goodsInfo.GetGoodsCount(eGoodsType.CouponPremium);
            // Normal and premium coupons are summed and capped at 999. For example, 600 + 500
            // shows "999".
            int totalCouponCntToShow = Mathf.Min(999, normalCouponCnt + premiumCouponCnt);
            if (totalCouponCntToShow > 0)
            {
                inviteCharacterCouponCountIcon.SetActive(true);
                inviteCharacterCouponCountLabel.text = totalCouponCntToShow.ToString();
            }
            else
            {
                inviteCharacterCouponCountIcon.SetActive(false);
            }

            // The free-capsule badge takes priority. The ticket count, capped at 99, is shown only
            // when no free capsule is available, and both are hidden when the ticket count is 0.
            bool freeLuckyCapsuleCheckResult = UserInfoManager.Instance.UserInfo.goodsInfo.IsPossibleToUseFreeLuckyCapsule();
            int ticketCnt = Mathf.Min(99, UserInfoManager.Instance.UserInfo.goodsInfo.GetGoodsCount(eGoodsType.CapsuleTicket));
            if (freeLuckyCapsuleCheckResult == true)
            {
                luckyCapsuleFreeIcon.SetActive(true);
                luckyCapsuleFreeTicketCountIcon.SetActive(false);
            }
            else if (ticketCnt > 0)
            {
                luckyCapsuleFreeIcon.SetActive(false);
                luckyCapsuleFreeTicketCountIcon.SetActive(true);
                luckyCapsuleFreeTicketCountLabel.text = ticketCnt.ToString();
            }
            else
            {
                luckyCapsuleFreeIcon.SetActive(false);
                luckyCapsuleFreeTicketCountIcon.SetActive(false);
            }
        }

        /// <summary>
        /// Puts each HUD at its tween's to position with a zero duration and its starter disabled.
        /// This class does not restore the duration or re-enable the starter afterwards.
        /// </summary>
        void IgnoreHudTween()
        {
            topHudTweener_.GetComponent<uTweenStarter>().enabled = false;
            topHudTweener_.duration = 0.0f;
            topHudTweener_.transform.localPosition = topHudTweener_.to;

            bottomHudTweener_.GetComponent<uTweenStarter>().enabled = false;
            bottomHudTweener_.duration = 0.0f;
            bottomHudTweener_.transform.localPosition = bottomHudTweener_.to;
        }

        /// <summary>
        /// Builds the player's own map character from the current uid, the selected character and
        /// the platform profile. The handler keeps the me-button visibility in step with the
        /// character's state.
        /// </summary>
        void InitPlayerMapCharacter()
        {
            mapCharacter_.Init(UserInfoManager.Instance.uid,
                               UserInfoManager.Instance.SelectCharMIDX,
                               PlatformManager.Instance.IdpUserID,
                               PlatformManager.Instance.ImageUrl,
                               50);

            mapCharacter_.enableStateChange += (state) =>
            {
                meButton.ChangeShowState(!state);
            };
        }

        /// <summary>
        /// Hides the quest strip when the user has no quests, so InitQuestIconList on the strip
        /// runs only when there is something to list.
        /// </summary>
        public void InitQuestIconList()
        {
            if (UserInfoManager.Instance.UserInfo.questInfo_.DicUserQuestInfo_.Count <= 0)
            {
                mapQuestList_.gameObject.SetActive(false);
                return;
            }

            mapQuestList_.gameObject.SetActive(true);
            this.mapQuestList_.InitQuestIconList();
        }

        public bool MapScrollInitEnd_
        {
            get { return mapScrollInitEnd_; }
        }

        /// <summary>
        /// Jumps the scroll to the last played stage. MapStageTable returns its absolute index and
        /// the teleport receives one less; for example, absolute index 5 is passed as 4.
        /// OnTeleportWithAbsoluteIndexEnd then centres the stage. An undefined stage is only
        /// logged.
        /// </summary>
        private void InitMapScroll()
        {
            mapScrollInitEnd_ = false;
            mapController_.InitInfiniteMapScrollView();

            int lastPlayedStageID = UserInfoManager.Instance.LastPlayStageId;

            int lastPlayedStageAbsIndex = 0;
            if (MapStageTable.Instance.IsMapStageDefined(lastPlayedStageID, out lastPlayedStageAbsIndex))
            {
                int stageAbsIndex = lastPlayedStageAbsIndex;

                int absIndex = (stageAbsIndex - 1);
                Map.Instance.MoveScroll_TeleportWithAbsoluteIndex(absIndex, OnTeleportWithAbsoluteIndexEnd);
            }
            else
            {
                Debug.LogFormat("InitMapScroll() - 맵 스크롤 초기화 에러 : 스테이지 {0}가 테이블에 정의되어있지 않습니다.",
                    lastPlayedStageID);
            }
            mapScrollInitEnd_ = true;
        }

        public void InitPlatformLoginButton()
        {
            bool isLogin = true;
            // The button shows only when IsGoogleLogin equals true. The Game Center button is
            // hidden in every case.
            googlePlayBtn_.gameObject.SetActive(PlatformManager.IsGoogleLogin == isLogin);
            gameCenterBtn_.gameObject.SetActive(false);
        }

        #region Notice & Attendance & Ruby package & Client notice popup
        /// <summary>
        /// Runs one step of a popup queue. Each pass shows at most one popup or sends one request,
        /// and the close or response callback calls this method again, so popups appear one after
        /// another. The order is notice refresh, unseen notices, attendance, login reward, monthly
        /// timeout, monthly reward, then the pending stage result. When nothing is left, it calls
        /// _onEnd and returns false. A return of true means a later pass will finish the chain.
        /// </summary>
        bool CheckPopupAndDisplay(System.Action _onEnd)
        {
            bool shouldWait = false;

            // The check time is stored before the request, so the pass run from the completion
            // callback sees no refresh due and moves on to showing notices.
            shouldWait = UserInfoManager.Instance.UserInfo.noticeInfo_.IsTimeToRequestNoticeInfo();
            if (shouldWait)
            {
                UserInfoManager.Instance.UserInfo.noticeInfo_.SetNoticeInfoCheckedTime(System.DateTime.UtcNow);
                DelegateSet<cs_image_notice_info_c> del = DelegateSet<cs_image_notice_info_c>.ErrorNDataDel(UserInfoManager.Instance.UpdateNoticeInfo);
                del.SetCompleteDel(() =>
                {
                    CheckPopupAndDisplay(_onEnd);
                });
                WWWRequest.Requestimage_notice_info(del, null);
            }
            else
            {
                // A notice qualifies if its msg_type is at least ChatMega300, it is due now, it
                // has not been shown yet, and it is not muted for today. Only the first match in
                // the dictionary's order is shown on each pass.
                var noticeInfoToShow = UserInfoManager.Instance.UserInfo.noticeInfo_.DicNoticeInfo_.Values.Where(value => value.msg_type >= (int)PopupType.ChatMega300 &&
                    UserInfoManager.Instance.UserInfo.noticeInfo_.isTimeToShow(value.msg_type) &&
                    UserInfoManager.Instance.UserInfo.noticeInfo_.isNoticeAlreadyShown(value.msg_type) == false &&
                    UserInfoManager.Instance.UserInfo.noticeInfo_.IsNotShowAgainToday(value.msg_type) == false).ToList();
                if (noticeInfoToShow.Count > 0)
                {
                    var noticeInfo = noticeInfoToShow[0];
                    OutGameUIManager.Instance.OpenServerNoticePopup(noticeInfo, false, () => 
                    {
                        // The notice is marked shown before recursing, so the next pass cannot
                        // pick the same notice again.
                        UserInfoManager.Instance.UserInfo.noticeInfo_.SetShownNotice(noticeInfo.msg_type);
                        CheckPopupAndDisplay(_onEnd);
                    });
                }
                else
                {
                    // Attendance is fetched once. A response of type Recieve shows the attendance
                    // popup and then its reward popup before recursing. Any other type, or an
                    // error, recurses immediately, so the chain keeps going in every case.
                    if (!_checkAttendanceEvent)
                    {
                        DelegateSet<cs_attendance_event_info_c> del = DelegateSet<cs_attendance_event_info_c>.ErrorNDataDel(UserInfoManager.Instance.SetAttendanceEventInfo);
                        del.AddCompleteDataDel((cs_attendance_event_info_c data) =>
                        {
                            if (data.type == (int)EveryPangPacket.Packet.Define.ServerDefine.AttendanceEventInfoType.Recieve)
                            {
                                // 출석체크를 받았을 시에만 출석체크 팝업을 띄워줌.
                                OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_AttendanceEvent, new AttendanceEventPopupData()
                                {
                                    recievedEventInfo_ = data
                                }).onClosed_ = () =>
                                {
                                    UserInfoManager.Instance.UserInfo.attendanceEventInfo_.SetAlreadyDisplayed();

                                    // The reward comes from the first master row for this day
                                    // number and event id. Its goods fields are cast to int for
                                    // the mail-style reward popup.
                                    var mstData = DataManager.Getmst_attendance_event_day_id_event_id(data.num, data.event_id)[0];
                                    GoodsData rewardItem = new GoodsData(mstData.goods_type, mstData.goods_price, mstData.goods_vol);
                                    string title = StringLocalUtil.GetStrTable("event_reward_title");
                                    OutGameUIManager.Instance.ItemGetPopUp(rewardItem, new mail_box_info() { goods_type = (int)rewardItem.goods_type, goods_price = (int)rewardItem.goods_price, goods_vol = (int)rewardItem.goods_vol }, title, delegate ()
                                    {
                                        CheckPopupAndDisplay(_onEnd);
                                    });
                                };
                            }
                            else
                            {
                                CheckPopupAndDisplay(_onEnd);
                            }
                        });
                        del.SetErrorDel(() =>
                        {
                            CheckPopupAndDisplay(_onEnd);
                        });

                        WWWRequest.Requestattendance_event_info(del);
                        // Setting the flag makes the pass triggered by the response go to the
                        // login-reward checks instead of requesting again.
                        _checkAttendanceEvent = true;
                    }
                    else // 한번만 지나가게
                    {
                        // Login reward is shown until it is flagged as displayed, and it is
                        // flagged when its popup closes.
                        if (UserInfoManager.Instance.UserInfo.loginRewardInfo_.IsAlreadyDisplayed() == false)
                        {
                            // 오늘의 로그인 보상 (cs_daily_attendance, 로그인 시퀀스 LOGINREWARDINFO)
                            OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_LoginReward, null).onClosed_ = () =>
                            {
                                UserInfoManager.Instance.UserInfo.loginRewardInfo_.SetAlreadyDisplayed();
                                CheckPopupAndDisplay(_onEnd);
                            };
                        }
                        else if (UserInfoManager.Instance.UserInfo.monthlyInfo.IsMonthlyTimeout() == true)
                        {
                            // guide_flag is cleared before the prompt opens. Both OK (after the
                            // ruby shop package tab closes) and Cancel continue the chain.
                            UserInfoManager.Instance.UserInfo.monthlyInfo.cachedMonthlyData.guide_flag = 0;
                            string title = StringLocalUtil.GetStrTable("popup_title01");
                            string desc = StringLocalUtil.GetStrTable("store_daily_ruby_04");

                            OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_TwoBtn,
                                                                  new popTwoBtnData(title, desc,
                            delegate () //OK
                            {
                                OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_RubyShop, new RubyShopData(suRubyShop.ShopTabs.Package)).onClosed_ = () =>
                                {
                                    CheckPopupAndDisplay(_onEnd);
                                };
                            },
                            delegate () //Cancel
                            {
                                CheckPopupAndDisplay(_onEnd);
                            }));
                        }
                        else if (UserInfoManager.Instance.UserInfo.monthlyInfo.IsMonthlyGet() == true)
                        {
                            // mail_box_info is cleared before the monthly reward popup opens, and
                            // the chain resumes when it closes.
                            UserInfoManager.Instance.UserInfo.monthlyInfo.cachedMonthlyData.mail_box_info = null;
                            OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_MonthlyGet, new popMonthlyGetData(UserInfoManager.Instance.UserInfo.monthlyInfo)).onClosed_ = () =>
                            {
                                CheckPopupAndDisplay(_onEnd);
                            };
                        }
                        else
                        {
                            // A stage success was saved locally but not yet confirmed. The six
                            // saved values are reloaded and sent to the server.
                            if (_inGameResultSuccessFlag == 1)
                            {
                                int score = 0;
                                string stageStartKey = string.Empty;
                                int medalGrade = 0;
                                int stageId = 0;
                                int characterPieceFindFlag = 0;
                                int remainTurn = 0;
                                SaveLocalUtil.GetValue("InGame_Result_Score", out score, 0);
                                SaveLocalUtil.GetValue("InGame_Result_StageStartKey", out stageStartKey, string.Empty);
                                SaveLocalUtil.GetValue("InGame_Result_MedalGrade", out medalGrade, 0);
                                SaveLocalUtil.GetValue("InGame_Result_StageId", out stageId, 0);
                                SaveLocalUtil.GetValue("InGame_Result_CharacterPieceFindFlag", out characterPieceFindFlag, 0);
                                SaveLocalUtil.GetValue("InGame_Result_RemainTurn", out remainTurn, 0);

                                // The result is sent only if it has a positive stage id and a
                                // non-empty start key. The last-play stage and start key are
                                // written to UserInfoManager before the request.
                                if (stageId > 0 && stageStartKey.Length > 0)
                                {
                                    UserInfoManager.Instance.SetLastPlayStageID(stageId);
                                    UserInfoManager.Instance.SetStageStartKey(stageStartKey);
                                    NetworkManager.Instance.RequestGameSuccess(score, medalGrade, stageId, characterPieceFindFlag, remainTurn,
                                        (_recievedServerData) =>
                                        {
                                            // The flag is cleared in memory and in the save as
                                            // soon as the server accepts, so the result is not
                                            // submitted twice.
                                            _inGameResultSuccessFlag = 0;
                                            SaveLocalUtil.SaveValue("InGame_Result_SuccessFlag", 0);

                                            bool isStageDataRequired = false;
                                            int chapterId = 0;
                                            try
                                            {
                                                // Checks whether the stage after the cleared one
                                                // belongs to a chapter whose stage data the server
                                                // has not sent yet. For example, if stage 31 is in
                                                // chapter 2 and chapter 2 is missing from
                                                // chapterIdList_RecievedByServer, Requeststage_info
                                                // is called for chapter 2 before the success is
                                                // applied. A missing master row throws, and the
                                                // empty catch leaves isStageDataRequired false.
                                                int nextChapterFirstStageId = stageId + 1;
                                                var nextChapterFirstStageMstInfo = DataManager.Getmst_stage_stage_index(nextChapterFirstStageId)[0];
                                                chapterId = nextChapterFirstStageMstInfo.chapter_index;

                                                if (!UserInfoManager.Instance.UserInfo.stageInfo_.chapterIdList_RecievedByServer.Contains(chapterId))
                                                {
                                                    isStageDataRequired = true;
                                                }
                                            }
                                            catch
                                            {
                                            }
                                            // Applies the success locally and shows a one-button
                                            // notice. Its close restarts ProgressMapEffect instead
                                            // of recursing here, so this chain's _onEnd is not
                                            // called on this path; the restarted chain calls
                                            // CheckPopupAndDisplay again with a new one.
                                            System.Action onEnd = delegate()
                                            {
                                                UserInfoManager.Instance.OnStageSuccess(stageId, medalGrade, _recievedServerData);
                                                OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_OneBtn,
                                                                                      new popOneBtnData(StringLocalUtil.GetStrTable("popup_title01"),
                                                                                      StringLocalUtil.GetStrTable("Save_stage"), null)).onClosed_ = () =>
                                                                                      {
                                                                                          ProgressMapEffect();
                                                                                      };
                                            };

                                            if (isStageDataRequired)
                                            {
                                                DelegateSet<cs_stage_info_c> del = DelegateSet<cs_stage_info_c>.ErrorNDataDel(UserInfoManager.Instance.SetStageInfo);
                                                del.SetCompleteDel(() =>
                                                {
                                                    onEnd();
                                                });
                                                WWWRequest.Requeststage_info(del, chapterId);
                                            }
                                            else
                                            {
                                                onEnd();
                                            }
                                        },
                                        (error) =>
                                        {
                                            // On a server error, the flag is still cleared and the
                                            // chain recurses. That pass then takes the final
                                            // branch and calls _onEnd.
                                            _inGameResultSuccessFlag = 0;
                                            SaveLocalUtil.SaveValue("InGame_Result_SuccessFlag", 0);
                                            Debug.Log("StageSuccess Error : " + error);
                                            CheckPopupAndDisplay(_onEnd);
                                        });
                                }
                                else
                                {
                                    // Saved data without a stage id or start key is discarded,
                                    // logged, reported through Requestcheck_d, and the chain
                                    // continues.
                                    _inGameResultSuccessFlag = 0;
                                    SaveLocalUtil.SaveValue("InGame_Result_SuccessFlag", 0);
                                    WWWRequest.Requestcheck_d(string.Format("Game result of local data is error - stageId : {0}, stageStartKey : {1}", stageId, stageStartKey));
                                    Debug.Log(string.Format("Game result of local data is error - stageId : {0}, stageStartKey : {1}", stageId, stageStartKey));
                                    CheckPopupAndDisplay(_onEnd);
                                }
                            }
                            else
                            {
                                // Nothing is left to show: control passes to _onEnd, and false
                                // tells the caller that the chain finished synchronously.
                                if (_onEnd != null)
                                {
                                    _onEnd();
                                }
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Completion callback for absolute-index teleports from InitMapScroll and OnTeleportMe.
        /// </summary>
        public void OnTeleportWithAbsoluteIndexEnd()
        {
            StartCoroutine(AdjustScrollViewToLastPlayedStageIsInCenter());
        }

        /// <summary>
        /// The stage id is read once, then checked each frame until Map has created that stage
        /// object. The scroll then teleports to the stage's world position so that it ends up
        /// centred.
        /// </summary>
        IEnumerator AdjustScrollViewToLastPlayedStageIsInCenter()
        {
            int lastPlayedStageID = UserInfoManager.Instance.LastPlayStageId;
            
            while (true)
            {
                MapStageInfo lastPlayedStageObj = Map.Instance.GetMapStageObject(lastPlayedStageID);

                if(lastPlayedStageObj != null)
                {
                    Vector3 lastPlayedStageObjPos = lastPlayedStageObj.transform.position;
                    Map.Instance.MoveScroll_TeleportWithGoalWorldPosition(lastPlayedStageObjPos);
                    break;
                }

                yield return null;
            }
        }

        /// <summary>
        /// Scrolls to the last opened stage by absolute index minus one. It also sets
        /// LastPlayStageId to the standing stage, so the centring coroutine that follows centres on
        /// where the character stands. For example, if the last opened stage is at absolute index
        /// 15, the teleport goes to 14 and then centres on CharStandingStageID_.
        /// </summary>
        public void OnTeleportMe()
        {
            int lastOpenedStageID = UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_;
            int lastOpenedStageAbsoluteIndex = 0;

            if (MapStageTable.Instance.IsMapStageDefined(lastOpenedStageID, out lastOpenedStageAbsoluteIndex))
            {
                int lastOpenedStageAbsIndex = lastOpenedStageAbsoluteIndex;

                int absIndex = (lastOpenedStageAbsIndex - 1);

                UserInfoManager.Instance.SetLastPlayStageID(UserInfoManager.Instance.UserInfo.stageInfo_.CharStandingStageID_);
                Map.Instance.MoveScroll_TeleportWithAbsoluteIndex(absIndex, OnTeleportWithAbsoluteIndexEnd);
            }
        }

        /// <summary>
        /// If a building restore effect started, that path continues the chain itself through
        /// Co_MoveScrollFromBuildingToLastPlayedStage. Otherwise, a pending character puzzle piece
        /// UI is shown first, and its close, or an immediate call when there is none, continues to
        /// the popups and the character move.
        /// </summary>
        void ProgressMapEffect()
        {
            if (!CheckAndDoMapBuildingRestoreEffect())
            {
                System.Action onCloseCharacterPuzzleGetUI = () =>
                {
                    CheckPopupAndCharacterMoveAndOpenStageReadyUI();
                };

                if (OutGameUIManager.Instance.CheckAndOpenCharacterPuzzleGetUI(eGoodsType.CharSpecialPiece, fxPuzzleGet.PuzzleFXType.Normal, onCloseCharacterPuzzleGetUI) == false)
                {
                    onCloseCharacterPuzzleGetUI();
                }
            }
        }

        /// <summary>
        /// Public hook that places the character again after the scroll view has been rebuilt.
        /// </summary>
        public void OnUpdateMapScrollView()
        {
            StartCoroutine(InitCharacterPos());
        }

        /// <summary>
        /// Hides the character and marker, reads both stage ids once, then waits each frame until
        /// Map has created both stage objects. The character is teleported to its standing stage
        /// and shown. The current-stage marker goes there only when no move is pending (standing
        /// stage &gt;= last opened). Otherwise OnMapCharacterMoveEnd places the marker on the last
        /// opened stage.
        /// </summary>
        IEnumerator InitCharacterPos()
        {
            mapCharacter_.gameObject.SetActive(false);
            currentStageEffect_.gameObject.SetActive(false);

            int lastOpenedStageID = UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_;
            int charStandingStageID = UserInfoManager.Instance.UserInfo.stageInfo_.CharStandingStageID_;

            while (true)
            {
                MapStageInfo charStandingStageInfo = Map.Instance.GetMapStageObject(charStandingStageID);
                MapStageInfo lastOpenedStageInfo = Map.Instance.GetMapStageObject(lastOpenedStageID);

                if (charStandingStageInfo != null &&
                    lastOpenedStageInfo != null)
                {
                    if(charStandingStageID >= lastOpenedStageID)
                    {
                        MapStageInfo stage = Map.Instance.GetMapStageObject(charStandingStageID);
                        currentStageEffect_.StartEffect(stage.transform.position);
                    }
                    mapCharacter_.TeleportToStage_ByStageId(charStandingStageID);
                    mapCharacter_.gameObject.SetActive(true);
                    mapCharacter_.InitAndStartDialogue();
                    break;
                }

                yield return null;
            }
        }

        bool CheckAndDoMapBuildingRestoreEffect()
        {
            // The stage medal and open effects start here whatever this method returns, so they
            // play even when there is no building restore.
            StartCoroutine(Co_CheckAndDoStageEffect());

            // It returns true only if the restore flag is set, the last played stage is positive,
            // and a restorable building currently in the scroll lists that stage in one of stage1
            // to stage7.
            if (!UserInfoManager.Instance.UserInfo.villageRestoreInfo_.isShouldShowMapRestoreEFfect_)
            {
                return false;
            }

            uRestorableMapBuilding targetMapBuildingObject = null;
            var restorableMapBuildingList = Map.Instance.GetRestorableBuildingObjectListInScroll();

            int lastPlayedStageId = UserInfoManager.Instance.LastPlayStageId;
         
            if(lastPlayedStageId <= 0)
            {
                return false;
            }

            // The first building that matches wins. For example, with last played stage 23 and a
            // building row whose stage3 is 23, that building is chosen.
            for (int i = 0; i < restorableMapBuildingList.Count; ++i)
            {
                var villageRestorerTableInfo = DataManager.Getmst_village_restore_id(restorableMapBuildingList[i].TableId_)[0];
                if (lastPlayedStageId == villageRestorerTableInfo.stage1 ||
                    lastPlayedStageId == villageRestorerTableInfo.stage2 ||
                    lastPlayedStageId == villageRestorerTableInfo.stage3 ||
                    lastPlayedStageId == villageRestorerTableInfo.stage4 ||
                    lastPlayedStageId == villageRestorerTableInfo.stage5 ||
                    lastPlayedStageId == villageRestorerTableInfo.stage6 ||
                    lastPlayedStageId == villageRestorerTableInfo.stage7)
                {
                    targetMapBuildingObject = restorableMapBuildingList[i];
                    break;
                }                
            }

            if (targetMapBuildingObject == null)
            {
                return false;
            }

            StartCoroutine(Co_StartMapBuildingInsertEffect(targetMapBuildingObject));
            return true;
        }

        /// <summary>
        /// Plays the first, InsertResourceNGoldMedal phase anchored at the last played stage. The
        /// building phase follows in OnEndMapBuildingRestoringInsertEffect.
        /// </summary>
        IEnumerator Co_StartMapBuildingInsertEffect(uRestorableMapBuilding _goalBuilding)
        {
            var lastPlayedStageObj = Map.Instance.GetMapStageObject(UserInfoManager.Instance.LastPlayStageId);
            if(lastPlayedStageObj != null)
            {
                OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_BuildingRestoreEffect, new BuildingRestoreEffectUIOpenOption()
                {
                    stageObj_ = lastPlayedStageObj,
                    building_ = _goalBuilding,
                    effectType_ = MapBuildingRestoreEffectType.InsertResourceNGoldMedal,
                    onEffectEnd_ = () =>
                    {
                        OnEndMapBuildingRestoringInsertEffect(_goalBuilding);
                    },
                });
            }

            yield break;
        }

        private void OnEndMapBuildingRestoringInsertEffect(uRestorableMapBuilding _goalBuilding)
        {
            // The flag is cleared first, so the next ProgressMapEffect does not play the same
            // restore effect again.
            UserInfoManager.Instance.UserInfo.villageRestoreInfo_.isShouldShowMapRestoreEFfect_ = false;

            bool tutorialProgressed = false;
            //최초 첫 조각 팝업을 띄우기 전 에 OutGame페이즈 관련된 튜토리얼이 있다면 튜토리얼 진행
            //예) 온보딩 - 연결조각 볼 방법 알려주기
            if (_goalBuilding.TableId_ == DataManager.Getmst_village_restores()[0].id)
            {
                // For the first row of the restore table, the tutorial events tied to the end of
                // the first restore effect are broadcast.
                OutGameTutorialManager.Instance.BroadCastEvent_TutorialOpen(eTutoOpenID.First_Restore_Effect_End);
                OutGameTutorialManager.Instance.BroadCastEvent_TutorialStepStart(eTutoStepStartEvent.After_RestoreEffect);
            }

            // For the first building whose reward_flag is 1, the First_Restore_Reward tutorial is
            // also opened.
            int firstBuildingTableId = DataManager.Getmst_village_restores()[0].id;
            if(_goalBuilding.TableId_ == firstBuildingTableId &&
               UserInfoManager.Instance.UserInfo.villageRestoreInfo_.GetTotalVillageRestoreInfo(firstBuildingTableId).reward_flag == 1)
            {
                tutorialProgressed = OutGameTutorialManager.Instance.BroadCastEvent_TutorialOpen(eTutoOpenID.First_Restore_Reward);
            }

            StartCoroutine(Co_StartCheckAndDoMapBuildingRestoreEffect(_goalBuilding));
        }

        /// <summary>
        /// Polls each frame until the main menu is the current main UI and no sub UI or popup is
        /// open, which includes the insert effect and any tutorial it triggered. Then it plays the
        /// building phase. When that ends, it shows the info popup for a completed building and
        /// scrolls back to continue the chain.
        /// </summary>
        IEnumerator Co_StartCheckAndDoMapBuildingRestoreEffect(uRestorableMapBuilding _goalBuilding)
        {
            while (true)
            {
                bool isOk = true;
                if (OutGameUIManager.Instance.CurMainUI_.GetUIType() != eOutGameMainUIType.MU_MainMenu)
                {
                    isOk = false;
                }
                if (OutGameUIManager.Instance.CurSubUI_ != null)
                {
                    isOk = false;
                }
                if (OutGameUIManager.Instance.CurPopUpUI_ != null)
                {
                    isOk = false;
                }

                if (isOk)
                {
                    break;
                }
                yield return null;
            }

            System.Action del = delegate()
            {
                OnEndAllBuildingRestoreEffect(_goalBuilding);

                if (_goalBuilding.isBuildingComplete)
                {
                    OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_BuildingRestoreInfoPopup, new BuildingRestoreInfoPopupUIOpenOption()
                    {
                        restoreTableID_ = _goalBuilding.TableId_,
                        openForRestoreEffect_ = true,
                        enablePlayBtn = false,
                        onEndDel = () =>
                        {
                            StartCoroutine(Co_MoveScrollFromBuildingToLastPlayedStage(_goalBuilding));
                        },
                    });
                }
                else
                {
                    StartCoroutine(Co_MoveScrollFromBuildingToLastPlayedStage(_goalBuilding));
                }
            };
                 
            StartMapBuildingRestoreEffect(_goalBuilding, del);

            yield break;
        }


        /// <summary>
        /// Opens the same effect sub UI as the insert phase, with the Building type, and forwards
        /// its end to _onEffectEnd.
        /// </summary>
        void StartMapBuildingRestoreEffect(uRestorableMapBuilding _goalBuilding, System.Action _onEffectEnd)
        {
            var lastPlayedStageObj = Map.Instance.GetMapStageObject(UserInfoManager.Instance.LastPlayStageId);
            OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_BuildingRestoreEffect, new BuildingRestoreEffectUIOpenOption()
            {
                stageObj_ = lastPlayedStageObj,
                building_ = _goalBuilding,
                effectType_ = MapBuildingRestoreEffectType.Building,
                onEffectEnd_ = () =>
                {
                    _onEffectEnd();
                },
            });
        }

        /// <summary>
        /// If the building still needs gold medals, the not-enough-score tutorial is triggered.
        /// </summary>
        private void OnEndAllBuildingRestoreEffect(uRestorableMapBuilding _goalBuilding)
        {
            if (UserInfoManager.Instance.UserInfo.villageRestoreInfo_.IsNeedGoldMedal(_goalBuilding.TableId_))
            {
                OutGameTutorialManager.Instance.BroadCastEvent_TutorialOpen(eTutoOpenID.Lack_Of_Score);
                OutGameTutorialManager.Instance.BroadCastEvent_TutorialStepStart(eTutoStepStartEvent.After_Map_NeedScore);
            }
        }

        /// <summary>
        /// Waits until no tutorial step is active and the game is not paused (timeScale &gt; 0),
        /// then continues with the popups and the character move.
        /// </summary>
        IEnumerator Co_MoveScrollFromBuildingToLastPlayedStage(uRestorableMapBuilding _goalBuilding)
        {
            yield return new WaitUntil(() => 
            { 
                return (OutGameTutorialManager.Instance.curStepInfoList_ == null &&
                        Time.timeScale > 0.0f);
            });
            CheckPopupAndCharacterMoveAndOpenStageReadyUI();

            yield break;
        }

        /// <summary>
        /// Animates the scroll from world origin, not from the current view, towards the target's
        /// current position. Vector2.Lerp drops z. For example, with move_time 2, after 0.5 s the
        /// rate is 0.25, a quarter of the way. With a move_time of 0, the first rate is NaN, fails
        /// the &lt; 1 test, and snaps to the target at once.
        /// </summary>
        IEnumerator MoveScroll(GameObject target_object, float move_time)
        {
            float start_time = Time.time;
            while(true)
            {
                float passed_time = (Time.time - start_time);
                float rate = passed_time / move_time;

                if(rate < 1.0f)
                {
                    Vector3 result = Vector2.Lerp(Vector2.zero, target_object.transform.position, rate);
                    Map.Instance.MoveScroll_TeleportWithGoalWorldPosition(result);
                }
                else
                {
                    Map.Instance.MoveScroll_TeleportWithGoalWorldPosition(target_object.transform.position);
                    break;
                }

                yield return null;
            }
        }

        IEnumerator MoveScroll(Vector3 target_pos, float move_time)
        {
            // The temporary marker is a child of the scroll view at target_pos. The object
            // overload reads its position each frame, and the marker is destroyed when the move
            // ends.
            GameObject tempObject = new GameObject("MoveScrollTempObject");
            tempObject.transform.SetParent(Map.Instance.InfiniteScrollView_.transform);
            tempObject.transform.position = target_pos;
            yield return StartCoroutine(MoveScroll(tempObject, move_time));
            Destroy(tempObject);
        }

        /// <summary>
        /// The popup queue runs first. Only after it finishes does the character-move and
        /// stage-ready coroutine start.
        /// </summary>
        void CheckPopupAndCharacterMoveAndOpenStageReadyUI()
        {
            CheckPopupAndDisplay( () =>
            {
                StartCoroutine(Co_CheckAndCharacterMoveAndOpenStageReadyUI());
            });
        }

        /// <summary>
        /// Holds input while the chapter-open effects, the character move check and the review
        /// prompt run, then acts on the last stage result. The walk started inside is not awaited.
        /// In the chapter-jump path, however, OnMapCharacterMoveEnd has already advanced the
        /// standing stage, so the review check below is false there.
        /// </summary>
        IEnumerator Co_CheckAndCharacterMoveAndOpenStageReadyUI()
        {
            OutGameUIManager.Instance.SetInputBlocker(true, false, this.name + "-Co_CheckAndCharacterMoveAndOpenStageReadyUI");
            yield return StartCoroutine(Co_CheckChapterOpenAndCharacterMove());

            int lastOpenedStageID = UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_;
            int charStandingStageID = UserInfoManager.Instance.UserInfo.stageInfo_.CharStandingStageID_;
            if(lastOpenedStageID > charStandingStageID)
            {
                bool isWait = false;

                // If the review popup opens, the coroutine waits for its callback. If it does not
                // open, the false return skips the wait.
                isWait = OutGameUIManager.Instance.CheckAndShowReviewRequestPopup(UserInfoManager.Instance.UserInfo.stageInfo_.curClearedStageInfo_.stage_idx, () =>
                {
                    isWait = false;
                });

                yield return new WaitUntil(() => { return !isWait; });
            }

            switch (StageManager.Instance.LastPlayedStageResult_)
            {
                case StageResult.Success:
                    break;

                // Success_Next opens the stage-ready UI for the last opened stage after a delay.
                case StageResult.Success_Next:
                    {
                        int charStandingStageId = UserInfoManager.Instance.UserInfo.stageInfo_.CharStandingStageID_;
                        var charStandingStageInfo = DataManager.Getmst_stage_stage_index(charStandingStageId)[0];
                        var charStandingStageChapterInfo = DataManager.Getmst_stage_chapter_index(charStandingStageInfo.chapter_index)[0];
                        StartCoroutine(Co_OpenStageReadyUI_AfterCharMoveEnd());
                    }
                    break;
            }

            // The result is reset to None, so reopening the menu does not repeat the stage-ready
            // step.
            StageManager.Instance.LastPlayedStageResult_ = StageResult.None;
            OutGameUIManager.Instance.SetInputBlocker(false, false, this.name + "-Co_CheckAndCharacterMoveAndOpenStageReadyUI");
        }

        IEnumerator Co_CheckAndShowChapterOpenEffect(MapStageInfo _charStandingStageObject, MapStageInfo _lastOpenedStageObject)
        {
            // Runs only when the last opened stage is in a later chapter than the standing stage.
            int charStandingChapterNum = DataManager.Getmst_stage_stage_index(_charStandingStageObject.stageId)[0].chapter_index;
            int lastOpenedChapterNum = DataManager.Getmst_stage_stage_index(_lastOpenedStageObject.stageId)[0].chapter_index;

            if (lastOpenedChapterNum <= charStandingChapterNum)
            {
                yield break;
            }

            // The map piece index is chapter number times 3, minus 1. For example, chapter 2 gives
            // 6, so piece 5 is fetched and its first MapChapterLock child is used.
            int lastMapPieceIdOfCharStandingChapter = charStandingChapterNum * 3;
            MapPiece mapPiece = Map.Instance.GetCreatedMapPieceObject(lastMapPieceIdOfCharStandingChapter - 1);

            MapChapterLock[] chapterLockList = mapPiece.GetComponentsInChildren<MapChapterLock>();
            // GetComponentsInChildren returns an empty array when there is no lock, so the effect
            // is skipped in that case.
            if(chapterLockList == null || chapterLockList.Length <= 0)
            {
                yield break;
            }

            MapChapterLock chapterLock = chapterLockList[0];
            // The view jumps to the lock, waits for its opening effect to finish, hides the lock,
            // then waits for the chapter dialogue.
            Map.Instance.MoveScroll_TeleportWithGoalWorldPosition(chapterLock.transform.position);
            yield return StartCoroutine(chapterLock.Co_StartChapterOpenEffect());
            chapterLock.gameObject.SetActive(false);

            yield return StartCoroutine(Co_CheckAndStartChapterOpenDialog());

            yield break;
        }

        IEnumerator Co_CheckAndStartChapterOpenDialog()
        {
            // Compares the chapter of the stage stood on before the move with the chapter of the
            // last opened stage. A higher last-opened chapter opens the dialogue sub UI and waits
            // until it closes.
            int preCharStandingChapterId = DataManager.Getmst_stage_stage_index(UserInfoManager.Instance.UserInfo.stageInfo_.PreCharStandingStageID_)[0].chapter_index;
            int lastOpenedChapterId = DataManager.Getmst_stage_stage_index(UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_)[0].chapter_index;
            bool isNewChapterOpened = (preCharStandingChapterId < lastOpenedChapterId); 

            Debug.Log("Is Chapter Opening : " + isNewChapterOpened);
            if(isNewChapterOpened == false)
            {
                yield break;
            }

            bool waitUntileDialogueEnd = true;
            OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_ChapterOpenDialogue, new ChapterOpenDialogueUIOpenOption()
            {
                chapterId_ = lastOpenedChapterId
            }).onClosed_ = () =>
            {
                waitUntileDialogueEnd = false;
            };

            yield return new WaitUntil(() => { return waitUntileDialogueEnd == false; });
        }


        /// <summary>
        /// Plays the cleared-stage medal upgrade and then the stage-open effect. Each effect blocks
        /// input under its own tag and waits for its end callback. The first callback of each swaps
        /// the stage image partway through the effect. It exits early if all map-init effects are
        /// done or the cleared stage object does not exist.
        /// </summary>
        IEnumerator Co_CheckAndDoStageEffect()
        {
            if (isAllMapInitEffectEnd_)
            {
                yield break;
            }

            int lastOpenedStageID = UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_;
            int charStandingStageID = UserInfoManager.Instance.UserInfo.stageInfo_.CharStandingStageID_;

            MapStageInfo curClearedStageObject = Map.Instance.GetMapStageObject(UserInfoManager.Instance.UserInfo.stageInfo_.curClearedStageInfo_.stage_idx);
            if (curClearedStageObject == null)
            {
                yield break;
            }

            bool newStageOpened = lastOpenedStageID > charStandingStageID;
            if (!mapInitEffectDetailState_.isMapStageEffectEnd_)
            {
                bool isWait = false;
                stage_info curClearedStageInfo = UserInfoManager.Instance.UserInfo.stageInfo_.curClearedStageInfo_;
                stage_info curClearedStageInfo_BeforeUpdate = UserInfoManager.Instance.UserInfo.stageInfo_.curClearedStageInfo_BeforeUpdate_;
                // The medal effect plays only if the grade rose, for example from 1 to 3. When it
                // does not, isWait stays false and the wait below returns without the effect.
                bool isCurStageGradeUpdated = curClearedStageInfo_BeforeUpdate.grade < curClearedStageInfo.grade;
                if (isCurStageGradeUpdated)
                {
                    yield return new WaitForSeconds(0.3f);

                    isWait = true;
                    OutGameUIManager.Instance.SetInputBlocker(true, false, this.name + "-Co_CheckAndDoStageEffect - stageMedalChangeEffect");
                    stageMedalChangeEffect_.StartEffect(curClearedStageObject.transform.position,
                                                        () =>
                                                        {
                                                            curClearedStageObject.UpdateStageImage_Cleared(curClearedStageInfo.grade);
                                                        },
                                                        () =>
                                                        {
                                                            isWait = false;
                                                        });
                }

                yield return new WaitUntil(() => { return !isWait; });
                if (isCurStageGradeUpdated)
                {
                    OutGameUIManager.Instance.SetInputBlocker(false, false, this.name + "-Co_CheckAndDoStageEffect - stageMedalChangeEffect");
                }


                MapStageInfo lastOpenedStageObject = Map.Instance.GetMapStageObject(lastOpenedStageID);
                // If the last opened stage object is missing, isMapStageEffectEnd_ stays false and
                // the effects are tried again the next time this coroutine runs.
                if (lastOpenedStageObject == null)
                {
                    yield break;
                }

                // The open effect plays only when the last opened stage is ahead of where the
                // character stands. UpdateOpenState is applied partway through the effect.
                if (newStageOpened)
                {
                    isWait = true;
                    OutGameUIManager.Instance.SetInputBlocker(true, false, this.name + "-Co_CheckAndDoStageEffect - stageOpenEffect");
                    stageOpenEffect_.StartEffect(lastOpenedStageObject.transform.position,
                                                () =>
                                                {
                                                    lastOpenedStageObject.UpdateOpenState();
                                                },
                                                () =>
                                                {
                                                    isWait = false;
                                                });
                }

                yield return new WaitUntil(() => { return !isWait; });
                if (newStageOpened)
                {
                    OutGameUIManager.Instance.SetInputBlocker(false, false, this.name + "-Co_CheckAndDoStageEffect - stageOpenEffect");
                }

                // Marks the stage effects finished, so InitStageEffect and later passes leave the
                // stage images as they are.
                mapInitEffectDetailState_.isMapStageEffectEnd_ = true;
            }
        }

        /// <summary>
        /// After the chapter-open effect and an optional first-chapter reward popup, the character
        /// is advanced. A chapter jump teleports the character to the new stage. Otherwise a
        /// completed quest at the standing stage is shown first, then the character walks. It exits
        /// early if all map-init effects are done or any of the three stage objects is missing.
        /// </summary>
        IEnumerator Co_CheckChapterOpenAndCharacterMove()
        {
            if (isAllMapInitEffectEnd_)
            {
                yield break;
            }

            int lastOpenedStageID = UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_;
            int charStandingStageID = UserInfoManager.Instance.UserInfo.stageInfo_.CharStandingStageID_;

            MapStageInfo curClearedStageObject = Map.Instance.GetMapStageObject(UserInfoManager.Instance.UserInfo.stageInfo_.curClearedStageInfo_.stage_idx);
            if (curClearedStageObject == null)
            {
                yield break;
            }

            MapStageInfo charStandingStageObject = Map.Instance.GetMapStageObject(charStandingStageID);
            if (charStandingStageObject == null)
            {
                yield break;
            }

            MapStageInfo lastOpenedStageObject = Map.Instance.GetMapStageObject(lastOpenedStageID);
            if (lastOpenedStageObject == null)
            {
                yield break;
            }
            // Computed before the chapter branch, so it still reflects the state before any
            // teleport below.
            bool newStageOpened = lastOpenedStageID > charStandingStageID;

            yield return StartCoroutine(Co_CheckAndShowChapterOpenEffect(charStandingStageObject, lastOpenedStageObject));

            bool waitUntilFirstChapterRewardPopup = false;
            // The one-time flag is consumed before the popup opens. The blocker is turned off
            // without ref counting so the popup can be used, and turned back on when it closes.
            if (UserInfoManager.Instance.UserInfo.stageInfo_.shouldShowFirstChapterRewardPopup_)
            {
                UserInfoManager.Instance.UserInfo.stageInfo_.shouldShowFirstChapterRewardPopup_ = false;
                waitUntilFirstChapterRewardPopup = true;

                yield return new WaitForSeconds(0.25f);
                OutGameUIManager.Instance.TurnOffInputBlocker_NoRefCount(this.name + "-Co_CheckChapterOpenAndCharacterMove - show first chapter reward popup");

                ShowFirstChapterRewardPopup(() =>
                {
                    OutGameUIManager.Instance.TurnOnInputBlocker_NoRefCount(this.name + "-Co_CheckChapterOpenAndCharacterMove - closed first chapter reward popup");
                    waitUntilFirstChapterRewardPopup = false;
                });
            }

            yield return new WaitUntil(() => { return waitUntilFirstChapterRewardPopup == false; });

            int charStandingChapterNum = DataManager.Getmst_stage_stage_index(charStandingStageObject.stageId)[0].chapter_index;
            int lastOpenedChapterNum = DataManager.Getmst_stage_stage_index(lastOpenedStageObject.stageId)[0].chapter_index;

            bool newChapterOpened = lastOpenedChapterNum > charStandingChapterNum;
            // Across a chapter boundary there is no walk. The scroll and character jump to the new
            // stage, images and open state are set directly, both effect flags become true through
            // OnMapCharacterMoveEnd, and the medal effect marks the new stage.
            if (newChapterOpened)
            {
                Map.Instance.MoveScroll_TeleportWithGoalWorldPosition(lastOpenedStageObject.gameObject.transform.position);
                mapCharacter_.TeleportToStage_ByStageId(lastOpenedStageObject.stageId);
                int newGrade = UserInfoManager.Instance.UserInfo.stageInfo_.GetStageClearGrade(curClearedStageObject.stageId);
                curClearedStageObject.UpdateStageImage_Cleared(newGrade);
                lastOpenedStageObject.UpdateStageImage(true);
                lastOpenedStageObject.UpdateOpenState();
                mapInitEffectDetailState_.isMapStageEffectEnd_ = true;



                bool isWait = false;
                stageMedalChangeEffect_.StartEffect(lastOpenedStageObject.transform.position, 
                                                    () =>
                                                    {
                                                    },
                                                    () =>
                                                    {
                                                        isWait = false;
                                                    });


                // when teleport complete
                OnMapCharacterMoveEnd();
                yield return new WaitUntil(() => { return !isWait; });
            }

            // With no stage newly opened, only the quest at the last played stage is checked.
            if (!newStageOpened)
            {
                CheckQuestCompleteAndOpenQuestUiIfComplete(UserInfoManager.Instance.LastPlayStageId);
            }
            else
            {
                float delay = mapCharacterMoveDelay_;
                bool isQuestComplete = false;
                // When the quest UI opens, the walk starts after it closes. When no quest
                // completed, the walk starts right away. isMapCharacterEnd_ prevents a second
                // walk, which is the case after the chapter jump above.
                isQuestComplete = CheckQuestCompleteAndOpenQuestUiIfComplete(charStandingStageID, () =>
                {
                    if (!mapInitEffectDetailState_.isMapCharacterEnd_)
                    {
                        StartMoveCharacterAndLockMove(charStandingStageObject, lastOpenedStageObject, delay);
                    }
                });
                if(!isQuestComplete)
                {
                    if (!mapInitEffectDetailState_.isMapCharacterEnd_)
                    {
                        StartMoveCharacterAndLockMove(charStandingStageObject, lastOpenedStageObject, delay);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the first quest master row with kind 0 located at _stageID. If the user holds that
        /// quest and it is Complete, the quest UI opens with accepted_ true and _onCloseUI runs
        /// when it closes. A missing row throws, and the empty catch returns false.
        /// </summary>
        private bool CheckQuestCompleteAndOpenQuestUiIfComplete(int _stageID, System.Action _onCloseUI = null)
        {
            bool isQuestCompleted = false;
            try
            {
                var questMst = DataManager.GetMST_QUEST_kind_location(0, _stageID)[0];
                if (UserInfoManager.Instance.UserInfo.questInfo_.IsUserQuest(questMst.id))
                {
                    var questInfo = UserInfoManager.Instance.UserInfo.questInfo_.DicUserQuestInfo_[questMst.id];
                    if (questInfo.questState_ == ServerDefine.QuestState.Complete)
                    {
                        isQuestCompleted = true;

                        var questUIOpenOption = new QuestUIOpenOption()
                        {
                            accepted_ = true,
                            questInfo_ = questInfo,
                            onClose_ = () =>
                            {
                                if (_onCloseUI != null)
                                {
                                    _onCloseUI();
                                }
                            }
                        };

                        OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_Quest, questUIOpenOption);
                    }
                }
            }
            catch
            {
            }

            return isQuestCompleted;
        }

        /// <summary>
        /// The input block set here is released in OnMapCharacterMoveEnd. The walk goes from the
        /// standing stage to the last opened stage, with the scroll following through
        /// OnMapCharacterMove.
        /// </summary>
        private void StartMoveCharacterAndLockMove(MapStageInfo _charStandingStageInfo, MapStageInfo _lastOpenedStageInfo, float delay)
        {
            Debug.LogWarningFormat("StartMoveCharacterAndLockMove() - uMapCharacter.Instance.StartMove()");
            OutGameUIManager.Instance.SetInputBlocker(true, false, this.name + "-StartMoveCharacterAndLockMove");
            mapCharacter_.StartMove(_charStandingStageInfo, _charStandingStageInfo.transform, _lastOpenedStageInfo.transform, delay,
                                    OnMapCharacterMove, OnMapCharacterMoveEnd);

            SoundManager.Instance.PlayFx("stage-open", false);
        }

        /// <summary>
        /// Keeps the scroll on the moving character. The exception is a standing stage at absolute
        /// index 1 or lower: there, positions with y below 0 do not move the scroll.
        /// </summary>
        private void OnMapCharacterMove(Vector3 _prePos, Vector3 _curPos)
        {
            int charStandingStageID = UserInfoManager.Instance.UserInfo.stageInfo_.CharStandingStageID_;

            int charStandingStageAbsIndex = 0;
            if (MapStageTable.Instance.IsMapStageDefined(charStandingStageID, out charStandingStageAbsIndex))
            {
                var moveAmount = _curPos - _prePos;

                if (charStandingStageAbsIndex <= 1)
                {
                    if (_curPos.y < 0.0f)
                    {
                        return;
                    }
                }

                Map.Instance.MoveScroll_TeleportWithGoalWorldPosition(mapCharacter_.transform.position);
            }
        }

        /// <summary>
        /// Ends the walk. It marks the character step done, releases the walk blocker and puts the
        /// current-stage marker on the last opened stage. If the standing stage was behind, it is
        /// advanced. A quest at the new standing stage then opens its start UI, which finishes init
        /// when it closes. Otherwise MapInitComplete runs at once.
        /// </summary>
        private void OnMapCharacterMoveEnd()
        {
            mapInitEffectDetailState_.isMapCharacterEnd_ = true;
            OutGameUIManager.Instance.SetInputBlocker(false, false, this.name + "-OnMapCharacterMoveEnd");

            int lastOpenedStageID = UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_;
            MapStageInfo lastOpenedStageInfo = Map.Instance.GetMapStageObject(lastOpenedStageID);

            currentStageEffect_.StartEffect(lastOpenedStageInfo.transform.position);

            bool isQuestComplete = false;
            if (UserInfoManager.Instance.UserInfo.stageInfo_.CharStandingStageID_ < lastOpenedStageID)
            {
                UserInfoManager.Instance.UserInfo.stageInfo_.CharStandingStageID_ = lastOpenedStageID;
                try
                {
                    MST_QUEST lastOpenedStageQuest = null;
                    // Uses the first quest master row with kind 0 at the new standing stage. A
                    // missing row throws into the empty catch, which leaves isQuestComplete false.
                    MST_QUEST charStandingStageQuest = DataManager.GetMST_QUEST_kind_location(0, UserInfoManager.Instance.UserInfo.stageInfo_.CharStandingStageID_)[0];
                    lastOpenedStageQuest = charStandingStageQuest;
                    if (charStandingStageQuest != null && UserInfoManager.Instance.UserInfo.questInfo_.IsUserQuest(lastOpenedStageQuest.id))
                    {
                        DisplayQuestStartUI(lastOpenedStageQuest.id);
                        isQuestComplete = true;
                    }
                }
                catch
                {
                }
            }

            Debug.Log("Map Friend ");
            // Friend characters for the last opened stage are set up after the player's character
            // has arrived.
            lastOpenedStageInfo.InitStageFriendMapCharacter();

            if (isQuestComplete == false)
            {
                MapInitComplete();
            }
        }

        /// <summary>
        /// Called only after IsUserQuest has confirmed _questID, so the dictionary lookup finds it.
        /// The quest is shown as not yet accepted.
        /// </summary>
        private void DisplayQuestStartUI(int _questID)
        {
            QuestInfo questInfo = UserInfoManager.Instance.UserInfo.questInfo_.DicUserQuestInfo_[_questID];
            QuestUIOpenOption openOption = new QuestUIOpenOption()
            {
                questInfo_ = questInfo,
                accepted_ = false,
                onClose_ = MapInitComplete
            };
            OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_Quest, openOption);
        }

        /// <summary>
        /// Ends the init sequence. It clears the input blocker under this tag and sets the static
        /// field directly, so the sub-flags keep their current values.
        /// </summary>
        public void MapInitComplete() 
        {
            OutGameUIManager.Instance.ClearInputBlocker(this.name + "-MapInitComplete");
            isAllMapInitEffectEnd_ = true;
        }

        /// <summary>
        /// Holds input for 1.3 s, then selects the last opened stage, opens the stage-ready UI, and
        /// keeps input blocked for another 0.5 s before clearing it.
        /// </summary>
        IEnumerator Co_OpenStageReadyUI_AfterCharMoveEnd()
        {
            OutGameUIManager.Instance.SetInputBlocker(true, false, this.name + "-Co_OpenStageReadyUI_AfterCharMoveEnd");
            yield return new WaitForSeconds(1.3f);
            StageManager.Instance.SelectLastOpenedStage();
            OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_StageReady, null);
            yield return new WaitForSeconds(0.5f);
            OutGameUIManager.Instance.ClearInputBlocker(this.name + "-Co_OpenStageReadyUI_AfterCharMoveEnd()");
            yield break;
        }

        public void OnClickBtn_Gacha()
        {
        }

        public void OnClickBtn_Character()
        {
        }

        public void OnClickBtn_Message()
        {
        }

        public void OnClickBtn_Achieve()
        {
        }

        /// <summary>
        /// Opens the friend popup on the invite tab, with heart sending as the second tab.
        /// </summary>
        public void OnClickBtn_Friend()
        {
            OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_Friend, new FriendUIOpenOption()
            {
                startTabType_ = suFriend.TabIndex.FriendInvite,
                secondTabType_ = suFriend.TabIndex.HeartSend
            });
        }

        /// <summary>
        /// Sends an app request through PlatformManager and waits for its callback. If the request
        /// succeeded and produced cached results, it tracks an Adjust event and passes the results
        /// to NetworkManager.InviteFriendFacebook.
        /// </summary>
        IEnumerator _coFBAppRequest()
        {
            List<string> listFBIds = new List<string>();
            bool successed = true;
            bool done = false;
            PlatformManager.Instance.FBAppRequest((bool ret) =>
            {
                done = true;
                successed = ret;
            });
            yield return new WaitUntil(() => {
                bool isOK = true;
                return done == isOK;
            });
            if (successed && PlatformManager.Instance.cashedAppRequestResult.Count > 0 )
            {
                com.adjust.sdk.Adjust.trackEvent(new com.adjust.sdk.AdjustEvent("ADJUST_EVENT_TOKEN"));
                Debug.Log("Adjust Tracked <<< ADJUST_EVENT_TOKEN >>>");
                NetworkManager.Instance.InviteFriendFacebook(PlatformManager.Instance.cashedAppRequestResult, (bool state) => {
                });
            }
        }

        public void OnClickBtn_Option()
        {
        }

        /// <summary>
        /// Picks the restore entry to show. It walks the table from the last row back, skips rows
        /// whose stage1 is beyond the last opened stage, and takes the first row whose reward_flag
        /// is 0. For example, with stage1 values 1, 11 and 21 and last opened stage 15, the row
        /// starting at 21 is skipped and the row at 11 is checked first. If every row is rewarded,
        /// the id stays 1.
        /// </summary>
        public void OnClickBtn_Restore()
        {
            int restoreTableID = 1;
            var restoreTableList = DataManager.Getmst_village_restores();
            for (int i = restoreTableList.Length - 1; i >= 0; --i)
            {
                var data = restoreTableList[i];
                if (data.stage1 > UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_)
                {
                    continue;
                }

                var recievedData = UserInfoManager.Instance.UserInfo.villageRestoreInfo_.GetTotalVillageRestoreInfo(data.id);
                if (recievedData.reward_flag == 0)
                {
                    restoreTableID = data.id;
                    break;
                }
            }

            OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_BuildingRestoreInfoPopup, new BuildingRestoreInfoPopupUIOpenOption() { restoreTableID_ = restoreTableID });
        }

        /// <summary>
        /// A stage without a master row (the lookup throws into the empty catch) is logged and
        /// ignored. Otherwise StageManager handles the selection.
        /// </summary>
        public void OnClickStageBtn(MapStageInfo _stageInfo)
        {
            mst_stage mstStage = null;
            try
            {
                mstStage = DataManager.Getmst_stage_stage_index(_stageInfo.stageId)[0];
            }
            catch
            {
            }

            if (mstStage == null)
            {
                Debug.LogFormat("muMainMenu - OnClickStageBtn() : No StageInfo, StageNum = {0}", _stageInfo.stageId);
                return;
            }

            StageManager.Instance.OnSelectStage(_stageInfo);
        }

        public void OnClickGooglePlayBtn()
        {
        }

        public void OnClickGameCenterBtn()
        {
        }

        /// <summary>
        /// Shows the attendance popup for any response type, unlike the popup chain, which shows it
        /// only for Recieve. The reward popup follows only for Recieve, and nothing continues after
        /// it.
        /// </summary>
        public void OnClickAttendanceEventBtn()
        {
            DelegateSet<cs_attendance_event_info_c> del = DelegateSet<cs_attendance_event_info_c>.ErrorNDataDel(UserInfoManager.Instance.SetAttendanceEventInfo);
            del.AddCompleteDataDel((cs_attendance_event_info_c data) =>
            {
                OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_AttendanceEvent, new AttendanceEventPopupData()
                {
                    recievedEventInfo_ = data
                }).onClosed_ = () =>
                {
                    UserInfoManager.Instance.UserInfo.attendanceEventInfo_.SetAlreadyDisplayed();
                    if (data.type == (int)EveryPangPacket.Packet.Define.ServerDefine.AttendanceEventInfoType.Recieve)
                    {
                        var mstData = DataManager.Getmst_attendance_event_day_id_event_id(data.num, data.event_id)[0];
                        GoodsData rewardItem = new GoodsData(mstData.goods_type, mstData.goods_price, mstData.goods_vol);
                        string title = StringLocalUtil.GetStrTable("event_reward_title");
                        OutGameUIManager.Instance.ItemGetPopUp(rewardItem, new mail_box_info() { goods_type = (int)rewardItem.goods_type, goods_price = (int)rewardItem.goods_price, goods_vol = (int)rewardItem.goods_vol }, title, null);
                    }
                };
            });
            WWWRequest.Requestattendance_event_info(del);
        }

        IEnumerator InitNextAdsTime()
        {
            yield break;
        }

        /// <summary>
        /// Both ad buttons are hidden on every open.
        /// </summary>
        private void UpdateAdsButton()
        {
            showVideoAdsBtn_.SetActive(false);
            waitingAdsBtn_.SetActive(false);

        }

        void UpdateMeButton()
        {
            // The parent name has to match the scene hierarchy exactly. While the character sits
            // under FloatingObjectRoot, the me button is forced visible; otherwise it is
            // initialised.
            if (mapCharacter_.transCharPos_.parent.name == "FloatingObjectRoot")
            {
                meButton.ChangeShowState(true);
            }
            else
            {
                meButton.Init();
            }
        }

        public void OnClickShowVideoAdsBtn()
        {
        }

        void showAds()
        {

        }

        // 스테이지 친구들 펼치기
        public void OnClickPlayerPicture(MapStageInfo _stageInfo, uMapCharacter _mapCharacter)
        {
            // With no friends at the stage, a click opens the player's own info. With exactly one
            // friend and a click on someone else's character, it opens that friend's info.
            // Otherwise, the first click fans the friends out and records the stage for
            // collapsing, and a click while expanded opens the clicked character's info.
            if (_stageInfo.DicResultStageFriendInfo_.Count <= 0)
            {
                Debug.Log("OnClickPlayerPicture() - Show Player Info");
                OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_UserInfo, new UserInfoUIOpenOption()
                {
                    uid_ = UserInfoManager.Instance.uid
                });
            }
            else if (_stageInfo.DicResultStageFriendInfo_.Count == 1 && 
                     UserInfoManager.Instance.uid != _mapCharacter.OwnerPlayerUniqueID_)
            {
                Debug.LogFormat("OnClickPlayerPicture() - Show Friend Info, uid : {0}", _mapCharacter.OwnerPlayerUniqueID_);
                OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_UserInfo, new UserInfoUIOpenOption()
                {
                    uid_ = _mapCharacter.OwnerPlayerUniqueID_
                });
            }
            else
            {
                if (_stageInfo.isStageFriendExpanded_ == false)
                {
                    _stageInfo.isStageFriendExpanded_ = true;
                    _stageInfo.ExpandStageFriend();

                    stageFriendExpandedStageInfoList_.Add(_stageInfo);
                }
                else
                {
                    Debug.LogFormat("OnClickPlayerPicture() - Show Friend Info, uid : {0}", _mapCharacter.OwnerPlayerUniqueID_);
                    OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_UserInfo, new UserInfoUIOpenOption()
                    {
                        uid_ = _mapCharacter.OwnerPlayerUniqueID_
                    });
                }
            }
        }

        /// <summary>
        /// Public, so other code can collapse every expanded stage.
        /// </summary>
        public void DoContractStageFriend()
        {
            for (int i = 0; i < stageFriendExpandedStageInfoList_.Count; ++i)
            {
                MapStageInfo mapStageInfo = stageFriendExpandedStageInfoList_[i];
                mapStageInfo.isStageFriendExpanded_ = false;
                mapStageInfo.ContractStageFriend();
            }
            stageFriendExpandedStageInfoList_.Clear();
        }

        /// <summary>
        /// On a left-button release, casts a ray through UICamera.mainCamera against all physics
        /// colliders under the pointer. A hit whose parent has a uMapCharacterPicture leaves the
        /// expansion for OnClickPlayerPicture to handle; any other release collapses all expanded
        /// stages.
        /// </summary>
        private void CheckContractStageFriend()
        {
            if (!Input.GetMouseButtonUp(0))
            {
                return;
            }

            Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit[] hits = Physics.RaycastAll(ray);

            for (int i = 0; i < hits.Length; ++i)
            {
                if (hits[i].collider.transform.parent != null &&
                  hits[i].collider.transform.parent.GetComponent<uMapCharacterPicture>() != null)
                {
                    return;
                }
            }
            DoContractStageFriend();
        }

        /// <summary>
        /// Plays the congratulation sound, then opens the popup. _eventClosed runs when the popup
        /// closes.
        /// </summary>
        void ShowFirstChapterRewardPopup(System.Action _eventClosed)
        {
            SoundManager.Instance.PlayFx("congratulation", false);
            OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_FirstChapterReward, null).onClosed_ = _eventClosed;
        }

        /// <summary>
        /// The pair of sub-flags held in mapInitEffectDetailState_. The IsAllMapInitEffectEnd_
        /// setter writes both at once.
        /// </summary>
        private class MapInitEffectDefailState
        {
            public bool isMapCharacterEnd_;
            public bool isMapStageEffectEnd_;
        }
    }
}
