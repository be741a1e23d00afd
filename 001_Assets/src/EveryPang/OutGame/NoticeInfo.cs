/*
 * Keeps server notices keyed by msg_type, a map of special-price buy permissions and per-notice
 * "not again today" stamps saved locally, and answers timing questions about notices.
 * UpdateNoticeInfo fills the notice map, and every time query reads it, so a type absent from the
 * map counts as ended. Start and end times are parsed from the notice's day strings; type 10 uses
 * only the date part plus a whole-hour offset. Special-price notices are msg_type 20 to 25 and map
 * to buy-check ids 0 to 5 by msg_type % 20.
 */
using UnityEngine;

using System.Collections.Generic;
using MyData.Data;

using System;

namespace EveryPang.OutGame
{
	public class NoticeInfo
	{
		public NoticeInfo()
		{
		}

		/// <summary>
		/// Newest notice per msg_type; a later entry with the same type replaces the earlier one.
		/// </summary>
		Dictionary<int, notice_list> dicNoticeInfo_			= new Dictionary<int, notice_list>();
		/// <summary>
		/// Buy-check id to whether the special price may be bought; only the array overload adds
		/// keys, the single-id overload only updates existing ones.
		/// </summary>
		Dictionary<int, bool>        dicSpecialPricePossibleToBuyInfo_ = new Dictionary<int, bool>();
		
		/// <summary>
		/// Set by UpdateNoticeInfo for msg_type 21 to 25, not 20.
		/// </summary>
		private notice_list seasonSpecialPriceNoticeInfo_	= null;

		public notice_list SeasonSpecialPriceNoticeInfo_
		{
			get { return seasonSpecialPriceNoticeInfo_; }
		}

		public void SetSeasonSpecialPriceNoticeInfo( notice_list _info )
		{
			seasonSpecialPriceNoticeInfo_ = _info;
		}

		/// <summary>
		/// Null or empty input leaves the map as it is; each entry's buy_check becomes the key and
		/// buy != 0 the value, later duplicates overwriting earlier ones.
		/// </summary>
		public void SetSpecialPricePossibleToBuyInfo( specialprice_buy_info[] _specialPriceBuyInfo )
		{
			if( _specialPriceBuyInfo == null ||
				_specialPriceBuyInfo.Length <= 0 )
			{
				return;
			}

			for( int i = 0; i<_specialPriceBuyInfo.Length; ++i )
			{
				specialprice_buy_info info = _specialPriceBuyInfo[ i ];
				int                   noticeTableId        = info.buy_check;
				bool                  isPossibleToBuyByLv  = ( info.buy == 0 ) ? false : true;

				if( ! dicSpecialPricePossibleToBuyInfo_.ContainsKey( noticeTableId ) )
				{
					dicSpecialPricePossibleToBuyInfo_.Add( noticeTableId, isPossibleToBuyByLv );
					continue;
				}

				dicSpecialPricePossibleToBuyInfo_[ noticeTableId ] = isPossibleToBuyByLv;
			}
		}

		/// <summary>
		/// Ids not yet added by the array overload are ignored, so this can only change an existing
		/// permission.
		/// </summary>
		public void SetSpecialPricePossibleToBuyInfo( int _buyCheckId, bool _isPossibleToBuy )
		{
			if( ! dicSpecialPricePossibleToBuyInfo_.ContainsKey( _buyCheckId ) )
			{
				return;
			}

			dicSpecialPricePossibleToBuyInfo_[ _buyCheckId ] = _isPossibleToBuy;
		}
		
		/// <summary>
		/// False for null, an ended or unknown notice, or an unregistered buy-check id; e.g.
		/// msg_type 23 maps to id 3 and that id's stored flag is returned.
		/// </summary>
		public bool IsPossibleToBuySpecialPrice( notice_list _noticeInfo )
		{
			if( _noticeInfo == null )
			{
				return false;
			}

			if( IsNoticeTimeEnd( _noticeInfo.msg_type ) )
			{
				return false;
			}

			int buyCheckId = ConvertMsgIndexToSpecialPriceBuyCheckID( _noticeInfo.msg_type);

			if( ! dicSpecialPricePossibleToBuyInfo_.ContainsKey( buyCheckId ) )
			{
				return false;
			}

			bool isPossibleToBuy = dicSpecialPricePossibleToBuyInfo_[ buyCheckId ];

			return isPossibleToBuy;
		}

		public bool IsSpecialPriceNoticeMsgType( int _msgType )
		{
			// Inclusive range 20 to 25.
			bool isSpecialPriceNoticeMsg = ( 20 <= _msgType ) &&
				 						   ( _msgType <= 25 );

			return isSpecialPriceNoticeMsg;
		}

