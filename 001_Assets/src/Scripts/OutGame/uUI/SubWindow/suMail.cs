/*
 * Runs the mailbox window with gift and friend tabs. OnOpened reads an optional MailUIOpenOption
 * that sets the starting tab and whether to skip the slide-in tween. Awake records the instance
 * and the tween's duration so that OnClosed can restore the tween. Receiving an item passes
 * through several guards that can show a popup and stop, then sends an acquire request. On success
 * the request updates the user's mail data, refreshes the list and count badges, and shows a
 * message or reward popup. If another sub-UI took over, the window is reopened on the same tab
 * without its tween.
 */
using EveryPang.Effect;
using SecureDataTypeExtension;
using UnityEngine;

namespace EveryPang.OutGame
{
	public class suMail : uOutGameSubUIBase
	{
		#region Property
		/// <summary>
		/// Assigned in Awake, so it stays null until an instance has awakened.
		/// </summary>
		private static suMail instance_ = null;
		public static suMail Instance_
		{
			get
			{
				return instance_;
			}
		}
		#endregion
		[SerializeField]
		private uTweenStarter tweenStarter_;

		private MailUIOpenOption option_;
		[SerializeField]
		private TweenPosition tweener_;

		/// <summary>
		/// Captured in Awake before IgnoreHudTween can set the duration to 0. OnClosed restores it
		/// and re-enables the starter, so the next normal open animates again.
		/// </summary>
		private float originTweenerDuration;

		[SerializeField]
		private UILabel tip_;
		[SerializeField]
		private uTabSelector tabSelector_;

		[SerializeField]
		private GameObject giftMailCountRoot_;
		[SerializeField]
		private UILabel giftMailCountLabel_;
		[SerializeField]
		private GameObject friendMailCountRoot_;
		[SerializeField]
		private UILabel friendMailCountLabel_;

		[SerializeField]
		private GameObject noGiftMailObj_;
		[SerializeField]
		private GameObject noFriendMailObj_;
		[SerializeField]
		private GameObject mailListRoot_;
		[SerializeField]
		private uMailList mailList_;

		/// <summary>
		/// Set by SelectGiftTab or SelectFriendTab. After an acquire, it is used to refresh the
		/// list and to reopen the window on the same tab.
		/// </summary>
		private uMailList.MailType curSelectedMailType_;

		public override eOutGameSubUIType GetUIType()
		{
			return eOutGameSubUIType.SU_Mail;
		}

		#region SubWindow Event
		public override void OnClosed(OutGameUIOptionBase _optionBase = null)
		{
			base.OnClosed(_optionBase);
			
			tweener_.GetComponent<uTweenStarter>().enabled = true;
			tweener_.duration = originTweenerDuration;
		}

		public override void OnOpened(OutGameUIOptionBase _optionBase = null)
		{
			base.OnOpened(_optionBase);

			// A direct cast: null stays null and leads to the Gift tab, while an option of another
			// type throws InvalidCastException.
			MailUIOpenOption options = (MailUIOpenOption)_optionBase;
			option_ = options;

			if (options != null)
			{
				if (options.isIgnoreTween_)
				{
					IgnoreHudTween();
				}
				Init(options.selectTap_);
			}
			else
			{
				Init(uMailList.MailType.Gift);
			}
		}

		private void IgnoreHudTween()
		{
			// Disables the starter, zeroes the duration and snaps the panel to the tween's end
			// position, so the window appears already in place.
			tweener_.GetComponent<uTweenStarter>().enabled = false;
			tweener_.duration = 0;
			tweener_.transform.localPosition = tweener_.to;
		}

		private void Awake()
		{
			instance_ = this;
			originTweenerDuration = tweener_.duration;
		}
		#endregion

