/*
 * Keeps the signed-in player's state on the client. One scene component, reached through the
 * static Instance, takes the server's response packets (login, stage start and end, quests, mail,
 * goods, characters, events) and writes them into a single UserInfo object made of per-topic
 * sub-objects, which other code then reads. InitUserinfo loads the local settings and starts three
 * coroutines that poll quest, mail and heart-recharge timers every 0.1 seconds. Currency and item
 * changes go through the UpdateGoods overloads into Goods or the item table. A few counters and
 * timestamps are stored through SaveLocalUtil under fixed string keys.
 */
using UnityEngine;
using System.Collections;
using MyData.Data;
using System;
using EveryPang.ObnenixPlatform;

namespace EveryPang.OutGame
{
    /// <summary>
    /// Groups the hooks a caller can attach when opening a main UI; any field left unassigned stays
    /// null.
    /// </summary>
    public class OpenMainUICallback
    {
        public Action onOpened_; // !< 열린 후 실행
        public Action onBeforeOpened_; //!< 열리기 직전에 실행
        public Action onFadeIn_; //!< Fade In 될때 실행
    }

    /// <summary>
    /// Hooks for closing a main UI, matching OpenMainUICallback.
    /// </summary>
    public class CloseMainUICallback
    {
        public Action onClosed_; // !< 닫힌 후 실행
        public Action onBeforeClosed; //!< 닫히기 직전에 실행 SubUI->MainUI에 사용됨.
    }

    /// <summary>
    /// The Sub UI and popup callback classes below each carry one Action for the open or close
    /// event.
    /// </summary>
    public class OpenSubUICallback
    {
        public Action onOpened_;
    }

    public class CloseSubUICallback
    {
        public Action onClosed_;
    }

    public class OpenPopupUiCallback
    {
        public Action onOpened_;
    }

    public class ClosePopupUiCallback
    {
        public Action onClosed_;
    }

    /// <summary>
    /// Owns the one UserInfo instance and exposes update methods that map server packet fields onto
    /// it; most methods are thin forwards to a sub-object of UserInfo.
    /// </summary>
    public class UserInfoManager : MonoBehaviour, IUserInfo
    {
        [SerializeField]
        private TestSetting testSetting_ = new TestSetting();

        /// <summary>
        /// Falls back to FindObjectOfType when the static is empty, so a caller that runs before
        /// this component's Awake still finds it in a loaded scene; returns null if no such
        /// component exists.
        /// </summary>
        public static UserInfoManager Instance
        {
            get
            {
                if (instance_ == null)
                {
                    instance_ = FindObjectOfType<UserInfoManager>();
                }

                return instance_;
            }
        }

        /// <summary>
        /// Set in Awake and cleared in OnDestroy; methods that use instance_ directly instead of
        /// Instance skip the lazy lookup, so they rely on Awake having run first.
        /// </summary>
        private static UserInfoManager instance_ = null;

        /// <summary>
        /// Makes UpdateAppExcutionCount raise the stored count at most once for the life of this
        /// component, even if InitUId is called again.
        /// </summary>
        private bool isAlreadyUpdatedAppExcutionCount_ = false;

        private quest_info[] cachingQuestInfos = null;
        private stage_info[] cachingStageInfos = null;
        private friend_ranking_info[] cachingFriendRankingInfos = null;
        private char_info[] cachingCharInfos = null;
        private item_info[] cachingItemInfos = null;
        private mail_box_info[] cachingMailInfos = null;
        private cs_game_end_c cachingLastStageEndData;

        /// <summary>
        /// Every setter writes into this object and it is never reassigned, so a reference obtained
        /// through the UserInfo property stays current.
        /// </summary>
        private UserInfo userInfo_ = new UserInfo();

        public int ukey { get; private set; }
        public int uid { get; private set; }
        public string NickName { get; private set; } // !< 플레이어(유저)의 닉네임
        public int SelectCharIDX { get; private set; } // !< 플레이어의 선택된 캐릭터의 ID
        /// <summary>
        /// Derived from SelectCharIDX by a lookup in characterInfo; it is recomputed only in
        /// SetChangeCharIndex and UpdateTotalCharacterInfos, so after InitSelectCharIndex or
        /// SetObnenixLogin it keeps its old value until character info arrives.
        /// </summary>
        public int SelectCharMIDX { get; private set; } // !< 플레이어의 선택된 캐릭터 
        public string StageStartKey { get; private set; } // !< 스테이지를 시작할때 받아오며 진행에 필요
        public int LastPlayStageId { get; private set; }
        public int Kakaoinvitecount { get; set; }
        [HideInInspector]
        public bool isBeforeFirstLogin_ = true; //!< 첫 로그인인지 아닌지? 서버에서만 사용중, 현재 클라엔 사용안함.
        

        /// <summary>
        /// Loads the default picture from ResourceManager on each call; nothing is cached here.
        /// </summary>
        public Texture GetFakePicture()
        {
            Texture temp = ResourceManager.Instance.LoadDefaultPicture();
            return temp;
        }

        /// <summary>
        /// Assigns unconditionally, so if two of these components exist the one whose Awake ran
        /// last becomes the Instance.
        /// </summary>
        void Awake()
        {
            instance_ = this;
        }

        /// <summary>
        /// Each call starts three more endless coroutines; they end only when this GameObject is
        /// destroyed or deactivated, so calling this twice doubles the polling.
        /// </summary>
        public void InitUserinfo()
        {
            userInfo_.settingInfo_.LoadInfoFromLLocal();
            StartCoroutine(Co_StartCheckQuestTimeEnd(0.1f));
            StartCoroutine(Co_StartCheckMailTimeEnd(0.1f));
            StartCoroutine(Co_StartCheckHeartRechargeTimeEnd(0.1f));
        }

