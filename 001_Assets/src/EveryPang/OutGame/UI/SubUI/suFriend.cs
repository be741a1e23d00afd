/*
 * Friend popup with three tabs: Facebook friend invites, sending hearts and requesting hearts.
 * Each tab handler first calls SelectTab, which shows an empty frame and stops when Facebook is
 * not logged in. Otherwise SelectTab switches the tab selector and shows frame 0 for invites or
 * frame 1 for both heart tabs. The heart tabs share FriendControl: they keep friends whose
 * cooldown time has passed Time.realtimeSinceStartup. After a successful server request they set
 * new cooldowns and rebuild the tab. InviteControl and FriendControl each keep a total list, a
 * selection and a select-all flag, and lay friends out two per scroll row.
 */
using CommandDefine;
using GameData;
using MyData.Data;
using EveryPang.ObnenixPlatform;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EveryPang.OutGame
{
    public class suFriend : uOutGamePopUpUIBase
    {
        /// <summary>
        /// SelectTab casts these values to int, so the order matters: 0 uses frame 0, and every
        /// other value uses frame 1.
        /// </summary>
        public enum TabIndex
        {
            FriendInvite,
            HeartSend,
            HeartRequest,
        }

        [SerializeField] private uTweenStarter tweenStarter_;

        [SerializeField] private uTabSelector tabSelector_;
        /// <summary>
        /// SelectTab expects index 0 to be the invite frame and index 1 the frame shared by both
        /// heart tabs.
        /// </summary>
        [SerializeField] private GameObject[] tabFrameList_;
        /// <summary>
        /// Shown only while Facebook is logged in; emptyFrame_ is shown in its place otherwise.
        /// </summary>
        [SerializeField] private GameObject rootFrameList_;
        [SerializeField] private GameObject emptyFrame_;

        /// <summary>
        /// Serializable helpers whose scene references are wired in the inspector.
        /// </summary>
        public InviteControl inviteControl = new InviteControl();
        public FriendControl friendControl = new FriendControl();

        [SerializeField] private GameObject inviteFriendFrameRoot_;
        /// <summary>
        /// Cleared on enable and before the invite tab reloads after an invite; set once the invite
        /// tab loads while logged in.
        /// </summary>
        private bool isRecievedInviteFriendTabDataFromServerAfterOpen_ = false;

        TabIndex curTabIndex_;
        FriendUIOpenOption openOption_;



        public override eOutGamePopUpUIType GetUIType() { return eOutGamePopUpUIType.POP_Friend; }

        public override void OnClosed(OutGameUIOptionBase _optionBase = null)
        {
            base.OnClosed(_optionBase);
        }

        public override void OnOpened(OutGameUIOptionBase _optionBase = null)
        {
            base.OnOpened(_optionBase);
            // A null option falls back to opening on the invite tab.
            var optionBase = (FriendUIOpenOption)_optionBase;
            if (optionBase == null)
            {
                optionBase = new FriendUIOpenOption();
                optionBase.startTabType_ = TabIndex.FriendInvite;
                optionBase.secondTabType_ = TabIndex.HeartSend;
            }
            openOption_ = optionBase;
            curTabIndex_ = optionBase.startTabType_;
            Init(curTabIndex_);
        }

        public override void OnClickClose()
        {
            base.OnClickClose();
            // The manager is asked to close the popup only after the close tween finishes.
            tweenStarter_.PlayForward("close", () =>
            {
                OutGameUIManager.Instance.ClosePopUpUI(null, null, null);
            });
        }

        [SerializeField] private UILabel title_;
        [SerializeField] private GameObject heartRequestButton_;
        [SerializeField] private GameObject heartSendButton_;

        private void Awake()
        {
            // The invite frame stays hidden until the invite tab loads while logged in.
            inviteFriendFrameRoot_.SetActive(false);
        }

        void Init(TabIndex _tabIndex)
        {
            // Each select-all mark is synced with its flag before the first tab loads; both flags
            // start true in their constructors.
            inviteControl.selectAllMark.SetActive(inviteControl.IsSelectAll);
            friendControl.selectAllMark.SetActive(friendControl.IsSelectAll);
            // The first tab opens through the same handler a click would use.
            switch (_tabIndex)
            {
                case TabIndex.FriendInvite:
                    OnClickFriendInviteTab();
                    break;
                case TabIndex.HeartSend:
                    OnClickHeartSendTab();
                    break;
                case TabIndex.HeartRequest:
                    OnClickHeartRequestTab();
                    break;
            }
        }

        private void OnEnable()
        {
            this.isRecievedInviteFriendTabDataFromServerAfterOpen_ = false;
        }

        public void OnClickFriendInviteTab()
        {
            // SelectTab runs before the login check, so the empty frame still shows when not
            // logged in.
            SelectTab(TabIndex.FriendInvite);

            if (PlatformManager.Instance.IsFacebookLoggedIn() == false)
                return;

            inviteFriendFrameRoot_.SetActive(true);
            isRecievedInviteFriendTabDataFromServerAfterOpen_ = true;
            SelectTab(TabIndex.FriendInvite);
            // InviteControl.InitData refreshes only the reward list and the notice label.
            inviteControl.InitData(PlatformManager.Instance.cachedInviteFriendListFacebook);
        }

        IEnumerator _coFBAppRequest()
        {
            List<string> listFBIds = new List<string>();
            bool successed = true;
            bool done = false;
            // FBAppRequest reports through a callback; the done flag lets the coroutine wait for
            // it with WaitUntil.
            PlatformManager.Instance.FBAppRequest((bool ret) =>
            {
                done = true;
                successed = ret;
            }
            );

            yield return new WaitUntil(() => done == true);

            // Tracking and the server call happen only when the request succeeded and at least one
            // recipient was cached.
            if (successed == true && PlatformManager.Instance.cashedAppRequestResult.Count > 0)
            {
                com.adjust.sdk.Adjust.trackEvent(new com.adjust.sdk.AdjustEvent("ADJUST_EVENT_TOKEN_INVITE"));
                Debug.Log("Adjust Tracked <<< ADJUST_EVENT_TOKEN_INVITE >>>");

                // The response state is not inspected; whatever the server returns, the invite tab
                // reloads.
                NetworkManager.Instance.InviteFriendFacebook(PlatformManager.Instance.cashedAppRequestResult, (state) =>
                {
                    isRecievedInviteFriendTabDataFromServerAfterOpen_ = false;
                    OnClickFriendInviteTab();
                }
                );
            }
        }

        public void OnClickFBInviteButton()
        {
            // A click does nothing while Facebook is logged out.
            if (PlatformManager.Instance.IsFacebookLoggedIn() == true)
            {

                StartCoroutine(_coFBAppRequest());
            }
        }

        public void OnClickFriendInviteButton()
        {
            Debug.Log("OnClickInviteSendButton()");
            // The completion closure uses this same list object when it records the invited
            // IdpIDs.
            var selectlist = inviteControl.SelectedFriendInfoList;
            if (selectlist == null || selectlist.Count <= 0)
                return;

            // On success this tracks the event, reports the ids to the server, caches each
            // selected IdpID and reloads the tab.
            PlatformManager.Instance.SendInviteFacebook(selectlist, (result, facebookIds) =>
            {
                if (result.isSuccess == true)
                {
                    com.adjust.sdk.Adjust.trackEvent(new com.adjust.sdk.AdjustEvent("ADJUST_EVENT_TOKEN_INVITE"));
                    Debug.Log("Adjust Tracked <<< ADJUST_EVENT_TOKEN_INVITE >>>");

                    NetworkManager.Instance.InviteFriendFacebook(facebookIds, (state) =>
                   {
                       for (int i = 0; i < selectlist.Count; i++)
                       {
                           // The Contains check keeps the static cache free of duplicates across
                           // repeated invites.
                           if (!InviteControl.cachedAlreadyInviteToken.Contains(selectlist[i].IdpID))
                           {
                               Debug.Log("Add Invite Token : " + selectlist[i].IdpID);
                               InviteControl.cachedAlreadyInviteToken.Add(selectlist[i].IdpID);
                           }
                       }
                       isRecievedInviteFriendTabDataFromServerAfterOpen_ = false;
                       OnClickFriendInviteTab();
                   }
                   );
                }
            });
        }

        public void OnClickSelectAll_NotInstalledFriendButton()
        {
            // ChangeSelectAllState refreshes the scroll rows; the mark is updated here afterwards.
            inviteControl.ChangeSelectAllState();
            inviteControl.selectAllMark.SetActive(inviteControl.IsSelectAll);
        }

        public void OnClickHeartSendTab()
        {
            SelectTab(TabIndex.HeartSend);

            if (PlatformManager.Instance.IsFacebookLoggedIn() == false)
                return;

            title_.text = StringLocalUtil.GetStrTable("heart0010");

            heartSendButton_.SetActive(true);
            heartRequestButton_.SetActive(false);


            // A friend is listed when their send time is at or before realtimeSinceStartup. A null
            // friend list gives an empty tab.
            List<friend_list> possibletoinvitelist = new List<friend_list>();
            if (UserInfoManager.Instance.GameFriend.finalFriends != null)
            {
                for (int i = 0; i < UserInfoManager.Instance.GameFriend.finalFriends.Count; i++)
                {
                    var time = UserInfoManager.Instance.GameFriend.PossibleToSendHeartTime(UserInfoManager.Instance.GameFriend.finalFriends[i].f_uidx);
                    if (time <= Time.realtimeSinceStartup)
                    {
                        possibletoinvitelist.Add(UserInfoManager.Instance.GameFriend.finalFriends[i]);
                    }
                }
            }
            // This list replaces FriendControl's total list for the shared heart frame.
            friendControl.InitData(possibletoinvitelist);
        }

        public void OnClickHeartSendButton()
        {
            Debug.Log("OnClickHeartSendButton()");

            // Nothing is sent while the selection is null or empty.
            if (friendControl.SelectedFriendInfoList == null || friendControl.SelectedFriendInfoList.Count <= 0)
                return;

            Debug.Log("Count : " + friendControl.SelectedFriendInfoList.Count);

            // The ids are captured as an array so the completion callback sets cooldowns for
            // exactly the friends that were sent.
            int[] friendIdList = Array.ConvertAll(friendControl.SelectedFriendInfoList.ToArray(), element => element.f_uidx);
            var completeDel = DelegateSet<cs_friend_heart_c>.None;
            completeDel.SetCompleteDel(() =>
            {
                Debug.Log("Requestfriend_heart complete");

                com.adjust.sdk.Adjust.trackEvent(new com.adjust.sdk.AdjustEvent("ADJUST_EVENT_TOKEN_HEART_SEND"));
                Debug.Log("Adjust Tracked <<< ADJUST_EVENT_TOKEN_HEART_SEND >>>");

                // The config value is multiplied by 3600, so a value of 2 gives 7200. Each sent
                // friend then gets this value as their next send time.
                var nextusetime = DataManager.GetMST_CONFIG(1).heart_send_cool_time * 3600; //하트 1개 당 다시 요청 가능까지 걸리는 시간 계산.
                for (int i = 0; i < friendIdList.Length; i++)
                {
                    var toid = friendIdList[i];
                    UserInfoManager.Instance.UserInfo.GameFriendInfo.SetFriendNextHeartSendTime(toid, nextusetime);
                }
                // Rebuilding the tab drops the friends who were just sent, since their new
                // cooldown has not passed.
                OnClickHeartSendTab();
            }
            );

            WWWRequest.Requestfriend_heart(completeDel, friendIdList);
        }

        public void OnClickSelectAll_InstalledFriendButton()
        {
            friendControl.ChangeSelectAllState();
            friendControl.selectAllMark.SetActive(friendControl.IsSelectAll);
        }

        public void OnClickHeartRequestTab()
        {
            SelectTab(TabIndex.HeartRequest);

            if (PlatformManager.Instance.IsFacebookLoggedIn() == false)
                return;
            title_.text = StringLocalUtil.GetStrTable("heart0020");

            heartRequestButton_.SetActive(true);
            heartSendButton_.SetActive(false);

            // A friend is listed when PossibleToRequestHeart returns a time at or before
            // realtimeSinceStartup.
            List<friend_list> possibletoinvitelist = new List<friend_list>();
            if (UserInfoManager.Instance.GameFriend.finalFriends != null)
            {
                for (int i = 0; i < UserInfoManager.Instance.GameFriend.finalFriends.Count; i++)
                {
                    var time = UserInfoManager.Instance.GameFriend.PossibleToRequestHeart(UserInfoManager.Instance.GameFriend.finalFriends[i].f_uidx);
                    if (time <= Time.realtimeSinceStartup)
                    {
                        possibletoinvitelist.Add(UserInfoManager.Instance.GameFriend.finalFriends[i]);
                    }
                }
            }
            friendControl.InitData(possibletoinvitelist);
        }

        public void OnClickHeartRequestButton()
        {
            Debug.Log("OnClickHeartDemandButton()");

            // Nothing is requested while the selection is null or empty.
            if (friendControl.SelectedFriendInfoList == null || friendControl.SelectedFriendInfoList.Count <= 0)
                return;

            Debug.Log("Count : " + friendControl.SelectedFriendInfoList.Count);

            int[] friendIdList = Array.ConvertAll(friendControl.SelectedFriendInfoList.ToArray(), element => element.f_uidx);
            var completeDel = DelegateSet<cs_friend_heart_demand_c>.None;
            completeDel.SetCompleteDel(() =>
            {
                Debug.Log("Requestfriend_heart complete");

                com.adjust.sdk.Adjust.trackEvent(new com.adjust.sdk.AdjustEvent("ADJUST_EVENT_TOKEN_HEART_REQUEST"));
                Debug.Log("Adjust Tracked <<< ADJUST_EVENT_TOKEN_HEART_REQUEST >>>");

                // Requests reuse heart_send_cool_time, so requesting and sending share the same
                // cooldown length.
                var nextusetime = DataManager.GetMST_CONFIG(1).heart_send_cool_time * 3600; //하트 1개 당 다시 요청 가능까지 걸리는 시간 계산.
                for (int i = 0; i < friendIdList.Length; i++)
                {
                    var toid = friendIdList[i];
                    UserInfoManager.Instance.UserInfo.GameFriendInfo.SetFriendNextHeartRequestTime(toid, nextusetime);
                }
                // Rebuilding drops the friends who were just asked, until their request cooldown
                // passes.
                OnClickHeartRequestTab();
            }
            );

            WWWRequest.Requestfriend_heart_demand(completeDel, friendIdList);
        }

        void SelectTab(TabIndex _tabIndex)
        {
            bool isInstalledFacebookLogin = true;

            curTabIndex_ = _tabIndex;
            isInstalledFacebookLogin = PlatformManager.Instance.IsFacebookLoggedIn();

            // When logged out, only the empty frame shows and the tab frames are left as they
            // were.
            emptyFrame_.SetActive(!isInstalledFacebookLogin);

            rootFrameList_.SetActive(isInstalledFacebookLogin == true);
            if (isInstalledFacebookLogin == false)
                return;


            // For example, FriendInvite (0) shows frame 0 and hides its friend list child, while
            // HeartSend (1) and HeartRequest (2) both show frame 1. The other frame is turned off.
            int tabIndex = (int)_tabIndex;
            tabSelector_.SelectTab((int)_tabIndex);

            if (tabIndex == 0)
            {
                // The child is found by name, so frame 0 must contain an object named exactly
                // "SelectableFriendList".
                tabFrameList_[0].transform.Find("SelectableFriendList").gameObject.SetActive(false);
            }
            else
                tabIndex = 1;

            tabFrameList_[tabIndex].SetActive(true);

            int offTabIndex = tabIndex == 0 ? 1 : 0;
            tabFrameList_[offTabIndex].SetActive(false);
        }

        #region BUTTON_EVENT

        public void OnClickPlatformLogin()
        {
            // Reached from the empty frame shown while logged out.
            NetworkManager.Instance.ConnectPlatform();
        }

        #endregion BUTTON_EVENT

        void RefreshMainUI()
        {
        }
    }

    /// <summary>
    /// Options for opening the popup; startTabType_ chooses the first tab.
    /// </summary>
    public class FriendUIOpenOption : OutGameUIOptionBase
    {
        public suFriend.TabIndex startTabType_ = suFriend.TabIndex.FriendInvite;
        public suFriend.TabIndex secondTabType_ = suFriend.TabIndex.HeartSend;
    }

    /// <summary>
    /// Serializable so its public fields can be wired in the inspector on the popup.
    /// </summary>
    [Serializable]
    public class InviteControl
    {
        public uFriendInviteRewardList rewardList;
        public UILabel noticeLB;

        public List<EveryPang.ObnenixPlatform.PlatformManager.FacebookProfile> TotalFriendList { get; private set; }
        public List<EveryPang.ObnenixPlatform.PlatformManager.FacebookProfile> SelectedFriendInfoList { get; private set; }
        /// <summary>
        /// Starts true in the constructor, so the first load selects everything.
        /// </summary>
        public bool IsSelectAll { get; private set; }

        public InfiniteScrollViewControl targetScrollView;
        public GameObject selectAllMark;

        public InviteControl()
        {
            IsSelectAll = true;
        }

        /// <summary>
        /// Turning select-all on copies the whole total list into a new selection. Turning it off
        /// clears the existing list, so the selection must already exist.
        /// </summary>
        void SetSelectAll(bool allselect)
        {
            IsSelectAll = allselect;
            if (IsSelectAll == true)
                SelectedFriendInfoList = new List<EveryPang.ObnenixPlatform.PlatformManager.FacebookProfile>(TotalFriendList);
            else
                SelectedFriendInfoList.Clear();
        }

        public void ChangeSelectAllState()
        {
            SetSelectAll(!IsSelectAll);

            var count = TotalFriendList.Count;
            // Friends are shown two per row, rounded up: 5 friends give (int)3.0, which is 3 rows,
            // and 4 friends give (int)2.5, which is 2 rows.
            count = (int)(count * 0.5f + 0.5f);
            targetScrollView.RefreshData(count);
        }

        public void InitData(List<EveryPang.ObnenixPlatform.PlatformManager.FacebookProfile> totalfriend)
        {
            rewardList.Init();
            // An invite reward amount of 5 or more shows a different notice string.
            if (UserInfoManager.Instance.GameFriend.inviterewardinfo.amount >= 5)
                noticeLB.text = StringLocalUtil.GetStrTable("invite_reward_10");
            else
                noticeLB.text = StringLocalUtil.GetStrTable("invite_reward_06");
        }

        void UpdateInviteScrollViewItem(IListItem item, int realindex)
        {
            // A negative row index hides that row's object.
            if (realindex < 0)
            {
                Debug.Log(realindex + "_" + item.CachedGameObject.name);
                item.CachedGameObject.SetActive(false);
                return;
            }

            item.CachedGameObject.SetActive(true);
            var itemTemp = item as uFriendSelectScrollViewElementSet;
            // Row r shows friends 2r and 2r+1; for example, row 2 shows indices 4 and 5.
            int index = realindex * 2;
            var profile = TotalFriendList.Count > index ? TotalFriendList[index] : null;
            bool isSelected = profile != null ? SelectedFriendInfoList.Contains(profile) : false;
            if (profile != null)
                itemTemp.items[0].SetInviteInfo(profile, isSelected);

            ++index;
            profile = TotalFriendList.Count > index ? TotalFriendList[index] : null;
            // When the right slot has no profile, it gets null along with the selection state left
            // over from the left slot.
            if (profile != null)
                isSelected = profile != null ? SelectedFriendInfoList.Contains(profile) : false;
            itemTemp.items[1].SetInviteInfo(profile, isSelected);

            // The click delegate is reassigned every time a row is refreshed.
            itemTemp.clickDel = OnCallbackClickInviteItem;
        }

        void OnCallbackClickInviteItem(IListItem item)
        {
            var selectitem = item as uFriendSelectScrollViewElement;
            bool isselected = SelectedFriendInfoList.Contains(selectitem.cachedProfile);
            if (isselected == true)
                SelectedFriendInfoList.Remove(selectitem.cachedProfile);
            else
                SelectedFriendInfoList.Add(selectitem.cachedProfile);

            // Select-all turns back on when the selection count matches the total, even if each
            // friend was picked by hand.
            IsSelectAll = TotalFriendList.Count == SelectedFriendInfoList.Count;
            selectAllMark.SetActive(IsSelectAll);
            selectitem.SetInviteInfo(selectitem.cachedProfile, !isselected);
        }

        public static List<string> cachedAlreadyInviteToken = new List<string>(); //이전에 초대했던 토큰을 기억. 새로고침 시 다시 리스트에 뜨지 않도록.
    }

    [Serializable]
    public class FriendControl
    {
        public InfiniteScrollViewControl targetScrollView;
        public GameObject selectAllMark;
        /// <summary>
        /// Replaced on every InitData call by the list the heart tab built.
        /// </summary>
        public List<friend_list> TotalFriendList { get; private set; }
        public List<friend_list> SelectedFriendInfoList { get; private set; }
        public bool IsSelectAll { get; private set; }

        public FriendControl()
        {
            IsSelectAll = true;
        }

        /// <summary>
        /// Turning it off clears the current list, so InitData must have created it first.
        /// </summary>
        void SetSelectAll(bool allselect)
        {
            IsSelectAll = allselect;
            if (IsSelectAll == true)
                SelectedFriendInfoList = new List<friend_list>(TotalFriendList);
            else
                SelectedFriendInfoList.Clear();
        }

        public void ChangeSelectAllState()
        {
            SetSelectAll(!IsSelectAll);

            var count = TotalFriendList.Count;
            // Rows hold two friends, rounded up: 7 friends give (int)4.0, which is 4 rows.
            count = (int)(count * 0.5f + 0.5f);

            targetScrollView.RefreshData(count);
        }

        public void InitData(List<friend_list> totalfriend)
        {
            // The selection list is created once, so SetSelectAll can clear it later.
            if (SelectedFriendInfoList == null)
                SelectedFriendInfoList = new List<friend_list>();

            TotalFriendList = totalfriend;

            // With select-all on, each reload selects the whole new list. With it off, the earlier
            // selection list is kept as it was.
            if (IsSelectAll == true)
                SetSelectAll(true);

            Debug.Log("Total Friend Count : " + TotalFriendList.Count);

            targetScrollView.SetClassItemUpdateDel(UpdateInviteScrollViewItem);
            var count = TotalFriendList.Count;
            count = (int)(count * 0.5f + 0.5f);
            // The init delegate is empty; the update delegate set above fills each row.
            targetScrollView.Init((initScrollViewElement, index) => { }, count);
            targetScrollView.ScrollView_.ResetPosition();
        }

        void UpdateInviteScrollViewItem(IListItem item, int realindex)
        {
            if (realindex < 0)
            {
                Debug.Log(realindex + "_" + item.CachedGameObject.name);
                item.CachedGameObject.SetActive(false);
                return;
            }

            item.CachedGameObject.SetActive(true);
            var itemTemp = item as uFriendSelectScrollViewElementSet;
            int index = realindex * 2;
            // Row r shows friends 2r and 2r+1, just like the invite rows.
            var profile = TotalFriendList.Count > index ? TotalFriendList[index] : null;
            bool isSelected = profile != null ? SelectedFriendInfoList.Contains(profile) : false;
            if (profile != null)
                itemTemp.items[0].SetFriendInfo(profile, isSelected);

            ++index;
            profile = TotalFriendList.Count > index ? TotalFriendList[index] : null;
            // An odd-length list gives the last right slot a null friend and the left slot's
            // selection state.
            if (profile != null)
                isSelected = profile != null ? SelectedFriendInfoList.Contains(profile) : false;
            itemTemp.items[1].SetFriendInfo(profile, isSelected);

            itemTemp.clickDel = OnCallbackClickInviteItem;
        }

        void OnCallbackClickInviteItem(IListItem item)
        {
            var selectitem = item as uFriendSelectScrollViewElement;
            bool isselected = SelectedFriendInfoList.Contains(selectitem.cachedFriendInfo);
            if (isselected == true)
                SelectedFriendInfoList.Remove(selectitem.cachedFriendInfo);
            else
                SelectedFriendInfoList.Add(selectitem.cachedFriendInfo);

            // Select-all is recomputed from the counts, so its mark follows manual picks.
            IsSelectAll = TotalFriendList.Count == SelectedFriendInfoList.Count;
            selectAllMark.SetActive(IsSelectAll);
            selectitem.SetFriendInfo(selectitem.cachedFriendInfo, !isselected);
        }
    }
}
