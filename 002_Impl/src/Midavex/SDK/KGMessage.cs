using Midavex.Base;
using Midavex.Internal;
using Midavex.SDK.Internal;
using System;
using System.Collections.Generic;

namespace Midavex.SDK
{
	/// <summary>
	/// 메세지 데이터 정보에 대한 처리 기능을 제공합니다.
	/// </summary>
	public sealed class KGMessage : KGObject<string, object>
	{
		/// <summary>
		/// 초기화을 위한 페이지키
		/// </summary>
		public static readonly long PageKeyInit = long.MaxValue;
		/// <summary>
		/// 더 이상 찾을 께 없음을 나타내는 페이지키
		/// </summary>
		public static readonly long PageKeyEnd = -1;

		/// <summary>
		/// 쿠폰 senderId
		/// </summary>
		public static readonly string SenderIdCoupon = "coupon";
		/// <summary>
		/// 프로모션 senderId
		/// </summary>
		public static readonly string SenderIdPromotion = "promotion";
		/// <summary>
		/// 운영자 senderId
		/// </summary>
		public static readonly string SenderIdAdmin = "admin";
		/// <summary>
		/// 공지사항 senderId
		/// </summary>
		public static readonly string SenderIdNotice = "notice";
		/// <summary>
		/// 업적보상 senderId
		/// </summary>
		public static readonly string SenderIdAchievement = "achievement";
		/// <summary>
		/// 토너먼트 senderId
		/// </summary>
		public static readonly string SenderIdTournament = "tournament";

		/// <summary>
		/// 인박스 messageBoxId
		/// </summary>
		public static readonly string MessageBoxId_Inbox = "inbox";

		internal KGMessage(Dictionary<string, object> dic) : base(dic) {
			BuildSubitems();
		}

		void BuildSubitems() {
			items = new List<KGItem>();

			var itemsArr = GetValueOrDefault(keyItems, new Dictionary<string, object>[0]);
			foreach (var itemDic in itemsArr) {
				items.Add(new KGItem(itemDic));
			}

			var mailDic = GetValueOrDefault(keyMessage, new Dictionary<string, object>());
			foreach (var kv in mailDic) {
				this[kv.Key] = kv.Value;
			}
		}

		/// <summary>
		/// 메세지 Id를 반환합니다.
		/// </summary>
		public string messageId
		{
			get { return GetValueOrDefault(keyMessageId, (string)null); }
		}
		
		/// <summary>
		/// 메세지가 저장된 박스 Id를 반환합니다.
		/// </summary>
		public string messageBoxId
		{
			get { return GetValueOrDefault(keyMessageBoxId, (string)null); }
		}
		
		/// <summary>
		/// 메세지의 상태를 반환합니다.
		/// 만료이면 만료상태를, 아직 읽지 않았으면 unread, 읽었으면 read, 삭제가 되었으면 deleted 상태를 얻을 수 있습니다.
		/// </summary>
		public KGMessageState state {
			get {
				return GetValueOrDefault(keyMessageState, KGMessageState.Expired);
			}
		}

		/// <summary>
		/// 메세지의 발신자 Id를 반환합니다.
		/// </summary>
		public string senderId
		{
			get { return GetValueOrDefault(keySenderId, (string)null); }
		}

		/// <summary>
		/// 메세지의 제목을 반환합니다.
		/// </summary>
		public string title
		{
			get { return GetValueOrDefault(keyTitle, (string)null); }
		}
		
		/// <summary>
		/// 메세지의 본문을 반환합니다.
		/// </summary>
		public string body
		{
			get { return GetValueOrDefault(keyBody, (string)null); }
		}

		/// <summary>
		/// 보상 아이템 목록을 반환합니다.
		/// </summary>
		public List<KGItem> items
		{
			get; private set;
		}

		/// <summary>
		/// 메세지 읽은 시간을 반환합니다.
		/// </summary>
		public long readTime
		{
			get { return GetValueOrDefault(keyReadTime, 0L); }
		}
		
