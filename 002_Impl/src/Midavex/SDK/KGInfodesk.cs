using Midavex.Base;
using Midavex.Internal;
using Midavex.SDK.Internal;
using System;
using System.Collections.Generic;

namespace Midavex.SDK
{
	/// <summary>
	/// 현재 인포데스크 정보와 관련된 기능을 제공합니다.
	/// </summary>
	[Serializable]
	sealed class KGInfodesk : KGObject<string, object>
	{
		static readonly string keyAppUpdateStatus	= "appVerStatus";
		static readonly string keyAppLatestVersion	= "verRecent";
		static readonly string keyAppServiceStatus	= "svcStatus";
		static readonly string keyMarketUrl			= "marketUrl";
		static readonly string keyNotices			= "notices";
		static readonly string keyAppOption			= "appOption";


		public enum KGInfodeskAppUpdateStatus {
			None				= 0,
			Latest				= 1,	// 최신버전임
			UpdateRecommended	= 2,	// 최신버전 권장
			UpdateRequired		= 3		// 최신버전 필수
		}



		public enum KGInfodeskAppServiceStatus {
			None	= 0,
			Ready	= 1,	// 준비중
			Open	= 2,	// 정상운영
			Close	= 3,	// 운영중지(게임 운영이 완전히 중단되었을 때. 3일 이상)
		}

		#region 인포데스트 인포
		/// <summary>
		/// 현재 인포데스크를 가져옵니다. 로그인 되어있지 않다면, null이 반환됩니다.
		/// </summary>
		public static KGInfodesk currentInfodesk {
			get {
				var options = InterfaceBroker.RequestGet<Dictionary<string, object>>("Zinny://Internal.getCurrentInfodesk");
				// A null result from the broker yields null instead of an empty infodesk; a new
				// instance is built on every read.
				if (options == null) return null;
				else return new KGInfodesk(options);
			}
		}
		#endregion







		/// <summary>
		/// 화이트 리스트를 등록합니다. 이 함수를 호출할 경우, 해당 기기는 강제적으로 Whitelist 대상자에 등록됩니다.
		/// 따라서 실제로 배포된 기기에서는 해당 함수를 함부로 호출하면 안됩니다.
		/// </summary>
		/// <param name="deviceNickname"></param>
		/// <returns>호출 결과</returns>
		public static KGResult RegisterWhitelist(string deviceNickname)
		{
			using (new Logger()) {
				return InterfaceBroker.Request("Zinny://Infodesk.registerWhitelist", () => {
					var reqParams = new Dictionary<string, object>();
					reqParams.Add("deviceNickname", deviceNickname);
					return reqParams;
				}, null).Acquire();
			}
		}

		/// <summary>
		/// 화이트 리스트를 등록합니다. 이 함수를 호출할 경우, 해당 기기는 강제적으로 Whitelist 대상자에 등록됩니다.
		/// 따라서 실제로 배포된 기기에서는 해당 함수를 함부로 호출하면 안됩니다.
		/// </summary>
		/// <param name="deviceNickname"></param>
		/// <param name="callback">처리 결과를 통지 받을 콜백</param>
		public static void RegisterWhitelist(string deviceNickname, Action<KGResult> callback)
		{
			// Runs the blocking overload through Async.RunAsync and hands its result to callback.
			Async.RunAsync(delegate() {
				return RegisterWhitelist(deviceNickname);
			}, callback);
		}

		internal KGInfodesk() { }
		internal KGInfodesk(Dictionary<string, object> dic) : base(dic) {
			BuildSubitems();
		}

		void BuildSubitems() {
			// A missing appOption becomes an empty object, so appOption is non-null after this
			// constructor; the parameterless constructor leaves it null.
			appOption 		= new KGObject<string, object>(GetValueOrDefault(keyAppOption, new Dictionary<string, object>()));
		}

		/// <summary>
		/// 앱 업데이트 상태를 가져옵니다.
		/// </summary>
		public KGInfodeskAppUpdateStatus appUpdateStatus {
			get {
				// Any value other than the three known strings, including a missing one, reads as
				// Latest, so None is never returned here; matching is exact and case-sensitive.
				switch (GetValueOrDefault(keyAppUpdateStatus, string.Empty)) {
				case "noNeedToUpdate"		: return KGInfodeskAppUpdateStatus.Latest;
				case "updateRecommended"	: return KGInfodeskAppUpdateStatus.UpdateRecommended;
				case "updateRequired"		: return KGInfodeskAppUpdateStatus.UpdateRequired;
				default						: return KGInfodeskAppUpdateStatus.Latest;
				}
			}
		}
		
		/// <summary>
		/// 앱 서비스 운영 상태를 가져옵니다.
		/// </summary>
		public KGInfodeskAppServiceStatus appServiceStatus {
			get {
				// A missing status defaults to Open rather than None, so absence of the field
				// reads as normal operation.
				return GetValueOrDefault(keyAppServiceStatus, KGInfodeskAppServiceStatus.Open);
			}
		}

		/// <summary>
		/// 앱 최신 버젼을 가져옵니다.
		/// </summary>
		public string appLatestVersion {
			get {
				// An absent version reads as "0.0.0".
				return GetValueOrDefault(keyAppLatestVersion, "0.0.0");
			}
		}

		/// <summary>
		/// 마켓 url을 가져옵니다.
		/// (appUpdateState가 updateRequired라면, 해당 마켓 url로 강제 이동되어야 합니다.)
		/// </summary>
		public string marketUrl {
			get {
				return GetValueOrDefault(keyMarketUrl, (string)null);
			}
		}

		/// <summary>
		/// 인포데스크에 설정된 앱 옵션 정보를 가져옵니다.
		/// </summary>
		public KGObject<string, object> appOption { get; internal set; }
	}
}
