/*
 * Shared row view for one mail entry. SetInfo looks up the mail by tab and index in
 * UserInfoManager's lists, stores it in curMailInfo_, and fills the icon, message, gift amount and
 * expiry text. Update then refreshes the remaining time every frame for mails that have an end
 * date, and the receive button passes curMailInfo_ to suMail.
 */
namespace EveryPang.OutGame
{
	using UnityEngine;
	using stMaster = MyData.Data;
	using System;

	public class uMailScrollViewElementBase : MonoBehaviour 
	{
		[SerializeField]
		protected UITexture iconTexture_;
		[SerializeField]
		protected UISprite iconSprite_;
		[SerializeField]
		protected UILabel message_;
		[SerializeField]
		protected UILabel countLabel_;

		[SerializeField]
		protected UILabel remainTime_;
		[SerializeField]
		protected GameObject remainTimeRoot_;

		protected MailInfo curMailInfo_;

		[SerializeField]
		protected uIcon icon_;

		public virtual void SetInfo(uMailList.MailType _mailType, int _index)
		{
			switch( _mailType )
			{
			case uMailList.MailType.Gift:
				// An out-of-range index hides the row and returns before any label is touched.
				if( _index < 0 || _index >= UserInfoManager.Instance.MailInfo.giftMailList.Count )
				{
					gameObject.SetActive(false);
					return;
				}

				curMailInfo_ = UserInfoManager.Instance.MailInfo.giftMailList[_index];
				break;

			case uMailList.MailType.Friend:
				if( _index < 0 || _index >= UserInfoManager.Instance.MailInfo.friendMailList.Count )
				{
					gameObject.SetActive(false);
					return;
				}
				
				curMailInfo_ = UserInfoManager.Instance.MailInfo.friendMailList[_index];
				break;
			// None returns without changing visibility or any label.
			default:
				return;
			}

			gameObject.SetActive(true);

			icon_.SetInfo( curMailInfo_ );

			message_.text = Define.GetMailMessageText( curMailInfo_.recievedInfo_ );


			if( _mailType == uMailList.MailType.Gift )
			{
				if( curMailInfo_.recievedInfo_.goods_vol > 0 )
				{
					// Writes a plus sign and group separators, so 12500 shows as +12,500; zero or
					// a negative amount clears the label.
					countLabel_.text = string.Format("+{0:#,##0}", curMailInfo_.recievedInfo_.goods_vol );
				}
				else
				{
					countLabel_.text = string.Empty;
				}
			}

			//받은 메일은 만료 날짜가 0으로 들어오기 때문에
			if( curMailInfo_.recievedInfo_.end_date <= 0 )
			{
				// Because this branch is chosen, Update will also skip refreshing the text for
				// this mail.
				remainTime_.text = StringLocalUtil.GetStrTable("unlimited");
			}
			else
			{
				remainTime_.text = GetRemainTimeText( Util.GetRemainTimeSpan( curMailInfo_.endTime_ ) );
			}

			// The index is padded to three digits, so 7 becomes MailScrollViewElement_007.
			gameObject.name = "MailScrollViewElement_" + _index.ToString("000");
		}

		void Update()
		{
			// The text is recomputed each frame from endTime_ rather than counted down, so it
			// stays tied to the stored end time.
			if( curMailInfo_ != null )
			{
				if( curMailInfo_.recievedInfo_.end_date > 0 )
				{
					remainTime_.text = GetRemainTimeText( Util.GetRemainTimeSpan( curMailInfo_.endTime_ ) );
				}
			}
		}

		/// <summary>
		/// Picks two units by size: a day or more gives days and hours; under a day with hours left
		/// gives zero-padded hours and minutes; anything shorter gives zero-padded minutes and
		/// seconds. The localized strings serve as the format patterns.
		/// </summary>
		protected virtual string GetRemainTimeText(TimeSpan _remainTimeSpan)
		{
			string retStr = string.Empty;

			if ( _remainTimeSpan.Days >= 1 )
			{
				string day = StringLocalUtil.GetStrTable("day"); 
				string hour = StringLocalUtil.GetStrTable("hour");
				retStr = string.Format( day , _remainTimeSpan.Days) + " " + string.Format( hour, _remainTimeSpan.Hours);
			}
			else if ( _remainTimeSpan.Hours > 0 )
			{
				string hour = StringLocalUtil.GetStrTable("hour");
				string minute = StringLocalUtil.GetStrTable("minute");
				retStr = string.Format( hour, _remainTimeSpan.Hours.ToString("00")) + " " + string.Format( minute, _remainTimeSpan.Minutes.ToString("00"));
			}
			else
			{
				string minute = StringLocalUtil.GetStrTable("minute");
				string second = StringLocalUtil.GetStrTable("second");
				retStr = 	string.Format( minute , _remainTimeSpan.Minutes.ToString("00")) + " " + string.Format( second, _remainTimeSpan.Seconds.ToString("00"));
			}

			return retStr;
		}

		public void OnClickRecieveItemButton()
		{
			suMail.Instance_.OnClickRecieveItemButton( curMailInfo_ );
		}
	}
}
