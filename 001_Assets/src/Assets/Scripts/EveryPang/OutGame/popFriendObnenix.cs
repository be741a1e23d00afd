/*
 * Friend popup with three tabs: one lists invitable platform friends along with invite-count
 * reward milestones, and two use the game friend list to send or request hearts. OnOpened resets
 * the alert, keeps the open option and calls InitUI, which shows the empty view when there is no
 * option or no Obnenix login and otherwise opens the option's start tab. Each tab handler selects
 * its view, sizes an infinite scroll view in rows of three entries and registers a row-update
 * method, which binds a click callback to each row. Click callbacks branch on the item's button
 * type: OK calls NetworkManager and refreshes the item in the response callback, while the other
 * types show a one-button popup.
 */
namespace EveryPang.OutGame
{
	using UnityEngine;

	using Midavex;
	using Midavex.Base;
	using Midavex.SDK;
	using EveryPang.ObnenixPlatform;

	public class popFriendObnenix : uOutGamePopUpUIAnimationBase {
		public uTabSelector tabSelector;

		public UILabel titleLB;

		/// <summary>
		/// Option from the last OnOpened that carried one. Only a non-null option replaces it, so a
		/// later open without an option reuses it. While it is null, InitUI shows the empty view.
		/// </summary>
		private FriendUIOpenOption cachedUIData = null;
		/// <summary>
		/// Tab last passed to SelectTab; starts on the invite tab.
		/// </summary>
		private suFriend.TabIndex curTabIndex = suFriend.TabIndex.FriendInvite;

		/// <summary>
		/// inviteView holds the invite tab, and friendView is shared by the heart send and request
		/// tabs. emptyView covers the popup when there is no option or no Obnenix login.
		/// </summary>
		public GameObject inviteView, friendView, emptyView;

		/// <summary>
		/// One reward slot per invite mission, indexed in step with GetMST_OBNENIX_INVITEs(), so
		/// this array needs at least as many elements as there are missions.
		/// </summary>
		public friendObnenixRewardItem[] rewardItems;
		/// <summary>
		/// sendScrollView serves both heart tabs; each of them swaps in its own update delegate
		/// before calling Init.
		/// </summary>
		public InfiniteScrollViewControl inviteScrollView, sendScrollView;

		public UILabel inviteCountLB;
		public popFriendObnenixAlert alert;

		#region ScrollViewInitDel

		/// <summary>
		/// No-op delegates passed to InfiniteScrollViewControl.Init; row content comes instead from
		/// the class-item update delegate that each tab registers just before Init.
		/// </summary>
		static InfiniteScrollViewControl.EventUpdateScrollView inviteDel = (Transform _initScrollViewElement, int _index) => {
		};
		static InfiniteScrollViewControl.EventUpdateScrollView sendDel = (Transform _initScrollViewElement, int _index) => {
		};
		static InfiniteScrollViewControl.EventUpdateScrollView requestDel = (Transform _initScrollViewElement, int _index) => {
		};
		
		#endregion

		public override eOutGamePopUpUIType GetUIType() {
			return eOutGamePopUpUIType.POP_FriendObnenix;
		}

		public override void OnOpened(OutGameUIOptionBase _optionBase = null) {
			base.OnOpened(_optionBase);
			// Resetting the alert before InitUI sets its readyToShow flag, since ShowAlertMessage
			// drops messages while that flag is false.
			alert.InitPos();

			if (_optionBase != null) {
				cachedUIData = (FriendUIOpenOption)_optionBase;
			}

			InitUI();
		}

		public override void OnClickClose()
		{
			base.OnClickClose();
		}

		void InitUI() {
			// The empty view is the fallback: it shows when there is no cached option and is
			// forced on again below when the login type isn't Obnenix. In both cases no tab is
			// opened.
			emptyView.SetActive(cachedUIData == null);
			if(cachedUIData == null) return;

			if(PlatformManager.Instance.LoginType != PlatformManager.eLoginType.Obnenix) {
				emptyView.SetActive(true);
				return;
			}

			// Only the three listed tab indices open a tab; any other start tab leaves the views
			// untouched.
			switch (cachedUIData.startTabType_)
			{
				case suFriend.TabIndex.FriendInvite:
					OnClickFriendInviteTab();
					break;
				case suFriend.TabIndex.HeartSend:
					OnClickHeartSendTab();
					break;
				case suFriend.TabIndex.HeartRequest:
					OnClickHeartRequestTab();
					break;
			}
		}