		/// <summary>
		/// 메세지 만료 기한 시간을 반환합니다.
		/// </summary>
		public long expiryTime
		{
			get { return GetValueOrDefault(keyExpiryTime, 0L); }
		}

		/// <summary>
		/// 리소스 맵을 가져옵니다.
		/// </summary>
		public Dictionary<string, object> resourceMap {
			get {
				return GetValueOrDefault(keyResourceMap, (Dictionary<string, object>)null);
			}
		}
		
		/// <summary>
		/// 객체를 자세한 문자열로 표현합니다.
		/// </summary>
		/// <returns>객체를 나타낸 문자열</returns>
		public override string ToString()
		{
			return string.Format("<KGMessage(messageId:{0}, messageBoxId:{1}, senderId:{2}, state:{3}, title:{4}, body:{5}, resourceMap:{6}, items:{7}, readTime:{8}, expiryTime:{9})>",
				messageId, messageBoxId, senderId, state.ToString(), title, body, KGJson.ObjectToJson(resourceMap), items, readTime, expiryTime);
		}

		#region LoadMessages
		private static void _LoadMessages(string mailboxId, KGMessageState states, long pageKey, int count, Base.Action<KGResult, List<KGMessage>, long, int, int> callback) {
			using (new Logger()) {
				List<KGMessage> mails = null;

				long nextPageKey = 0;
				int maxCount = 0;
				int totalCount = 0;

				InterfaceBroker.RequestAsync("Zinny://Message.loadMessages", () => {
					var rstates = new List<string>();
					if ((states & KGMessageState.Read	) != 0) { rstates.Add(KGMessageState.Read.ToString()); }
					if ((states & KGMessageState.Unread	) != 0) { rstates.Add(KGMessageState.Unread.ToString()); }
					if ((states & KGMessageState.Deleted) != 0) { rstates.Add(KGMessageState.Deleted.ToString()); }
					if ((states & KGMessageState.Expired) != 0) { rstates.Add(KGMessageState.Expired.ToString()); }
					
					var reqParams = new Dictionary<string, object>();
					reqParams.Add("pageKey", pageKey);
					reqParams.Add("states", rstates);
					reqParams.Add("count", count);
					reqParams.Add("messageBoxId", mailboxId);
					return reqParams;
				}, content => {
					mails = new List<KGMessage>();
					if (((object[])content["messages"]).Length != 0)
					{
						foreach (var dic in ((Dictionary<string, object>[])content["messages"]))
						{
							mails.Add(new KGMessage(dic));
						}
					}
					
					nextPageKey = Convert.ToInt64(content["nextPageKey"]);
					maxCount = Convert.ToInt32(content["maxCount"]);
					totalCount = Convert.ToInt32(content["totalCount"]);
				}, result => {
					if (callback != null) callback(result, mails, nextPageKey, maxCount, totalCount);
				});
			}
		}

		/// <summary>
		/// 메세지를 읽어 옵니다.
		/// </summary>
		/// <param name="messageBoxId">읽어오고자 하는 메시지 박스 Id</param>
		/// <param name="states">조횔할 메세지 상태들</param>
		/// <param name="nextPageKey">PageKeyInit 최신 것부터 조회, PageKeyEnd 더이상 조회할 메세지가 없음</param>
		/// <param name="count">읽어올 메세지의 개수</param>
		/// <param name="callback">처리결과를 통지 받을 콜백</param>
		public static void LoadMessages(string messageBoxId, KGMessageState states, long nextPageKey, int count, KGResultWithMessagesCallback callback)
		{
			_LoadMessages(messageBoxId, states, nextPageKey, count, delegate(KGResult a, List<KGMessage> b, long c, int d, int e) {
				if (callback != null) callback.Invoke(a, b, c, d, e);
			});
		}
		#endregion