		public bool IsSpecialPriceNotice( notice_list _noticeInfo )
		{
			if( _noticeInfo == null )
			{
				return false;
			}

			int msgType = _noticeInfo.msg_type;

			bool isSpecialPriceNoticeMsg = IsSpecialPriceNoticeMsgType( msgType );

			return isSpecialPriceNoticeMsg;
		}

		public int ConvertMsgIndexToSpecialPriceBuyCheckID( int _msgType )
		{
			if( ! IsSpecialPriceNoticeMsgType( _msgType ) )
			{
				return -1;
			}

			// e.g. 20 gives 0 and 25 gives 5; non-special types returned -1 above.
			int buyCheckId = _msgType % 20;

			return buyCheckId;
		}

		/// <summary>
		/// Notice type whose times are a date plus an hour offset; also the type used by the
		/// hot-time helpers.
		/// </summary>
		const int HotTimeEventNoticeType = 10;

		public Dictionary<int, notice_list> DicNoticeInfo_
		{
			get{ return dicNoticeInfo_; }
		}

		public void UpdateNoticeInfo( notice_list[] _infoList )
		{
			if( null == _infoList ||
				_infoList.Length <= 0 )
			{
				return;
			}

			for( int i = 0, maxCount = _infoList.Length; i<maxCount; ++i )
			{
				notice_list curInfo = _infoList[ i ];

				if( 21 <= curInfo.msg_type &&
					curInfo.msg_type <= 25 )
				{
					SetSeasonSpecialPriceNoticeInfo( curInfo );
				}

				int noticeType = curInfo.msg_type;

				// Insert, then assign: either way the newest entry for the type wins.
				if( ! dicNoticeInfo_.ContainsKey( noticeType ) )
				{
					dicNoticeInfo_.Add( noticeType, curInfo );
				}

				dicNoticeInfo_[ noticeType ] = curInfo;
			}
		}

		public notice_list GetNoticeInfo( int _noticeType )
		{
			notice_list noticeInfo = null;
			// TryGetValue leaves null when the type is absent.
			dicNoticeInfo_.TryGetValue( _noticeType, out noticeInfo );

			return noticeInfo;
		}

		public bool IsHotTimeEventEnd()
		{
			return IsNoticeTimeEnd( HotTimeEventNoticeType );
		}

		public TimeSpan GetHotTimeEventEndTimeSpan()
		{
			return  GetNoticeEndRemainTimeSpan( HotTimeEventNoticeType );
		}

		public DateTime GetNoticeStartTime_UTC( int _noticeType )
		{
			notice_list noticeInfo = GetNoticeInfo( _noticeType );

			if( noticeInfo == null )
			{
				Debug.LogFormat( "GetNoticeStartTime_UTC() - 없는 공지 타입에 사용 : {0}", _noticeType );
				// MinValue stands for a missing notice; isTimeToShow then returns false because
				// the end check fails.
				return DateTime.MinValue;
			}

			if( _noticeType == HotTimeEventNoticeType )
			{
				// The time of day in start_day is dropped: a date part D with start_time 9 gives D
				// at 09:00, whatever time the string held.
				string[] splitedDayString = noticeInfo.start_day.Split( ' ' );
				string   resultString     = splitedDayString[ 0 ] + " 00:00:00";
				
				// DateTime.Parse follows the current culture and throws when the string cannot be
				// parsed.
				DateTime result = DateTime.Parse( resultString );
				result = result.AddHours( noticeInfo.start_time );

				return result;
			}

			DateTime _startTime = DateTime.Parse( noticeInfo.start_day );

			return _startTime;
		}

		public bool IsNoticeTimeEnd( int _noticeType )
		{
			notice_list noticeInfo = GetNoticeInfo( _noticeType );

			if( noticeInfo == null ) // 없는 공지에 대한 체크는 이벤트가 종료되었음을 의미한다.
			{
				return true;
			}

			DateTime  endTime   = GetNoticeEndTime_UTC( _noticeType );
			// The parsed end time is compared with DateTime.UtcNow directly, so stored strings are
			// read as UTC.
			TimeSpan  remainTimeSpan = endTime - DateTime.UtcNow;

			// Reaching the end time exactly counts as ended.
			bool isEnd = ( remainTimeSpan.TotalMilliseconds <= 0d );
			
			return isEnd;
		}

		public DateTime GetNoticeEndTime_UTC( int _noticeType )
		{
			notice_list noticeInfo = GetNoticeInfo( _noticeType );
			
			if( noticeInfo == null )
			{
				Debug.LogFormat( "GetNoticeEndTime_UTC() - 없는 공지 타입에 사용 : {0}", _noticeType );
				return DateTime.MinValue;
			}

			if( _noticeType == HotTimeEventNoticeType )
			{
				string[] splitedDayString = noticeInfo.end_day.Split( ' ' );
				string   resultString     = splitedDayString[ 0 ] + " 00:00:00";
				
				DateTime result = DateTime.Parse( resultString );
				result = result.AddHours( noticeInfo.end_time );

				return result;
			}

			DateTime _endTime = DateTime.Parse( noticeInfo.end_day );

			return _endTime;
		}