		void OnCallbackClickRewardItem(friendObnenixRewardItem item) {
		}

		public void OnClickFriendInviteTab() {
			Debug.Log("Onclick InviteTab");
			// Without a social account type the tab isn't selected and nothing loads; the other
			// two tab handlers use the same guard.
			if(!PlatformManager.Instance.IsSocialAccountType()) {
				return;
			}

			SelectTab(suFriend.TabIndex.FriendInvite);
			var missions = MyData.Data.DataManager.GetMST_OBNENIX_INVITEs();
			// Each reward slot shows as reached when the mission's invite_success threshold is at
			// or below Kakaoinvitecount; for example, with a count of 3, thresholds 1 and 3 are
			// reached and 5 is not.
			for(var i=0;i<missions.Length;++i) 
			{
				rewardItems[i].Init(missions[i], missions[i].invite_success <= UserInfoManager.Instance.Kakaoinvitecount, OnCallbackClickRewardItem);
			}

			inviteCountLB.text = string.Format(StringLocalUtil.GetStrTable("invite_obnenix_02"), UserInfoManager.Instance.Kakaoinvitecount);

			// The row count is set only after the invitable list has been loaded into
			// cachedInviteFriendList. Each row shows three friends, so more than one friend
			// becomes ceil(n/3) rows: 7 friends give 3 rows, while 0 or 1 stay as they are.
			PlatformManager.Instance.LoadInvitableFriendObnenix((ObnenixPlatform.PlatformResultBase end) => {
				var count = PlatformManager.Instance.cachedInviteFriendList.Count;
				if(count > 1)
					count = Mathf.CeilToInt((float)count/3f);
				// All three tabs follow this order: register the row update, call Init, then reset
				// the scroll position.
				inviteScrollView.SetClassItemUpdateDel(UpdateInviteScrollViewItem);
				inviteScrollView.Init(inviteDel, count);
				inviteScrollView.ScrollView_.ResetPosition();
			});
		}

		void UpdateInviteScrollViewItem(IListItem item, int realindex) {
			// A negative row index hides the row instead of binding data to it.
			if(realindex < 0) {
				Debug.Log(realindex+"_"+item.CachedGameObject.name);
				item.CachedGameObject.SetActive(false);
				return;
			}

			item.CachedGameObject.SetActive(true);

			var gameitem = (item as friendObnenixScrollViewItemSet);

			// Row r covers entries 3r, 3r+1 and 3r+2 of the list, so row 2 starts at entry 6.
			var realdataindex = realindex * 3;
			gameitem.SetInfoInvite(realdataindex);
			// The click delegate is set on each bind, routing clicks from this row's entries to
			// OnCallbackClickInviteItem.
			gameitem.clickDel = OnCallbackClickInviteItem;
		}

		void OnCallbackClickInviteItem(IListItem item) {
			// The remaining-invite check runs first: at zero or below, a popup is shown and no
			// button type is handled. The profile must be a KGObnenixProfile, otherwise the cast
			// throws.
			var restinvitecount = ((KGObnenixProfile)PlatformManager.Instance.cachedLocalPlayer.idpProfile).remainingInviteCount;
			
			if(restinvitecount <= 0) {
				OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), StringLocalUtil.GetStrTable("invite_obnenix_06"));
				return;
			}

			var viewitem = ((friendObnenixScrollViewItem)item);
			// The friend's uuid from the platform profile serves as the local save key for the
			// invite timestamp.
			var friendid = (string)viewitem.cachedInviteData.kakaoprofile["uuid"];
			Debug.Log(viewitem.cachedInviteData.NickName+" _ "+friendid);

