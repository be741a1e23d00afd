/*
 * Opens native support screens such as customer service, notices, events, an in-app web view and
 * the community through asynchronous InterfaceBroker requests. Each private method declares a
 * local deepLinkUrl that the onContent handler fills from the response and the completion callback
 * then passes on with the result. The URL reaches the caller only if content arrives before
 * completion; otherwise the caller gets null. Public overloads choose the param key, such as
 * noticeKey, eventKey, url, pageCode or articleId, or send empty params.
 */
using Midavex.SDK.Internal;
using System;
using System.Collections.Generic;

namespace Midavex.SDK
{
	public sealed class KGSupport
	{
		private static void _ShowCSView(Action<KGResult, string> callback)
		{
			using (new Midavex.Internal.Logger())
			{
				// Captured by both lambdas, so the value set in onContent is the one the callback
				// later reads.
				string deepLinkUrl = null;
				InterfaceBroker.RequestAsync(
					uri: "Zinny://Support.showCSView",
					@params: delegate { return new Dictionary<string, object> { }; },
					onContent: delegate (Dictionary<string, object> content) { deepLinkUrl = (string)content["deepLinkUrl"]; },
					callback: delegate (KGResult result) { if (callback != null) { callback(result, deepLinkUrl); } }
					);
			}
		}

		/// <summary>
		/// Wraps the nullable callback so the private method always receives a delegate.
		/// </summary>
		public static void ShowCSView(KGResultWithDeepLinkUrlCallback callback = null)
		{
			_ShowCSView(callback: delegate (KGResult x, string y) { if (callback != null) { callback(x, y); } });
		}

		private static void _ShowNoticeView(string noticeKey, Action<KGResult, string> callback)
		{
			using (new Midavex.Internal.Logger())
			{
				string deepLinkUrl = null;
				InterfaceBroker.RequestAsync(
					uri: "Zinny://Support.showNoticeView",
					@params: delegate { return new Dictionary<string, object> { { "noticeKey", noticeKey } }; },
					onContent: delegate (Dictionary<string, object> content) { deepLinkUrl = (string)content["deepLinkUrl"]; },
					callback: delegate (KGResult result) { if (callback != null) { callback(result, deepLinkUrl); } }
					);
			}
		}

		public static void ShowNoticeView(string noticeKey, KGResultWithDeepLinkUrlCallback callback = null)
		{
			_ShowNoticeView(noticeKey, callback: delegate (KGResult x, string y) { if (callback != null) { callback(x, y); } });
		}

		/// <summary>
		/// Same URI as the keyed overload but with empty params, so the native side gets no
		/// noticeKey at all.
		/// </summary>
		private static void _ShowNoticeView(Action<KGResult, string> callback)
		{
			using (new Midavex.Internal.Logger())
			{
				string deepLinkUrl = null;
				InterfaceBroker.RequestAsync(
					uri: "Zinny://Support.showNoticeView",
					@params: delegate { return new Dictionary<string, object> { }; },
					onContent: delegate (Dictionary<string, object> content) { deepLinkUrl = (string)content["deepLinkUrl"]; },
					callback: delegate (KGResult result) { if (callback != null) { callback(result, deepLinkUrl); } }
					);
			}
		}

		public static void ShowNoticeView(KGResultWithDeepLinkUrlCallback callback = null)
		{
			_ShowNoticeView(callback: delegate (KGResult x, string y) { if (callback != null) { callback(x, y); } });
		}

		private static void _ShowEventView(string eventKey, Action<KGResult, string> callback)
		{
			using (new Midavex.Internal.Logger())
			{
				string deepLinkUrl = null;
				InterfaceBroker.RequestAsync(
					uri: "Zinny://Support.showEventView",
					@params: delegate { return new Dictionary<string, object> { { "eventKey", eventKey } }; },
					onContent: delegate (Dictionary<string, object> content) { deepLinkUrl = (string)content["deepLinkUrl"]; },
					callback: delegate (KGResult result) { if (callback != null) { callback(result, deepLinkUrl); } }
					);
			}
		}