        /// <summary>
        /// Loops forever, checking quest expiry and then waiting; WaitForSeconds uses scaled time,
        /// so with Time.timeScale at 0 the loop stops after its first check.
        /// </summary>
        IEnumerator Co_StartCheckQuestTimeEnd(float _repeatDelay)
        {
            while (true)
            {
                userInfo_.questInfo_.CheckTimeEnd();

                yield return new WaitForSeconds(_repeatDelay);
            }
        }

        /// <summary>
        /// Same polling pattern as the quest loop, applied to mail expiry.
        /// </summary>
        IEnumerator Co_StartCheckMailTimeEnd(float _repeatDelay)
        {
            while (true)
            {
                userInfo_.mailInfo.CheckTimeEnd();

                yield return new WaitForSeconds(_repeatDelay);
            }
        }

        /// <summary>
        /// Same polling pattern, letting Goods refresh the heart recharge state.
        /// </summary>
        IEnumerator Co_StartCheckHeartRechargeTimeEnd(float _repeatDelay)
        {
            while (true)
            {
                userInfo_.goodsInfo.UpdateHeartRechargeTimeEnd();
                yield return new WaitForSeconds(_repeatDelay);
            }
        }

        /// <summary>
        /// Clearing the static makes the next Instance access search the scene again instead of
        /// holding a destroyed component.
        /// </summary>
        void OnDestroy()
        {
            instance_ = null;
        }
        
        public UserInfo UserInfo
        {
            get
            {
                return userInfo_;
            }
        }

        /// <summary>
        /// These pass-through properties read the live sub-objects on each access; none of them
        /// copies data.
        /// </summary>
        public GameFriendInfo GameFriend { get { return this.UserInfo.GameFriendInfo; } }

        public UserMailInfo MailInfo { get { return this.UserInfo.mailInfo; } }

        public MonthlyInfo MonthlyInfo { get { return this.UserInfo.monthlyInfo; } }

        public OnceInappItemInfo OnceInappInfo { get { return this.UserInfo.onceInappInfo; } }

        public PackageRemainTime PackageRemainTime { get { return this.UserInfo.packageRemainTime; } }

        public EtcInfo EtcInfo { get { return this.UserInfo.etcInfo; } }

        #region UpdateUserInfo

        /// <summary>
        /// Keeps the last opened stage from going down: with the stored value at 30, an argument of
        /// 25 is ignored and 31 replaces it. InitLastOpenStageID and SetStageInfo write the field
        /// directly and can lower it.
        /// </summary>
        public void UpdateUserInfo_LastOpenedStageID(int _lastOpenedStageID)
        {
            if(_lastOpenedStageID < userInfo_.stageInfo_.lastOpenedStageID_)
                return;

            userInfo_.stageInfo_.lastOpenedStageID_ = _lastOpenedStageID;
        }

        /// <summary>
        /// Zero maps to false; any other value, negative ones included, maps to true.
        /// </summary>
        public void UpdateUserInfo_BeforeFirstLogin(int _isBeforeFirstLogin)
        {
            isBeforeFirstLogin_ = _isBeforeFirstLogin == 0 ? false : true;
        }

        public void SetSpecialPriceBuyInfo_(specialprice_buy_info[] _specialPriceBuyInfo)
        {
            UserInfo.noticeInfo_.SetSpecialPricePossibleToBuyInfo(_specialPriceBuyInfo);
        }

        public void SetReviewInfo(int _info)
        {
            this.UserInfo.reviewInfo_.SetInfo(_info);
        }