		/// <summary>
		/// Returns true, after showing the reward_max popup, when the goods info says the amount
		/// cannot be added. It also returns true for Heart mail while the hot-time event or
		/// unlimited-heart time has not ended. A true result means the caller must stop.
		/// </summary>
		private bool CheckWillOvverbalanceAndShowPopup(MailInfo _mailInfo)
		{
			bool isWillGetMore = false;

			MyData.Data.eGoodsType goodsType = (MyData.Data.eGoodsType)_mailInfo.recievedInfo_.goods_type;

			// 해당 재화에 대해서만 체크하는 건에 대해서 처리해 놓음
			if (!UserInfoManager.Instance.UserInfo.goodsInfo.IsCanGetMore(goodsType, _mailInfo.recievedInfo_.goods_vol))
			{
				isWillGetMore = true;
			}

			// 하트 제한에 대해서 처리 따로 해줌.
			if (goodsType == MyData.Data.eGoodsType.Heart)
			{
				// 핫 타임 기간 중 / 핫 타임 아닌데 무한 하트가 남은 경우
				if (!UserInfoManager.Instance.UserInfo.noticeInfo_.IsHotTimeEventEnd() || !UserInfoManager.Instance.UserInfo.goodsInfo.IsUnlimitHeartTimeEnd())
				{
					isWillGetMore = true;
				}
			}

			if (isWillGetMore)
			{
				string title = StringLocalUtil.GetStrTable("popup_title01");
				string message = StringLocalUtil.GetStrTable("reward_max");
				OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_OneBtn, new popOneBtnData(title, message));
			}

			return isWillGetMore;
		}