		public TimeSpan GetNoticeEndRemainTimeSpan( int _noticeType )
		{
			// Negative once the end has passed; for a missing notice it is hugely negative because
			// the end is DateTime.MinValue.
			return ( GetNoticeEndTime_UTC( _noticeType ) - DateTime.UtcNow );
		}

		public DateTime GetNoticeStartTime_Local( int _noticeType )
		{
			// Reads through the global user info's NoticeInfo, not this instance.
			DateTime utcStartTime = UserInfoManager.Instance.UserInfo.noticeInfo_.GetNoticeStartTime_UTC( _noticeType );

			// ToLocalTime treats the parsed, unspecified-kind time as UTC.
			DateTime localStartTime = utcStartTime.ToLocalTime();

			return localStartTime;
		}

		public DateTime GetNoticeEndTime_Local( int _noticeType )
		{
			DateTime utcEndTime = UserInfoManager.Instance.UserInfo.noticeInfo_.GetNoticeEndTime_UTC( _noticeType );
			
			DateTime localEndTime = utcEndTime.ToLocalTime();
			
			return localEndTime;
		}

		/// <summary>
		/// Session-only record of notice types already shown, without duplicates; not saved, unlike
		/// the not-again-today stamp.
		/// </summary>
		List<int> alreadyShownNoticeList_ = new List<int>();

		public void SetShownNotice( int _noticeType )
		{
			if( alreadyShownNoticeList_.Contains( _noticeType ) )
			{
				return;
			}

			alreadyShownNoticeList_.Add( _noticeType );
		}

		public bool isNoticeAlreadyShown( int _noticeType )
		{
			return alreadyShownNoticeList_.Contains( _noticeType );
		}

		public void SetNotShowAgainToday( int _noticeType )
		{
			// The stamp holds only the local month and day, e.g. 3/7; the year is not stored.
			string todayStampString = string.Format( "{0}/{1}", DateTime.Today.Month, DateTime.Today.Day );
			
			string saveKey = "NotShowAgainTodayNotice" + _noticeType;

			SaveLocalUtil.SaveValue( saveKey, todayStampString );
		}

		/// <summary>
		/// False when nothing is saved; true only when the saved month and day equal today's local
		/// date.
		/// </summary>
		public bool IsNotShowAgainToday( int _noticeType )
		{
			string saveKey = "NotShowAgainTodayNotice" + _noticeType;
			
			string prevTimeStampString = string.Empty;
			SaveLocalUtil.GetValue( saveKey, out prevTimeStampString, string.Empty );

			if( string.IsNullOrEmpty( prevTimeStampString ) )
			{
				return false;
			}
			
			char[]   splitter               = new char[]{ '/' };
			string[] splitedPrevTimeStamp   = prevTimeStampString.Split( splitter, System.StringSplitOptions.RemoveEmptyEntries );
			int      prevMonth              = Convert.ToInt32( splitedPrevTimeStamp[ 0 ] );
			int      prevDay                = Convert.ToInt32( splitedPrevTimeStamp[ 1 ] );

			int curMonth = DateTime.Today.Month;
			int curDay   = DateTime.Today.Day;

			if( prevMonth == curMonth &&
				prevDay   == curDay )
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// True only while start &lt;= now &lt; end in UTC.
		/// </summary>
		public bool isTimeToShow( int _noticeType )
		{
			DateTime curTime = DateTime.UtcNow;
			
			DateTime startTime = GetNoticeStartTime_UTC( _noticeType );
			TimeSpan startPassedTimeSpan = curTime - startTime;

			if( startPassedTimeSpan.TotalMilliseconds < 0d )
			{
				return false;
			}

			DateTime endTime = GetNoticeEndTime_UTC( _noticeType );
			TimeSpan endPassedTimeSpan = curTime - endTime;
			
			if( endPassedTimeSpan.TotalMilliseconds >= 0d )
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// MinValue at first, so the first IsTimeToRequestNoticeInfo call returns true.
		/// </summary>
		private DateTime noticeInfoCheckedTime_ = DateTime.MinValue;

		public void SetNoticeInfoCheckedTime( DateTime _setTime )
		{
			noticeInfoCheckedTime_ = _setTime;
		}

		public bool IsTimeToRequestNoticeInfo()
		{
			TimeSpan passedTime = DateTime.UtcNow - noticeInfoCheckedTime_;

			// Strictly more than one minute: exactly 60 seconds after the stamp still gives false.
			bool isOverOneMinute = ( passedTime.TotalMinutes > 1d ) ? true : false;

			return isOverOneMinute;
		}
	}
}