        /// <summary>
        /// Returns false if the popup was already shown on the current UTC calendar day. Otherwise
        /// it returns true while the stored display count is below the configured cap, and after
        /// that only when enough whole days have passed since the last display. If nothing was
        /// stored, the day count stays 0.
        /// </summary>
        public bool ShouldShowInvitePopup()
        {
            string lastPopupDisplayDateTimeString = string.Empty;
            SaveLocalUtil.GetValue("LastInvitePopupDislplayDateTimeKey", out lastPopupDisplayDateTimeString, string.Empty);
            int daysFromLastPopupDisplayDateTime = 0;

            if (!string.IsNullOrEmpty(lastPopupDisplayDateTimeString))
            {
                DateTime lastPopupDisplayDateTime = new DateTime();
                // If parsing fails, the value stays at DateTime.MinValue, so the same-day test
                // fails and the day difference becomes very large.
                DateTime.TryParse(lastPopupDisplayDateTimeString, out lastPopupDisplayDateTime);

                DateTime curDateTime = DateTime.UtcNow;

                if (lastPopupDisplayDateTime.Year == curDateTime.Year
                    && lastPopupDisplayDateTime.Month == curDateTime.Month
                    && lastPopupDisplayDateTime.Day == curDateTime.Day)
                {
                    return false;
                }

                // Truncates toward zero. With the cap already reached, a last display 2.5 days ago
                // and a cycle of 2, the result is 2, and 2 >= 2 returns true; at 1.9 days the
                // result is 1 and the method returns false.
                daysFromLastPopupDisplayDateTime = (int)(curDateTime - lastPopupDisplayDateTime).TotalDays;
            }

            int alreadyDisplayedCount = 0;
            SaveLocalUtil.GetValue("InvitePopupDisplayedCountKey", out alreadyDisplayedCount, 0);
            
            if (alreadyDisplayedCount < DataManager.GetMST_CONFIG(1).invite_popup)
            {
                // 총 보여질 수 있는 횟수보다 적음
                return true;
            }

            if (daysFromLastPopupDisplayDateTime >= DataManager.GetMST_CONFIG(0).invite_popup_cycle)
            {
                // 마지막으로 보여진 시점으로 부터 팝업이 표시될 주기가 지남.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Counterpart of ShouldShowInvitePopup, writing the same two keys: it increments the
        /// stored count (0 becomes 1 on first use) and records the current UTC time as the last
        /// display.
        /// </summary>
        public void SetAlreadyDisplayedInvitePopup()
        {
            int alreadyDisplayedCount = 0;
            SaveLocalUtil.GetValue("InvitePopupDisplayedCountKey", out alreadyDisplayedCount, 0);
            SaveLocalUtil.SaveValue("InvitePopupDisplayedCountKey", ++alreadyDisplayedCount);

            string newPopupDisplayDateTimeString = DateTime.UtcNow.ToString();
            SaveLocalUtil.SaveValue("LastInvitePopupDislplayDateTimeKey", newPopupDisplayDateTimeString);
        }

        /// <summary>
        /// Applies a stage clear in this order: raise the last opened stage, take a snapshot of the
        /// stage's earlier record, apply the server's stage and village data, and choose the
        /// current cleared record. It then writes goods, hearts, quests, characters, pieces and
        /// mail, and finally sets the popup and effect flags that the UI reads later.
        /// </summary>
        public void OnStageSuccess(int _stageID, int _clearGrade, cs_game_end_c _recievedServerData)
        {
            int recievedServerData_LastStageID = _recievedServerData.stage_max;

            // A stage_max of 0 or less is treated as absent and leaves the last opened stage
            // unchanged.
            if (recievedServerData_LastStageID > 0)
                UpdateUserInfo_LastOpenedStageID(recievedServerData_LastStageID);

            // Before Clear 에서는 기존의 Stage Info를 들고있다가 After Clear 에서 갱신될 때 이벤트를 보낸다.
            stage_info oldStageInfo = UserStageInfo.NULL_StageInfo;

            if (userInfo_.stageInfo_.IsStageAlreadyCleared(_stageID))
                oldStageInfo = userInfo_.stageInfo_.dicStageInfo_[_stageID];

            // The before-update snapshot is stored only while stageSucceedCount is 0; otherwise
            // the value already in place is kept.
            if(this.UserInfo.stageInfo_.stageSucceedCount == 0)
                userInfo_.stageInfo_.curClearedStageInfo_BeforeUpdate_ = oldStageInfo;

            userInfo_.stageInfo_.UpdateStageInfo(_recievedServerData.stage_info, true);
            userInfo_.villageRestoreInfo_.UpdateTotalVillageRestoreInfo(_recievedServerData.village_restore_info);
           
            // If the server sends no stage records, the current cleared record falls back to the
            // snapshot, which may be the sentinel.
            if (_recievedServerData.stage_info.Length > 0)
                userInfo_.stageInfo_.curClearedStageInfo_ = _recievedServerData.stage_info[0];
            else
                userInfo_.stageInfo_.curClearedStageInfo_ = oldStageInfo;

            // final_goods_info는 게임 시작시 재화 개수(게임 시작 클릭시 차감되는 하트 정보가 반영된 숫자)를 가지고 있으나
            // 게임 종료시 보상으로 받은 재화(이미 재화 개수가 반영된 value). 따라서, 해당 정보는 current_goods_info로 보낸다.
            UpdateGoods(_recievedServerData.final_goods_info);
            userInfo_.goodsInfo.SetHeartRechargeTime(_recievedServerData.heart_time);
            userInfo_.questInfo_.AddOrUpdateQuestInfo(_recievedServerData.quest_info);
            

            UpdateCharacterInfos(_recievedServerData.char_info);

            userInfo_.characterPuzzleInfo.UpdatePuzzleInfos(_recievedServerData.char_piece, _recievedServerData.char_piece_idx);
            userInfo_.mailInfo.AddOrUpdateMailInfo(_recievedServerData.mail_box_info);

            // 스테이지 1-20 첫 클리어시
            mst_stage[] mst_stages = DataManager.Getmst_stage_chapter_index(1);
            mst_stage lastStage = mst_stages[mst_stages.Length - 1];
            int lastStageID = lastStage.stage_index;
            // True only for a first clear, when no earlier record was found, and only when the
            // cleared stage is that last stage of chapter 1.
            if (oldStageInfo == UserStageInfo.NULL_StageInfo
                && _stageID == lastStageID)
            {
                userInfo_.stageInfo_.shouldShowFirstChapterRewardPopup_ = true;
            }

            // Runs after villageRestoreInfo_ and curClearedStageInfo_ have been updated, since its
            // checks compare against the stage just cleared.
            CheckShouldShowMapRestoreEffect();
        }

        /// <summary>
        /// A failed stage only resets the heart count and recharge time and merges mail; stage,
        /// quest and character data are not touched.
        /// </summary>
        public void OnStageFail(cs_game_end_c _recievedServerData)
        {
            this.UserInfo.goodsInfo.SetGoodsCount(eGoodsType.Heart, _recievedServerData.heart);
            this.UserInfo.goodsInfo.SetHeartRechargeTime(_recievedServerData.heart_time);
            userInfo_.mailInfo.AddOrUpdateMailInfo(_recievedServerData.mail_box_info);

            // The map-restore check runs only if a success was already counted, because its
            // comparisons depend on a current cleared stage being set.
            if (this.UserInfo.stageInfo_.stageSucceedCount > 0)
                CheckShouldShowMapRestoreEffect();
        }

        /// <summary>
        /// Only ever sets the flag to true; nothing in this method clears it, so whoever shows the
        /// effect must reset it.
        /// </summary>
        void CheckShouldShowMapRestoreEffect()
        {
            bool isGotNewGoldMedalFromCurClearedStage = userInfo_.villageRestoreInfo_.IsGotNewGoldMedalFromCurClearedStage();
            bool isGotNewResourceFromCurClearedStage = userInfo_.villageRestoreInfo_.IsGotNewResourceFromCurClearedStage();

            if (isGotNewGoldMedalFromCurClearedStage
                || isGotNewResourceFromCurClearedStage)
            {
                userInfo_.villageRestoreInfo_.isShouldShowMapRestoreEFfect_ = true;
            }
        }
        #region Quest

        /// <summary>
        /// Each part is applied only when the server sent a non-empty array, so missing fields
        /// leave the current quests and goods unchanged.
        /// </summary>
        public void OnRecieveQuestReward(cs_quest_reward_c _recievedServerData)
        {
            if (_recievedServerData.quest_info != null && _recievedServerData.quest_info.Length > 0)
                userInfo_.questInfo_.AddOrUpdateQuestInfo(_recievedServerData.quest_info);

            if (_recievedServerData.final_goods_info != null && _recievedServerData.final_goods_info.Length > 0)
                UpdateGoods(_recievedServerData);
        }

        #endregion

        /// <summary>
        /// Writes directly and skips the no-decrease check in UpdateUserInfo_LastOpenedStageID.
        /// </summary>
        public void InitLastOpenStageID(int stageindex)
        {
            this.UserInfo.stageInfo_.lastOpenedStageID_ = stageindex;
        }

        public void SetStandStageID(int stageindex)
        {
            this.UserInfo.stageInfo_.CharStandingStageID_ = stageindex;
        }

        /// <summary>
        /// Replaces the whole character set and then re-derives SelectCharMIDX from the current
        /// SelectCharIDX; a null or empty array is ignored, so the previous set stays.
        /// </summary>
        public void UpdateTotalCharacterInfos(char_info[] chardatas)
        {
            if (chardatas == null || chardatas.Length <= 0)
            {
                return;
            }

            this.UserInfo.characterInfo.SetCharacterInfos(chardatas);

            //ukeyd와 charinfo들은 무조건 묶임
            SelectCharMIDX = SearchIDXToMIDX(SelectCharIDX);
        }

        /// <summary>
        /// Merges into the existing set rather than replacing it; null or empty input is ignored.
        /// </summary>
        public void UpdateCharacterInfos(char_info[] chardatas)
        {
            if (chardatas == null || chardatas.Length <= 0)
            {
                return;
            }

            instance_.userInfo_.characterInfo.AddOrUpdateCharacterInfo(chardatas);
        }


        public void InitUKey(int key)
        {
            ukey = key;
        }

        /// <summary>
        /// Stores the UID locally and then counts an app execution, which takes effect only on the
        /// first call in this component's life.
        /// </summary>
        public void InitUId(int id)
        {
            uid = id;
            SaveLocalUtil.SaveValue("UID", uid);

            UpdateAppExcutionCount();
        }

        /// <summary>
        /// Read, add one and save: with 4 stored, 5 is saved and logged; a second call in the same
        /// session returns at the guard and saves nothing.
        /// </summary>
        public void UpdateAppExcutionCount()
        {
            if(isAlreadyUpdatedAppExcutionCount_ == true)
                return;
            
            isAlreadyUpdatedAppExcutionCount_ = true;

            int savedAppExcutionCount = 0;
            SaveLocalUtil.GetValue("AppExecutionCountSaveKey", out savedAppExcutionCount, 0);
            savedAppExcutionCount += 1;
            SaveLocalUtil.SaveValue("AppExecutionCountSaveKey", savedAppExcutionCount);

            Debug.LogFormat("UpdateAppExcutionCount : <color=green>{0}</color>", savedAppExcutionCount);
        }

        public void InitNickName(string nickname)
        {
            NickName = nickname;
        }

        public void SetStageStartKey(string stagestartkey)
        {
            StageStartKey = stagestartkey;
        }

        public void SetLastPlayStageID(int stageID)
        {
            LastPlayStageId = stageID;
        }

        /// <summary>
        /// Unlike SetChangeCharIndex, this leaves SelectCharMIDX unchanged.
        /// </summary>
        public void InitSelectCharIndex(int charindex)
        {
            SelectCharIDX = charindex;
        }

        public void SetChangeCharIndex(int charindex)
        {
            SelectCharIDX = charindex;
            SelectCharMIDX = SearchIDXToMIDX(SelectCharIDX);
        }

        /// <summary>
        /// Overwrites each currency with the absolute count from the login packet; the two login
        /// overloads use the same field-to-type mapping.
        /// </summary>
        public void UpdateGoods(cs_obnenix_login_c logindata)
        {
            this.UserInfo.goodsInfo.SetGoodsCount(eGoodsType.Gold, logindata.gold);
            this.UserInfo.goodsInfo.SetGoodsCount(eGoodsType.Ruby, logindata.ruby);
            this.UserInfo.goodsInfo.SetGoodsCount(eGoodsType.Heart, logindata.heart);
            this.UserInfo.goodsInfo.SetGoodsCount(eGoodsType.CouponNormal, logindata.ticket_normal);
            this.UserInfo.goodsInfo.SetGoodsCount(eGoodsType.CouponPremium, logindata.ticket_premium);
            this.UserInfo.goodsInfo.SetGoodsCount(eGoodsType.CapsuleTicket, logindata.ticket_capsule);
        }

        public void UpdateGoods(cs_login_c logindata)
        {
            this.UserInfo.goodsInfo.SetGoodsCount(eGoodsType.Gold, logindata.gold);
            this.UserInfo.goodsInfo.SetGoodsCount(eGoodsType.Ruby, logindata.ruby);
            this.UserInfo.goodsInfo.SetGoodsCount(eGoodsType.Heart, logindata.heart);
            this.UserInfo.goodsInfo.SetGoodsCount(eGoodsType.CouponNormal, logindata.ticket_normal);
            this.UserInfo.goodsInfo.SetGoodsCount(eGoodsType.CouponPremium, logindata.ticket_premium);
            this.UserInfo.goodsInfo.SetGoodsCount(eGoodsType.CapsuleTicket, logindata.ticket_capsule);
        }

        /// <summary>
        /// Each entry's goods_type is cast to eGoodsType, and goods_price and goods_vol are passed
        /// on as the ID and the count to UpdateGoods(eGoodsType, int, int).
        /// </summary>
        public void UpdateGoods(cs_quest_reward_c questReward)
        {
            if (questReward.final_goods_info == null || questReward.final_goods_info.Length <= 0)
                return;

            for (int i = 0; i < questReward.final_goods_info.Length; ++i)
            {
                final_goods_info goodsInfo = questReward.final_goods_info[i];
                UpdateGoods((eGoodsType)goodsInfo.goods_type, goodsInfo.goods_price, goodsInfo.goods_vol);
            }
        }

        /// <summary>
        /// Same loop as the quest-reward overload, for a bare array; null or empty input does
        /// nothing.
        /// </summary>
        public void UpdateGoods(final_goods_info[] _finalGoodsInfoList)
        {
            if (_finalGoodsInfoList == null || _finalGoodsInfoList.Length <= 0)
                return;

            for (int i = 0; i < _finalGoodsInfoList.Length; ++i)
            {
                final_goods_info goodsInfo = _finalGoodsInfoList[i];
                UpdateGoods((eGoodsType)goodsInfo.goods_type, goodsInfo.goods_price, goodsInfo.goods_vol);
            }
        }

        public void UpdateAdReward(cs_ad_reward_c _adReward)
        {
            if (_adReward == null)
                return;
        }

        /// <summary>
        /// An ID of 0 or less means a currency, and its count is set to the absolute value. A
        /// positive ID changes state only for Item, where the item table entry is set: Item with ID
        /// 1001 and count 3 gives SetItemTable(1001, 3). Other types with a positive ID leave
        /// everything unchanged.
        /// </summary>
        public void UpdateGoods(eGoodsType _goodsType, int _goodsID, int _goodsCount)
        {
            if (_goodsID <= 0)
            {
                this.UserInfo.goodsInfo.SetGoodsCount(_goodsType, _goodsCount);
            }
            else
            {
                switch (_goodsType)
                {
                    case eGoodsType.CouponClassFix:
                        break;
                    case eGoodsType.Character:
                        break;
                    case eGoodsType.Item:
                        this.UserInfo.itemInfo.SetItemTable(_goodsID, _goodsCount);
                        break;
                }
            }
        }

        public void SetFreeCapsuleRemainTime(int _remainTimeSecond)
        {
            userInfo_.goodsInfo.SetNextFreeLuckyCapsuleGetTime(_remainTimeSecond);
        }

        public void SetTutorialClear(int _clearFlag)
        {
            // Any nonzero flag marks the whole tutorial as cleared.
            userInfo_.tutorialInfo_.isTotalTutorialCleared_ = _clearFlag == 0 ? false : true;
        }

        
        #endregion UpdateUserInfo

        #region Character
        /// <summary>
        /// Maps a character index to its master index by looking up the character record in
        /// characterInfo.
        /// </summary>
        public int SearchIDXToMIDX(int charidx)
        {
            return SearchCharInfoFromIDX(charidx).char_midx;
        }

        public char_info SearchCharInfoFromIDX(int charidx)
        {
            return this.UserInfo.characterInfo.SearchCharInfoFromIdx(charidx);
        }

        /// <summary>
        /// Checks by master index, not by the per-player index used in SearchCharInfoFromIDX.
        /// </summary>
        public bool IsHaveMIDX(int charmidx)
        {
            return this.UserInfo.characterInfo.ContainMIDX(charmidx);
        }
        #endregion Character

        public void UpdateInviteFriend(cs_friend_invite_list_c data)
        {
        
        }

        /// <summary>
        /// Keeps the packet object itself as the invite reward info; later changes to that packet
        /// are visible through GameFriendInfo.
        /// </summary>
        public void UpdateInviteReward(cs_friend_invite_reward_info_c data)
        {
            userInfo_.GameFriendInfo.inviterewardinfo = data;
        }

        public void OnStartStage()
        {
            // 씬이 넘어갈 때 까지 애니메이션 효과를 재생한다.
            muMainMenu.IsAllMapInitEffectEnd_ = true;
            // Runs after the static muMainMenu flag is set, so the menu's flag is already in place
            // when stage info reacts to the start.
            this.UserInfo.stageInfo_.OnStartStage();
        }

        public void UpdateNoticeInfo(cs_image_notice_info_c data)
        {
            this.UserInfo.noticeInfo_.UpdateNoticeInfo(data.notice_list);
        }

        public void SetHeartRechargeTime(int _refillRemainSecond)
        {
            this.UserInfo.goodsInfo.SetHeartRechargeTime(_refillRemainSecond);
        }

        /// <summary>
        /// Applies a village reward in full: restore state, character pieces, characters, quests
        /// and then goods.
        /// </summary>
        public void UpdateVillageRewardInfo(cs_village_reward_req_c data)
        {
            this.UserInfo.villageRestoreInfo_.OnGetVillageReward(data);
            this.UserInfo.characterPuzzleInfo.UpdatePuzzleInfos(data.char_piece, data.char_piece_idx);
            this.UserInfo.characterInfo.AddOrUpdateCharacterInfo(data.char_info);
            this.UserInfo.questInfo_.AddOrUpdateQuestInfo(data.quest_info);
            UpdateGoods(data.final_goods_info);
        }

        public void SetUnlimitHeartTime(int _remainTimeSecond)
        {
            this.UserInfo.goodsInfo.SetUnlimitHeartTime(_remainTimeSecond);
        }

        #region Facebook
        /// <summary>
        /// Adds mail and sets the first-login flag from the packet; this uses instance_, so it
        /// depends on Awake having run.
        /// </summary>
        public void SetFacebookLoginInfo(cs_facebook_login_c _data)
        {
            instance_.userInfo_.mailInfo.AddOrUpdateMailInfo(_data.mail_box_info);
            instance_.UpdateUserInfo_BeforeFirstLogin(_data.first);
        }

        /// <summary>
        /// Logging out always sets the first-login flag to false.
        /// </summary>
        public void SetFacebookLogoutInfo(cs_facebook_logout_c _data)
        {
            instance_.UpdateUserInfo_BeforeFirstLogin(0);
        }
        #endregion

        #region Special GetStage
        public void AddSpecialGetStage(int stageidx)
        {
            this.UserInfo.specialGetStage.AddSpecialStage(stageidx);
        }

        public bool IsSpecialGetStage(int stageidx)
        {
            return this.UserInfo.specialGetStage.IsStageGetStage(stageidx);
        }

        public System.Collections.Generic.List<int> AllSpecialGetStageIdList()
        {
            return this.UserInfo.specialGetStage.SpecialGetStageIdList;
        }
        #endregion

        #region Set/Update info (SocketUIManager에서 이동)

        #region 로그인
        /// <summary>
        /// Writes the identity fields directly and then forwards the other values to the setters.
        /// stage_max seeds three fields at once: the standing stage, the last opened stage
        /// (skipping the no-decrease check) and the last played stage. SelectCharMIDX is not
        /// derived here; it follows when SetCharacterInfo supplies the characters.
        /// </summary>
        public void SetObnenixLogin(cs_obnenix_login_c data)
        {
            uid = data.uid;
            ukey = data.ukey;
            NickName = data.fb_name;
            SelectCharIDX = data.char_idx;
            Kakaoinvitecount = data.obnenix_invite_count;
            userInfo_.stageInfo_.totalGoldMedalCount_ = data.total_gold;

            Instance.UpdateGoods(data);
            Instance.SetHeartRechargeTime(data.heart_time);
            Instance.SetStandStageID(data.stage_max); //usermapinfo
            Instance.InitLastOpenStageID(data.stage_max); //user_stage_info
            Instance.SetLastPlayStageID(data.stage_max);
            Instance.SetTutorialClear(data.tutorial_clear_flag);
            instance_.SetUnlimitHeartTime(data.unlimit_heart_time);
            instance_.SetFreeCapsuleRemainTime(data.free_capsule_time);
            instance_.UpdateUserInfo_BeforeFirstLogin(data.first_login);
            
            instance_.SetSpecialPriceBuyInfo_(data.specialprice_buy_info);
            instance_.UserInfo.onceInappInfo.SetStartPack(data.sp_1, data.sp_2, data.sp_3, data.sp_4, data.sp_5);
            instance_.SetReviewInfo(data.review);
        }
        #endregion

        #region 캐릭터
        /// <summary>
        /// Keeps the raw array and then replaces the full character set, which also refreshes
        /// SelectCharMIDX.
        /// </summary>
        public void SetCharacterInfo(cs_char_info_c data)
        {
            cachingCharInfos = data.char_info;
            Instance.UpdateTotalCharacterInfos(data.char_info);
        }

        public void SetCharacterPieceInfo(cs_char_piece_info_c data)
        {
            this.UserInfo.characterPuzzleInfo.SetCharacterInfos(data.char_piece);
        }
        #endregion

        #region 스테이지시작
        /// <summary>
        /// Sets the start key and last played stage, applies goods only when the server sent any,
        /// and clears the new-quest dictionary before merging, so it then holds only quests from
        /// this start.
        /// </summary>
        public void SetGameStart(cs_game_start_c data)
        {
            Instance.SetStageStartKey(data.start_key);

            if (data.final_goods_info != null && data.final_goods_info.Length > 0)
            {
                UpdateGoods(data.final_goods_info);
            }

            Instance.SetLastPlayStageID(data.stage_idx);

            Instance.UserInfo.questInfo_.DicNewQuestInfo_.Clear();
            instance_.userInfo_.questInfo_.AddOrUpdateQuestInfo(data.quest_info);
        }

        /// <summary>
        /// Unlike SetGameStart, a restart neither changes goods nor clears the new-quest
        /// dictionary.
        /// </summary>
        public void SetGameRestart(cs_game_start_c data)
        {
            Instance.SetStageStartKey(data.start_key);
            Instance.SetLastPlayStageID(data.stage_idx);            
            instance_.userInfo_.questInfo_.AddOrUpdateQuestInfo(data.quest_info);
        }
        #endregion

        #region 퀘스트
        public void SetQuestInfo(cs_quest_info_c data)
        {
            cachingQuestInfos = data.quest_info;
            
            userInfo_.questInfo_.InitQuestInfo(data.quest_info);
        }
        #endregion

        #region 스테이지
        /// <summary>
        /// Assigns the last opened stage directly from stage_max, which can lower it, and then
        /// applies the records with the flag true; the client-built variant below passes false and
        /// leaves the last opened stage alone.
        /// </summary>
        public void SetStageInfo(cs_stage_info_c data)
        {
            cachingStageInfos = data.stage_info;
            userInfo_.stageInfo_.lastOpenedStageID_ = data.stage_max;
            userInfo_.stageInfo_.UpdateStageInfo(data.stage_info, true);
            userInfo_.villageRestoreInfo_.UpdateTotalVillageRestoreInfo(data.village_restore_info);
        }

        public void SetStageInfo_MadeByClient(stage_info[] _stageInfoList, village_restore_info[] _villageRestoreInfoList)
        {
            userInfo_.stageInfo_.UpdateStageInfo(_stageInfoList, false);
            userInfo_.villageRestoreInfo_.UpdateTotalVillageRestoreInfo(_villageRestoreInfoList);
        }
        #endregion

        #region 아이템
        public void SetItemInfo(cs_item_info_c data)
        {
            cachingItemInfos = data.item_info;
            userInfo_.itemInfo.SetItemTable(data.item_info);
        }

        public item_info GetItemInfo(int itemmidx)
        {
            return this.UserInfo.itemInfo.GetItemInfo(itemmidx);
        } 
        #endregion

        #region 캐릭터
        public void UpdateCharacterChange(cs_char_change_c data)
        {
            SetChangeCharIndex(data.char_idx);
        }

        /// <summary>
        /// Merges the returned characters and selects the first entry, so it expects the packet to
        /// hold at least one char_info.
        /// </summary>
        public void UpdateCharacterSelect(cs_char_select_c data)
        {
            UpdateCharacterInfos(data.char_info);
            SetChangeCharIndex(data.char_info[0].char_idx);
        }
        #endregion

        #region 메일
        public void SetMailInfo(cs_mailbox_info_c data)
        {
            cachingMailInfos = data.mail_box_info;
            userInfo_.mailInfo.InitMailInfo(data.mail_box_info);
        }

        /// <summary>
        /// Copies the ad counters straight into EtcInfo and passes the package timer to
        /// PackageRemainTime, reached through the pass-through property.
        /// </summary>
        public void SetEtcInfo(cs_etc_info_c data)
        {
            userInfo_.etcInfo.adCount = data.ad_cnt;
            userInfo_.etcInfo.adRemainTime = data.ad_remain_time;
            userInfo_.etcInfo.SetNextRemainTimeSecond(data.ad_next_remain_time);
            PackageRemainTime.SetServerData(data.package_remain_time);
        }
        #endregion

        #region 아이템구입
        /// <summary>
        /// Applies each final goods entry through UpdateGoods(eGoodsType, int, int); unlike the
        /// array overload it has no null check, so final_goods_info must be present.
        /// </summary>
        public void UpdateItemBuy(cs_item_buy_c data)
        {
            for (int i = 0, size = data.final_goods_info.Length; i < size; ++i)
            {
                UpdateGoods((eGoodsType)data.final_goods_info[i].goods_type, data.final_goods_info[i].goods_price, data.final_goods_info[i].goods_vol);
            }
        }
        #endregion

        #region 캐릭터 뽑기
        public void UpdateCharRandom(cs_char_random_c data)
        {
            UpdateGoods(data.final_goods_info);
            UpdateCharacterInfos(data.char_info);
        }

        public void UpdateCharFree(cs_char_ticket_c data)
        {
            UpdateGoods(data.final_goods_info);
            UpdateCharacterInfos(data.char_info);
        }
        #endregion

        #region 캐릭터 뽑기
        public void SetRecieveMailItem(cs_mailbox_acquire_c data)
        {
            // A del_seq of 0 means no mail is removed.
            if (data.del_seq != 0)
            {
                Instance.UserInfo.mailInfo.RemoveMailInfo(data.del_seq);
            }

            // The unlimited-heart timer is replaced only by a positive value, so 0 keeps the
            // current timer.
            if (data.unlimit_heart_time > 0)
            {
                instance_.userInfo_.goodsInfo.SetUnlimitHeartTime(data.unlimit_heart_time);
            }

            UpdateGoods(data.final_goods_info);
            UpdateCharacterInfos(data.char_info);
            Instance.userInfo_.characterPuzzleInfo.UpdatePuzzleInfos(data.char_piece, data.char_piece_idx);
        }
        #endregion

        #region 설정
        /// <summary>
        /// Replaces the packet's language, music and sound with the locally saved values, using the
        /// defaults shown when a key is missing, and then stores the packet in settingInfo_.
        /// </summary>
        public void SetSettingInfo(cs_settings_info_c data)
        {
            SaveLocalUtil.GetValue("setting:lang", out data.lang, 2);
            SaveLocalUtil.GetValue("setting:music", out data.music, 1);
            SaveLocalUtil.GetValue("setting:sound", out data.sound, 1);

            if (PlatformManager.Instance.LoginType == PlatformManager.eLoginType.Obnenix)
            {
                // For this login type, the alert flag comes from the cached local player's profile
                // through two casts, so the cached objects must be of those SDK types; any other
                // login type gets 0.
                data.obnenix_alert = ((Midavex.SDK.KGObnenixProfile)((Midavex.SDK.KGPlayer)PlatformManager.Instance.cachedLocalPlayer).idpProfile).isAllowedMessage ? 1 : 0;
            }
            else
            {
                data.obnenix_alert = 0;
            }

            userInfo_.settingInfo_.UpdateSettingInfo(data);
        }

        #region 스테이지 별 친구 점수 정보
        public void SetStageFriendScoreInfo(cs_stage_friend_score_c data)
        {
            this.UserInfo.stageFriendScoreInfo_.InitInfo(data);
        }
        #endregion
        #endregion
        

        #region 아이템 사용시 재화
        public void UpdateGameUseItem(cs_game_use_item_c data)
        {
            UpdateGoods(data.final_goods_info);
        }
        #endregion

        #region 하트사용시 재화
        public void UpdateGameConsecutively(cs_game_consecutively_c data)
        {
            UpdateGoods(data.final_goods_info);
        }
        #endregion


        #region 인게임에 들어가면 친구대결 정보 읽어보기
        public void SetFriendCharacterInfo(int fuid, cs_friend_char_c data)
        {
            this.UserInfo.friendCharacterInfo_.InitInfo(fuid, data);
        }
        #endregion

        #region 디버그
        /// <summary>
        /// Filled only by SetGameStartData; SetGameStart does not set it.
        /// </summary>
        public cs_game_start_c cachingLastStageStartData
        {
            get;
            private set;
        }

        public void SetGameEndData(cs_game_end_c data)
        {
            cachingLastStageEndData = data;
        }

        public void SetGameStartData(cs_game_start_c data)
        {
            cachingLastStageStartData = data;
        }
        #endregion

        #region 튜토리얼 정보
        public void SetTutorialInfo(cs_tutorial_info_c data)
        {
            userInfo_.tutorialInfo_.UpdateTutorialInfo(data.tutorial_list);
        }
        #endregion

        #region 출석 이벤트 정보
        public void SetAttendanceEventInfo(cs_attendance_event_info_c data)
        {
            userInfo_.attendanceEventInfo_.SetInfo(data);
            this.UserInfo.mailInfo.AddOrUpdateMailInfo(data.mail_box_info);
        }
        #endregion

        #region 출석 보상 이벤트 정보
        public void SetLoginRewardInfo(cs_daily_attendance_c data)
        {
            userInfo_.loginRewardInfo_.SetInfo(data);
            this.UserInfo.mailInfo.AddOrUpdateMailInfo(data.mail_box_info);
        }
        #endregion

        #region 루비 정보
        public cs_buy_ruby_c cachingLastRubyData
        {
            get;
            private set;
        }

        /// <summary>
        /// Mail takes priority: when the purchase returns mail, the goods in the same packet are
        /// ignored; otherwise the goods are applied if present.
        /// </summary>
        public void UpdateBuyRuby(cs_buy_ruby_c data)
        {
            cachingLastRubyData = data;

            if (data.mail_box_info != null && data.mail_box_info.Length > 0)
                userInfo_.mailInfo.AddOrUpdateMailInfo(data.mail_box_info);
            else if (data.final_goods_info != null)
                UpdateGoods(data.final_goods_info);
        }
        #endregion

        #region 캐릭터 뽑기 정보
        /// <summary>
        /// Goods go directly to Goods.UpdateGoods rather than through this class's overloads. A
        /// non-empty piece string is wrapped in a one-element char_piece array, tagged with
        /// fix_char_midx.
        /// </summary>
        public void SetLuckyCapsuleResultInfo(cs_lucky_capsule_c data)
        {
            this.UserInfo.goodsInfo.UpdateGoods(data.final_goods_info);
            this.UserInfo.itemInfo.AddItem(data.get_goods_info);
            this.UserInfo.characterInfo.AddOrUpdateCharacterInfo(data.char_info);
            this.UserInfo.mailInfo.AddOrUpdateMailInfo(data.mail_box_info);
            if (!string.IsNullOrEmpty(data.piece))
            {
                this.UserInfo.characterPuzzleInfo.UpdatePuzzleInfos(new char_piece[] { new char_piece() { piece = data.piece, char_midx = data.fix_char_midx } });
            }
        }
        #endregion

        #region 광고 보상 정보
        /// <summary>
        /// Same goods-and-item pattern as the capsule result, without characters, mail or pieces.
        /// </summary>
        public void SetAdRewardInfo(cs_ad_reward_c data)
        {
            this.UserInfo.goodsInfo.UpdateGoods(data.final_goods_info);
            this.UserInfo.itemInfo.AddItem(data.get_goods_info);
        }
        #endregion

        #region 하트 정보
        /// <summary>
        /// Sets the heart count as an absolute value and resets the recharge timer from the same
        /// packet.
        /// </summary>
        public void SetHeartInfo(cs_heart_info_c data)
        {
            this.UserInfo.goodsInfo.SetGoodsCount(eGoodsType.Heart, data.heart);
            this.UserInfo.goodsInfo.SetHeartRechargeTime(data.heart_time);
        }
        #endregion
        
        #endregion Set/Update info (SocketUIManager에서 이동)
    }

    /// <summary>
    /// Serializable so Unity shows these fields in the inspector through testSetting_.
    /// </summary>
    [System.Serializable]
    public class TestSetting
    {
        public bool setMailTimeEnd_ = false;
        public int mailTimeEndID_ = 0;
        
        public bool changeHeartChargeTimeNow_ = false;
        public int remainHeartChargeSecondFromNow_;
    }

    /// <summary>
    /// 유저가 가진 각종 정보
    /// </summary>
    public class UserInfo 
    {
        /// <summary>
        /// Every sub-object is created together with UserInfo, so none of them starts out null; the
        /// fields are public, so any code holding this object can replace them.
        /// </summary>
        public cs_monthly_info_c cachedMonthlyInfo { get; protected set; }
        public UserStageInfo stageInfo_ = new UserStageInfo();
        public UserQuestInfo questInfo_ = new UserQuestInfo();
        public CharacterInfo characterInfo = new CharacterInfo();
        public CharacterPuzzleInfo characterPuzzleInfo = new CharacterPuzzleInfo();
        public UserMailInfo mailInfo = new UserMailInfo();
        public Goods goodsInfo = new Goods();
        public UserItemInfo itemInfo = new UserItemInfo();
        public EtcInfo etcInfo = new EtcInfo();
        public UserSettingInfo settingInfo_ = new UserSettingInfo();
        public GameFriendInfo GameFriendInfo = new GameFriendInfo();
        public StageFriendScoreInfo stageFriendScoreInfo_ = new StageFriendScoreInfo();
        public FriendCharacterInfo friendCharacterInfo_ = new FriendCharacterInfo();
        public VillageRestoreInfo villageRestoreInfo_ = new VillageRestoreInfo();
        public TutorialInfo tutorialInfo_ = new TutorialInfo();
        public NoticeInfo noticeInfo_ = new NoticeInfo();
        public AttendanceEventInfo attendanceEventInfo_ = new AttendanceEventInfo();
        public LoginRewardInfo loginRewardInfo_ = new LoginRewardInfo();
        public OnceInappItemInfo onceInappInfo = new OnceInappItemInfo();
        public PackageRemainTime packageRemainTime = new PackageRemainTime();
        public ReviewInfo reviewInfo_ = new ReviewInfo();
        public SpecialGetStage specialGetStage = new SpecialGetStage();
        public MonthlyInfo monthlyInfo = new MonthlyInfo();
    }
}