		public void OnClickRecieveItemButton(MailInfo _mailInfo)
		{
			// Mail with msg_idx 862 or 869 is ignored by this button, and no popup is shown.
			if (_mailInfo.recievedInfo_.msg_idx == 862 || _mailInfo.recievedInfo_.msg_idx == 869)
			{
				return;
			}

			if (CheckWillOvverbalanceAndShowPopup(_mailInfo))
			{
				return;
			}

			// For goods_type 5, two more checks each show their own popup and stop: one while the
			// hot-time event is running, and one while unlimited-heart time remains.
			if (_mailInfo.recievedInfo_.goods_type == 5)
			{
				// 무한하트 불가능할 때 예외처리를 해준다.
				bool isHotTimeEvnetEnd = UserInfoManager.Instance.UserInfo.noticeInfo_.IsHotTimeEventEnd();
				if (!isHotTimeEvnetEnd)
				{
					string _title = StringLocalUtil.GetStrTable("popup_title01");
					string _message = StringLocalUtil.GetStrTable("heart_hottime_limit");
					OutGameUIManager.Instance.SimpleOneBtnPopUp(_title, _message);
					return;
				}

				bool isHaveUnlimiteHeartTime = UserInfoManager.Instance.UserInfo.goodsInfo.IsUnlimitHeartTimeEnd();
				if (!isHaveUnlimiteHeartTime)
				{
					string _title = StringLocalUtil.GetStrTable("popup_title01");
					string _message = StringLocalUtil.GetStrTable("heart_max_limit");
					OutGameUIManager.Instance.SimpleOneBtnPopUp(_title, _message);
					return;
				}
			}

			DelegateSet<cs_mailbox_acquire_c> delegateSet = DelegateSet<cs_mailbox_acquire_c>.None;
			// For error 221, the error object is cast to the acquire response, applied to the
			// user's mail data, and the window is re-initialised on the current tab. Any other
			// error goes to default parsing.
			delegateSet.AddErrorClassDel((error) =>
			{
				if (error.error == 221)
				{
					UserInfoManager.Instance.SetRecieveMailItem((cs_mailbox_acquire_c)error);
					Init(curSelectedMailType_);
				}
				else
				{
					WWWResponse.DefaultErrorParsing(error);
				}
			});


			delegateSet.AddCompleteDataDel((__data) =>
			{
				// The result is applied to user data first, so the list refresh and badge counts
				// read the updated mail lists.
				UserInfoManager.Instance.SetRecieveMailItem(__data);

				// 우편함 UI 리프레시
				mailList_.RefreshData(curSelectedMailType_);

				// Each badge shows its list's remaining count and is hidden when the list is
				// empty. The empty-state objects are not changed on this path.
				if (UserInfoManager.Instance.MailInfo.giftMailList.Count <= 0)
				{
					giftMailCountRoot_.SetActive(false);
				}
				else
				{
					giftMailCountRoot_.SetActive(true);
					giftMailCountLabel_.text = UserInfoManager.Instance.MailInfo.giftMailList.Count.ToString();
				}

				if (UserInfoManager.Instance.MailInfo.friendMailList.Count <= 0)
				{
					friendMailCountRoot_.SetActive(false);
				}
				else
				{
					friendMailCountRoot_.SetActive(true);
					friendMailCountLabel_.text = UserInfoManager.Instance.MailInfo.friendMailList.Count.ToString();
				}

				// For msg_idx 805, a fixed one-button message is shown instead of the reward
				// popup.
				if (_mailInfo.recievedInfo_.msg_idx == 805)
				{
					string _title = StringLocalUtil.GetStrTable("popup_title01");
					string _message = StringLocalUtil.GetStrTable("heart_request_send01");
					OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_OneBtn, new popOneBtnData(_title, _message));
				}
				else
				{
					OutGameUIManager.Instance.CheckAllTypesRewardAndShowGetPopup(__data.get_goods_info, null, __data.char_info, () =>
					{
						if (OutGameUIManager.Instance.CurSubUI_ == null ||
							OutGameUIManager.Instance.CurSubUI_.GetUIType() != eOutGameSubUIType.SU_Mail)
						{
							// Reopening with isIgnoreTween_ set makes the window appear in place
							// on the tab that was active.
							OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_Mail, new MailUIOpenOption() { selectTap_ = curSelectedMailType_, isIgnoreTween_ = true });
						}
					});
				}
			});

			WWWRequest.Requestmailbox_acquire(delegateSet, _mailInfo.recievedInfo_.seq);
		}

		#region Button Event
		public override void OnClickClose()
		{
			base.OnClickClose();

			tweenStarter_.PlayForward("close", () => OutGameUIManager.Instance.CloseSubUI(this));
		}

		/// <summary>
		/// Any tab value other than Gift or Friend selects nothing. The empty-state objects are
		/// only switched on here, and hiding them is left to SelectGiftTab and SelectFriendTab.
		/// </summary>
		private void Init(uMailList.MailType _selecteTab)
		{
			switch (_selecteTab)
			{
				case uMailList.MailType.Gift:
					SelectGiftTab();
					break;
				case uMailList.MailType.Friend:
					SelectFriendTab();
					break;
			}

			if (UserInfoManager.Instance.MailInfo.giftMailList.Count <= 0)
			{
				noGiftMailObj_.SetActive(true);
				giftMailCountRoot_.SetActive(false);
			}
			else
			{
				giftMailCountRoot_.SetActive(true);
				giftMailCountLabel_.text = UserInfoManager.Instance.MailInfo.giftMailList.Count.ToString();
			}

			if (UserInfoManager.Instance.MailInfo.friendMailList.Count <= 0)
			{
				noFriendMailObj_.SetActive(true);
				friendMailCountRoot_.SetActive(false);
			}
			else
			{
				friendMailCountRoot_.SetActive(true);
				friendMailCountLabel_.text = UserInfoManager.Instance.MailInfo.friendMailList.Count.ToString();
			}
		}

		#region Tab Button
		public void OnClickGiftTab()
		{
			SelectGiftTab();
		}

		/// <summary>
		/// Tab index 0 is gifts and 1 is friends, matching SelectFriendTab. The list is rebuilt
		/// only when there is mail, otherwise the empty-state object replaces it.
		/// </summary>
		private void SelectGiftTab()
		{
			curSelectedMailType_ = uMailList.MailType.Gift;
			tabSelector_.SelectTab(0);

			if (UserInfoManager.Instance.MailInfo.giftMailList.Count <= 0)
			{
				noGiftMailObj_.SetActive(true);
				mailListRoot_.SetActive(false);
			}
			else
			{
				noGiftMailObj_.SetActive(false);
				mailListRoot_.SetActive(true);
				InitGiftMailList();
			}

			tip_.text = StringLocalUtil.GetStrTable("mailbox_04");
		}

		private void InitGiftMailList()
		{
			mailList_.Init(uMailList.MailType.Gift);
		}

		public void OnClickFriendTab()
		{
			SelectFriendTab();
		}

		private void SelectFriendTab()
		{
			curSelectedMailType_ = uMailList.MailType.Friend;
			tabSelector_.SelectTab(1);

			if (UserInfoManager.Instance.MailInfo.friendMailList.Count <= 0)
			{
				noFriendMailObj_.SetActive(true);
				mailListRoot_.SetActive(false);
			}
			else
			{
				noFriendMailObj_.SetActive(false);
				mailListRoot_.SetActive(true);
				InitFriendMailList();
			}

			tip_.text = StringLocalUtil.GetStrTable("mailbox_05");
		}

		private void InitFriendMailList()
		{
			mailList_.Init(uMailList.MailType.Friend);
		}
		#endregion
		#endregion
	}

	/// <summary>
	/// The defaults open the Gift tab with the tween played.
	/// </summary>
	public class MailUIOpenOption : OutGameUIOptionBase
	{
		public uMailList.MailType selectTap_ = uMailList.MailType.Gift;
		public bool isIgnoreTween_ = false;
	}
}