		/// <summary>
		/// Passing null is allowed here because the private completion delegate checks the callback
		/// before calling it.
		/// </summary>
		public static void ShowEventView(string eventKey)
		{
			_ShowEventView(eventKey, null);
		}

		public static void ShowEventView(string eventKey, Action<KGResult, string> callback)
		{
			_ShowEventView(eventKey, callback);
		}
		#region InAppWebView
		private static void _ShowInAppWebView(string url, Action<KGResult, string> callback)
		{
			using (new Midavex.Internal.Logger())
			{
				string deepLinkUrl = null;
				InterfaceBroker.RequestAsync(
					uri: "Zinny://Support.showInAppWebView",
					@params: delegate { return new Dictionary<string, object> { { "url", url } }; },
					onContent: delegate (Dictionary<string, object> content) { deepLinkUrl = (string)content["deepLinkUrl"]; },
					callback: delegate (KGResult result) { if (callback != null) { callback(result, deepLinkUrl); } }
					);
			}
		}

		/// <summary>
		/// Hands the callback over directly without wrapping it, relying on the null check inside
		/// _ShowInAppWebView.
		/// </summary>
		public static void ShowInAppWebView(string url, Action<KGResult, string> callback = null)
		{
			_ShowInAppWebView(url, callback);
		}
		#endregion

		#region CommunityView
		/// <summary>
		/// The three community overloads share one URI and differ only in params: none, "pageCode"
		/// or "articleId".
		/// </summary>
		private static void _ShowCommunityView(Action<KGResult, string> callback)
		{
			using (new Midavex.Internal.Logger())
			{
				string deepLinkUrl = null;
				InterfaceBroker.RequestAsync(
					uri: "Zinny://Support.showCommunityView",
					@params: delegate { return new Dictionary<string, object> { }; },
					onContent: delegate (Dictionary<string, object> content) { deepLinkUrl = (string)content["deepLinkUrl"]; },
					callback: delegate (KGResult result) { if (callback != null) { callback(result, deepLinkUrl); } }
					);
			}
		}

		public static void ShowCommunityView(KGResultWithDeepLinkUrlCallback callback = null)
		{
			_ShowCommunityView(callback: delegate (KGResult x, string y) { if (callback != null) { callback(x, y); } });
		}


		private static void _ShowCommunityView(string pageCode, Action<KGResult, string> callback)
		{
			using (new Midavex.Internal.Logger())
			{
				string deepLinkUrl = null;
				InterfaceBroker.RequestAsync(
					uri: "Zinny://Support.showCommunityView",
					@params: delegate { return new Dictionary<string, object> { { "pageCode", pageCode } }; },
					onContent: delegate (Dictionary<string, object> content) { deepLinkUrl = (string)content["deepLinkUrl"]; },
					callback: delegate (KGResult result) { if (callback != null) { callback(result, deepLinkUrl); } }
					);
			}
		}

		public static void ShowCommunityView(string pageCode, KGResultWithDeepLinkUrlCallback callback = null)
		{
			_ShowCommunityView(pageCode,
				callback: delegate (KGResult x, string y) { if (callback != null) { callback(x, y); } });
		}

		/// <summary>
		/// articleId is boxed as a long in the params dictionary.
		/// </summary>
		private static void _ShowCommunityView(long articleId, Action<KGResult, string> callback)
		{
			using (new Midavex.Internal.Logger())
			{
				string deepLinkUrl = null;
				InterfaceBroker.RequestAsync(
					uri: "Zinny://Support.showCommunityView",
					@params: delegate { return new Dictionary<string, object> { { "articleId", articleId } }; },
					onContent: delegate (Dictionary<string, object> content) { deepLinkUrl = (string)content["deepLinkUrl"]; },
					callback: delegate (KGResult result) { if (callback != null) { callback(result, deepLinkUrl); } }
					);
			}
		}

		public static void ShowCommunityView(long articleId, KGResultWithDeepLinkUrlCallback callback = null)
		{
			_ShowCommunityView(articleId,
				callback: delegate (KGResult x, string y) { if (callback != null) { callback(x, y); } });
		}
		#endregion
	}
}