			//다음초대시간
			var nowtime = SaveLocalUtil.DateTimeToUnixTimeSeconds(System.DateTime.Now);
			// Both times are only written to the log below; this method never compares them.
			int oldtime = 0;
			SaveLocalUtil.GetValue(friendid, out oldtime); //30일 초과되면 다시초대가능

			Debug.Log(viewitem.cachedInviteData.NickName + " : " + oldtime + " : " + nowtime);
			// Only the OK button type sends the invite; Cancel, Reject and NoSupport each show a
			// one-button popup with its own string key.
			if(viewitem.btnType == friendObnenixScrollViewItem.FriendBtnType.OK) {
				NetworkManager.Instance.InviteFriend(new PlatformManager.InviteFriendInfo[] { viewitem.cachedInviteData }, (bool state) => {
					if(state) {
						com.adjust.sdk.Adjust.trackEvent(new com.adjust.sdk.AdjustEvent("ADJUST_INVITE_EVENT_TOKEN"));
						Debug.Log("Adjust Tracked <<< ADJUST_INVITE_EVENT_TOKEN >>>");

						// On success the uuid is saved with the Unix time 30 days ahead, computed
						// from the local DateTime.Now.
						SaveLocalUtil.SaveValue((string)viewitem.cachedInviteData.kakaoprofile["uuid"], SaveLocalUtil.DateTimeToUnixTimeSeconds(System.DateTime.Now.AddDays(30)));

						inviteCountLB.text = string.Format(StringLocalUtil.GetStrTable("invite_obnenix_02"), UserInfoManager.Instance.Kakaoinvitecount);

						// Reward slots are refreshed against the updated Kakaoinvitecount. If the
						// new count exactly equals a mission's threshold, the item is
						// re-initialised and the method returns, so the generic success alert is
						// skipped and the slots after that mission are not re-initialised.
						var missions = MyData.Data.DataManager.GetMST_OBNENIX_INVITEs();
						for(var i=0;i<missions.Length;++i) {
							rewardItems[i].Init(missions[i], missions[i].invite_success <= UserInfoManager.Instance.Kakaoinvitecount, OnCallbackClickRewardItem);
							//토탈만큼 모두카운팅일떄
							if(missions[i].invite_success == UserInfoManager.Instance.Kakaoinvitecount) {
								viewitem.InitInvite(viewitem.cachedInviteData);
								return;
							}
						}
						// Reached only when no threshold matched exactly. The item is then
						// re-initialised below, and that line also runs after a failed invite.
						alert.ShowAlertStringKey("invite_obnenix_03");
					}
					viewitem.InitInvite(viewitem.cachedInviteData);
				});
			}
			else if(viewitem.btnType == friendObnenixScrollViewItem.FriendBtnType.Cancel) {
				OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), StringLocalUtil.GetStrTable("invite_obnenix_04"));
			}
			else if(viewitem.btnType == friendObnenixScrollViewItem.FriendBtnType.Reject) {
				OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), StringLocalUtil.GetStrTable("invite_obnenix_05"));
			}
			else if(viewitem.btnType == friendObnenixScrollViewItem.FriendBtnType.NoSupport) {
				OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), StringLocalUtil.GetStrTable("title_13"));
			}
		}

		/// <summary>
		/// The row count comes from the game friend list rather than the platform list: ceil(n/3)
		/// when there is more than one friend, so 10 friends give 4 rows.
		/// </summary>
		public void OnClickHeartSendTab() {
			if(!PlatformManager.Instance.IsSocialAccountType()) {
				return;
			}
			
			SelectTab(suFriend.TabIndex.HeartSend);
			var count = UserInfoManager.Instance.GameFriend.GetFriends().Count;
			Debug.Log("Send Friend Count : "+count);
			if(count > 1)
				count = Mathf.CeilToInt((float)count/3f);
			Debug.Log("Send Friend Count : "+count);
			sendScrollView.SetClassItemUpdateDel(UpdateSendScrollViewItem);
			sendScrollView.Init(sendDel, count);
			sendScrollView.ScrollView_.ResetPosition();
		}

		void UpdateSendScrollViewItem(IListItem item, int realindex) {
			if(realindex < 0) {
				Debug.Log(realindex+"_"+item.CachedGameObject.name);
				item.CachedGameObject.SetActive(false);
				return;
			}

			item.CachedGameObject.SetActive(true);
			// Uses the same three-entries-per-row mapping as the invite tab, but over the game
			// friend list.
			var realdataindex = realindex * 3;
			var gameitem = (item as friendObnenixScrollViewItemSet);
			gameitem.SetInfoSend(realdataindex);
			gameitem.clickDel = OnCallbackClickSendItem;
		}

		void OnCallbackClickSendItem(IListItem item) {
			Debug.Log("OnClick Send Heart");
			var scrollitem = item as friendObnenixScrollViewItem;
			// If the cast yields null, meaning an item of another type, the click does nothing.
			if(scrollitem != null) {
				// On OK the heart is sent. When the call returns, a success reports the Adjust
				// event and shows the alert. In either case the item is rebuilt from the friend
				// record fetched again by f_uidx.
				if(scrollitem.btnType == friendObnenixScrollViewItem.FriendBtnType.OK) {
					//하트보내기
					NetworkManager.Instance.SendHeart(new friend_list[]{scrollitem.cachedFriendData}, (bool state) => {

						if(state) {
							com.adjust.sdk.Adjust.trackEvent(new com.adjust.sdk.AdjustEvent("ADJUST_SEND_HEART_EVENT_TOKEN"));
							Debug.Log("Adjust Tracked <<< ADJUST_SEND_HEART_EVENT_TOKEN >>>");
							alert.ShowAlertStringKey("msg_obnenix_02");
						}
						scrollitem.InitSend(UserInfoManager.Instance.GameFriend.SearchFriend(scrollitem.cachedFriendData.f_uidx));
					});
				}
				else if(scrollitem.btnType == friendObnenixScrollViewItem.FriendBtnType.Reject) {
					OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), StringLocalUtil.GetStrTable("msg_obnenix_06"));
				}
				else if(scrollitem.btnType == friendObnenixScrollViewItem.FriendBtnType.Cancel) {
					OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), StringLocalUtil.GetStrTable("msg_obnenix_05"));
				}
				else if(scrollitem.btnType == friendObnenixScrollViewItem.FriendBtnType.NoSupport) {
					OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), StringLocalUtil.GetStrTable("title_13"));
				}
			}
		}

		/// <summary>
		/// Uses the same friend list and row count as the send tab, on the same sendScrollView with
		/// the request update delegate swapped in, so switching between heart tabs rebinds the rows
		/// of one list.
		/// </summary>
		public void OnClickHeartRequestTab() {
			if(!PlatformManager.Instance.IsSocialAccountType()) {
				return;
			}
			
			SelectTab(suFriend.TabIndex.HeartRequest);
			var count = UserInfoManager.Instance.GameFriend.GetFriends().Count;
			if(count > 1)
				count = Mathf.CeilToInt((float)count/3f);
			Debug.Log("request Friend Count : "+count);
			sendScrollView.SetClassItemUpdateDel(UpdateRequestScrollViewItem);
			sendScrollView.Init(requestDel, count);
			sendScrollView.ScrollView_.ResetPosition();
		}

		void UpdateRequestScrollViewItem(IListItem item, int realindex) {
			if(realindex < 0) {
				Debug.Log(realindex+"_"+item.CachedGameObject.name);
				item.CachedGameObject.SetActive(false);
				return;
			}

			item.CachedGameObject.SetActive(true);
			var realdataindex = realindex * 3;
			var gameitem = (item as friendObnenixScrollViewItemSet);
			gameitem.SetInfoRequest(realdataindex);
			gameitem.clickDel = OnCallbackClickRequestItem;
		}
		/// <summary>
		/// Mirrors OnCallbackClickSendItem but uses RequestHeart and its own string keys. The item
		/// is rebuilt through InitRequest after the call returns, whether or not it succeeded.
		/// </summary>
		void OnCallbackClickRequestItem(IListItem item) {
			var scrollitem = item as friendObnenixScrollViewItem;
			if(scrollitem != null) {
				if(scrollitem.btnType == friendObnenixScrollViewItem.FriendBtnType.OK) {
					NetworkManager.Instance.RequestHeart(new friend_list[]{scrollitem.cachedFriendData}, (bool state) => {
						if(state) {
							com.adjust.sdk.Adjust.trackEvent(new com.adjust.sdk.AdjustEvent("ADJUST_REQUEST_HEART_EVENT_TOKEN"));
							Debug.Log("Adjust Tracked <<< ADJUST_REQUEST_HEART_EVENT_TOKEN >>>");
							alert.ShowAlertStringKey("msg_obnenix_01");
						}
						scrollitem.InitRequest(UserInfoManager.Instance.GameFriend.SearchFriend(scrollitem.cachedFriendData.f_uidx));
					});
				}
				else if(scrollitem.btnType == friendObnenixScrollViewItem.FriendBtnType.Cancel) {
					OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), StringLocalUtil.GetStrTable("msg_obnenix_03"));
				}
				else if(scrollitem.btnType == friendObnenixScrollViewItem.FriendBtnType.Reject) {
					OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), StringLocalUtil.GetStrTable("msg_obnenix_04"));
				}
				else if(scrollitem.btnType == friendObnenixScrollViewItem.FriendBtnType.NoSupport) {
					OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), StringLocalUtil.GetStrTable("title_13"));
				}
			}
		}

		/// <summary>
		/// The enum value is used directly as the tab selector's index, so the order of
		/// suFriend.TabIndex must match the tab order. The invite tab shows inviteView; both heart
		/// tabs show friendView.
		/// </summary>
		void SelectTab(suFriend.TabIndex tabindex) {
			curTabIndex = tabindex;

			int tabselectidx = (int)curTabIndex;
			tabSelector.SelectTab((int)curTabIndex);
			friendView.SetActive(tabindex != suFriend.TabIndex.FriendInvite);
			inviteView.SetActive(tabindex == suFriend.TabIndex.FriendInvite);
		}

		public void OnClickPlatformLogin() {
			NetworkManager.Instance.ConnectPlatform();
		}

		[ContextMenu("Editor Show")]
		void EditorShow() {
			// Opens on the invite tab, then replaces its update delegate with EditorUpdate and
			// initialises 1000 rows with no init delegate.
			OnOpened(new FriendUIOpenOption() { 
				startTabType_ = suFriend.TabIndex.FriendInvite,
				secondTabType_ = suFriend.TabIndex.HeartSend,
			});
			inviteScrollView.SetClassItemUpdateDel(EditorUpdate);
			inviteScrollView.Init(null, 1000);
		}

		[ContextMenu("Editor Show Send")]
		void EditorShowSend() {
			OnOpened(new FriendUIOpenOption() { 
				startTabType_ = suFriend.TabIndex.HeartSend,
				secondTabType_ = suFriend.TabIndex.HeartSend,
			});
		}

		void EditorUpdate(IListItem item, int realindex) {
			item.CachedGameObject.SetActive(true);
			var gameitem = (item as friendObnenixScrollViewItemSet);

			// Names the first two entries of each row using a two-per-row index, so row 5 becomes
			// "10." and "11.".
			var realdataindex = realindex * 2;
			gameitem.items[0].name = (realdataindex).ToString() + ".";
			gameitem.items[1].name = (realdataindex + 1).ToString() + ".";
		}

		[ContextMenu("Editor Test")]
		void EditorTest() {
			System.DateTime utcTime = System.DateTime.Now;
			Debug.Log(utcTime);
			// Takes the seconds between local DateTime.Now and 1970-01-01 (Kind Unspecified), logs
			// them and converts them back to show the round trip.
			var ss = (int)(utcTime - new System.DateTime(1970, 1, 1)).TotalSeconds;
			Debug.Log(ss);
			Debug.Log(new System.DateTime(1970, 1, 1).AddSeconds(ss));
		}
	}

}
