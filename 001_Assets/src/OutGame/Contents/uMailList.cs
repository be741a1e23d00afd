/*
 * Drives the mail window's two infinite scroll lists, gift and friend, and shows one at a time.
 * Init picks the tab, records its mail count from UserInfoManager's mail lists and hands
 * OnUpdateScrollView to that tab's scroll control, which calls it back with row transforms and
 * indexes. RefreshData recounts after a list changes, and a mail-expiry listener registered in
 * Awake reinitialises the tab the expired mail belongs to. The row callback reads curMailType_ and
 * mailCount_, so both must be set before the scroll control starts calling it.
 */
namespace EveryPang.OutGame
{
	using UnityEngine;

	public class uMailList : MonoBehaviour 
	{
		public enum MailType
		{
			None,
			Gift,
			Friend
		}

		[SerializeField]
		InfiniteScrollViewControl giftMailScrollView_;
		[SerializeField]
		InfiniteScrollViewControl friendMailScrollView_;

		[SerializeField]
		Transform elementRoot_;

		[SerializeField]
		GameObject giftMailListRoot_;
		[SerializeField]
		GameObject friendMailListRoot_;

		MailType curMailType_;

		int mailCount_;

		[SerializeField]
		int totalElementCount_ = 6;

		void Awake()
		{
			UserInfoManager.Instance.UserInfo.mailInfo.RegisterListener_MailTimeEnd( OnMailTimeEnd );
		}

		void OnDestroy()
		{
			// Any exception from unregistering is swallowed so that destruction carries on.
			try 
			{
				UserInfoManager.Instance.UserInfo.mailInfo.RemoveListener_MailTimeEnd( OnMailTimeEnd );
			} 
			catch 
			{
			}
		}

		void OnMailTimeEnd(MailInfo _mailInfo)
		{
			// Tab 0 maps to Gift and tab 1 to Friend; any other value leaves both lists as they
			// are.
			switch( _mailInfo.recievedInfo_.tab )
			{
			case 0:
				Init(MailType.Gift);
				break;
			case 1:
				Init(MailType.Friend);
				break;
			}
		}

		public void Init(MailType _mailType)
		{
			curMailType_ = _mailType;

			GameObject curShowMailRoot = null;
			InfiniteScrollViewControl curInitInfiniteScrollViewControl = null;

			switch( _mailType )
			{
			case MailType.Gift:
				mailCount_ = UserInfoManager.Instance.MailInfo.giftMailList.Count;

				giftMailListRoot_.SetActive(true);
				friendMailListRoot_.SetActive(false);

				curShowMailRoot = giftMailListRoot_;
				curInitInfiniteScrollViewControl = giftMailScrollView_;
				break;

			case MailType.Friend:
				mailCount_ = UserInfoManager.Instance.MailInfo.friendMailList.Count;

				giftMailListRoot_.SetActive(false);
				friendMailListRoot_.SetActive(true);

				curShowMailRoot = friendMailListRoot_;
				curInitInfiniteScrollViewControl = friendMailScrollView_;
				break;
			}

			Debug.Log(mailCount_);

			// Precondition: _mailType must be Gift or Friend, since with None no control is chosen
			// and this call dereferences null.
			curInitInfiniteScrollViewControl.Init(OnUpdateScrollView, mailCount_);
		}

		public void RefreshData(MailType _mailtype)
		{
			switch( _mailtype )
			{
			case MailType.Friend:
				mailCount_ = UserInfoManager.Instance.MailInfo.friendMailList.Count;
				friendMailScrollView_.RefreshData(mailCount_);

				// With fewer than 5 rows, the view is moved back by its current y offset so the
				// short list is not left scrolled away; for example, a localPosition.y of 120
				// gives a relative move of -120.
				if (mailCount_ < 5)
				{
					friendMailScrollView_.MoveScroll_TeleportWithRelativeAmount( -friendMailScrollView_.transform.localPosition.y );
				}

				break;

			case MailType.Gift:
				mailCount_ = UserInfoManager.Instance.MailInfo.giftMailList.Count;
				giftMailScrollView_.RefreshData(mailCount_);

				if (mailCount_ < 5)
				{
					giftMailScrollView_.MoveScroll_TeleportWithRelativeAmount( -giftMailScrollView_.transform.localPosition.y );
				}

				break;
			}
		}

		void OnUpdateScrollView( Transform _initScrollViewElement, int _index )
		{
			// Indexes outside 0..mailCount_-1 are slots with no mail behind them and are hidden;
			// for example, index 6 with 6 mails.
			if( _index < 0 || _index > mailCount_ - 1 )
			{
				_initScrollViewElement.gameObject.SetActive(false);
				return;
			}
			
			_initScrollViewElement.gameObject.SetActive(true);

			// The branch follows curMailType_ rather than a parameter, so it reflects the most
			// recent Init call.
			switch( curMailType_ )
			{
			case MailType.Gift:
				uGiftMailScrollViewElement giftMailScrollViewElement = _initScrollViewElement.GetComponent<uGiftMailScrollViewElement>();
				
				if( giftMailScrollViewElement != null )
				{
					giftMailScrollViewElement.SetInfo(curMailType_, _index);
				}
				break;
			case MailType.Friend:
				uFriendMailScrollViewElement friendMailScrollViewElement = _initScrollViewElement.GetComponent<uFriendMailScrollViewElement>();

				if( friendMailScrollViewElement != null )
				{
					friendMailScrollViewElement.SetInfo(curMailType_, _index);
				}
				break;
			}
		}
	}
}
