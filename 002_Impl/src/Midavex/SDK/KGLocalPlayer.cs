using System;
using System.Collections.Generic;
using Midavex.Internal;
using Midavex.SDK.Internal;
using Midavex.Base;

namespace Midavex.SDK
{
	/// <summary>
	/// 카카오게임에 로그인된 현재 사용자에 대한 정보를 제공합니다.
	/// </summary>
	[Serializable]
	public sealed class KGLocalPlayer : KGPlayer
	{
		#region currentPlayer
		/// <summary>
		/// 로그인된 계정에 대한 정보를 가져옵니다. 로그인 되어있지 않다면, null을 반환합니다.
		/// </summary>
		public static KGLocalPlayer currentPlayer {
			get {
				var dict = InterfaceBroker.RequestGet<Dictionary<string, object>>("Zinny://LocalPlayer.getCurrentPlayer");
				if (dict == null) return null;
				else return new KGLocalPlayer(dict);
			}
		}
		#endregion
		
		internal KGLocalPlayer() { }
		internal KGLocalPlayer(Dictionary<string, object> dic) : base(dic) {}

		/// <summary>
		/// 객체를 자세한 문자열로 표현합니다.
		/// </summary>
		/// <returns>객체를 나타낸 문자열</returns>
		public override string ToString()
		{
			return string.Format("<KGLocalPlayer(playerId:{0}, idpProfile:{1}, customProperty:{2})>",
				playerId, idpProfile,  KGJson.ObjectToJson(customProperty));
		}

		#region SaveCustomProperty
		private Midavex.Base.Unity.KGFuture<KGResult> _SaveCustomProperty(string key, string val, Action<KGResult> callback) {
			using (new Logger()) {
				return InterfaceBroker.RequestAsync("Zinny://LocalPlayer.saveCustomProperty", () => {
					var reqParams = new Dictionary<string, object>();
					reqParams.Add("key", key);
					reqParams.Add("value", val);
					return reqParams;
				}, result => {
					if (result.code == KGResultCode.Success) customProperty[key] = val;
					if (callback != null) callback(result);
				});
			}
		}
		
		/// <summary>
		/// 사용자 커스텀 프로퍼티를 저장합니다.
		/// </summary>
		/// <param name="key">저장할 값의 key</param>
		/// <param name="val">저장할 값</param>
		/// <param name="callback">처리 결과를 통지 받을 콜백</param>
		public void SaveCustomProperty(string key, string val, KGResultCallback callback)
		{
			_SaveCustomProperty(key, val, delegate(KGResult x) {
				if (callback != null) callback.Invoke(x);
			});
		}
		#endregion
		
		#region SaveCustomProperties
		private Midavex.Base.Unity.KGFuture<KGResult> _SaveCustomProperties(Dictionary<string, string> properties, Action<KGResult> callback) {
			using (new Logger()) {
				return InterfaceBroker.RequestAsync("Zinny://LocalPlayer.saveCustomProperties", () => {
					var reqParams = new Dictionary<string, object>();
					reqParams.Add("properties", properties);
					return reqParams;
				}, result => {
					if (result.code == KGResultCode.Success) {
						foreach (var kv in properties) {
							customProperty[kv.Key] = kv.Value;
						}
					}
					if (callback != null) callback(result);
				});
			}
		}
		
		/// <summary>
		/// 사용자 커스텀 프로퍼티를 저장합니다. 커스텀 프로퍼티는 한 번에 최대 10개까지 저장가능합니다.
		/// </summary>
		/// <param name="properties">저장할 값들</param>
		/// <param name="callback">처리 결과를 통지 받을 콜백</param>
		public void SaveCustomProperties(Dictionary<string, string> properties, KGResultCallback callback)
		{
			_SaveCustomProperties(properties, delegate(KGResult x) {
				if (callback != null) callback.Invoke(x);
			});
		}
		#endregion
	}
}