		#region LoadUnreadMessageCount
		private static void _LoadUnreadMessageCount(string messageBoxId, Action<KGResult, int> callback) {
			using (new Logger()) {
				int messageCount = 0;

				InterfaceBroker.RequestAsync("Zinny://Message.loadUnreadMessageCount", () => {
					var reqParams = new Dictionary<string, object>();
					reqParams.Add("messageBoxId", messageBoxId);
					return reqParams;
				}, content => {
					messageCount = (int)content["count"];
				}, result => {
					if (callback != null) callback(result, messageCount);
				});
			}
		}
		
		/// <summary>
		/// 읽어 오지 않은 메세지의 개수를 확인합니다.
		/// </summary>
		/// <param name="messageBoxId">확인하고자 하는 메시지 박스 Id</param>
		/// <param name="callback">처리결과를 통지 받을 콜백</param>
		public static void LoadUnreadMessageCount(string messageBoxId, KGResultWithMessageCountCallback callback)
		{
			_LoadUnreadMessageCount(messageBoxId, delegate(KGResult x, int y) {
				if (callback != null) callback.Invoke(x, y);
			});
		}
		#endregion


		#region MarkAsReadMessages
		private static Midavex.Base.Unity.KGFuture<KGResult> _MarkAsReadMessages(List<KGMessage> messages, Action<KGResult> callback) {
			using (new Logger()) {
				return InterfaceBroker.RequestAsync("Zinny://Message.markAsReadMessages", () => {
					var messagesList = new List<Dictionary<string, object>>();
					foreach (var message in messages) {
						messagesList.Add(message.AsDictionary());
					}
					var reqParams = new Dictionary<string, object>();
					reqParams.Add("messages", messagesList);
					return reqParams;
				}, result => {
					if (result.code == KGResultCode.Success) {
						foreach (var message in messages) {
							message[keyMessageState] = KGMessageState.Read.ToString();
						}
					}
					if (callback != null) callback(result);
				});
			}
		}
		
		/// <summary>
		/// 읽음 처리를 합니다.
		/// </summary>
		/// <param name="messages">읽음 처리할 메세지들</param>
		/// <param name="callback">처리결과를 통지 받을 콜백</param>
		public static void MarkAsReadMessages(List<KGMessage> messages, KGResultCallback callback)
		{
			_MarkAsReadMessages(messages, delegate(KGResult x) {
				if (callback != null) callback.Invoke(x);
			});
		}
		#endregion





		#region DeleteMessages
		private static Midavex.Base.Unity.KGFuture<KGResult> _DeleteMessages(List<KGMessage> messages, Action<KGResult> callback) {
			using (new Logger()) {
				return InterfaceBroker.RequestAsync("Zinny://Message.deleteMessages", () => {
					var messagesList = new List<Dictionary<string, object>>();
					foreach (var message in messages) {
						messagesList.Add(message.AsDictionary());
					}
					var reqParams = new Dictionary<string, object>();
					reqParams.Add("messages", messagesList);
					return reqParams;
				}, result => {
					if (result.code == KGResultCode.Success) {
						foreach (var message in messages) {
							message[keyMessageState] = KGMessageState.Deleted.ToString();
						}
					}
					if (callback != null) callback(result);
				});
			}
		}
		
		/// <summary>
		/// 메세지를 삭제합니다.
		/// </summary>
		/// <param name="messages">삭제할 메시지들</param>
		/// <param name="callback">처리결과를 통지 받을 콜백</param>
		public static void DeleteMessages(List<KGMessage> messages, KGResultCallback callback)
		{
			_DeleteMessages(messages, delegate(KGResult x) {
				if (callback != null) callback.Invoke(x);
			});
		}
		#endregion

		static readonly string keyMessage		= "message";
		static readonly string keyMessageId		= "messageId";
		static readonly string keyMessageBoxId	= "messageBoxId";
		static readonly string keyMessageState	= "state";
		static readonly string keySenderId		= "senderId";
		static readonly string keyTitle			= "title";
		static readonly string keyBody			= "body";
		static readonly string keyItems			= "items";
		static readonly string keyReadTime		= "readTime";
		static readonly string keyExpiryTime	= "expiredTime";
		static readonly string keyResourceMap	= "resourceMap";
	}
}
