using Midavex.Base;
using Midavex.Internal;
using Midavex.SDK.Internal;
using System;
using System.Collections.Generic;

namespace Midavex.SDK
{
	/// <summary>
	/// 플레이어 정보를 제공합니다.
	/// </summary>
	[Serializable]
	public class KGPlayer : KGObject<string, object>
	{
		static readonly string keyPlayerId		= "playerId";
		static readonly string keyIdpProfile	= "idpProfile";
		static readonly string keyCustomProperty= "customProperty";

		class NZPlayerResultCode {
			public static readonly int PlayerPunishment		= 461;	// 게임에서 계정이 정지되었을 때
			public static readonly int PlayerUnregistered	= 463;	// 탈퇴된 계정일 때

		}

		internal KGPlayer() { }
		internal KGPlayer(Dictionary<string, object> dic) : base(dic) {
		}

		/// <summary>
		/// 해당 유저를 식별할수 있는 값을 반환합니다.
		/// </summary>
		public string playerId
		{
			get { return GetValueOrDefault(keyPlayerId, (string)null ); }
		}

		/// <summary>
		/// 유저의 프로필 정보를 반환합니다.
		/// </summary>
		public KGIdpProfile idpProfile
		{
			get {
				var profile = GetValueOrDefault(keyIdpProfile, (Dictionary<string, object>)null);
				if (profile == null) return null;
				else return KGIdpProfile.CreateProfile(profile);
			}
		}
		
		/// <summary>
		/// 유저의 커스텀 프로퍼티 정보를 반환합니다.
		/// </summary>
		internal Dictionary<string, object> customProperty
		{
			get {
				Dictionary<string, object> properties = GetValueOrDefault(keyCustomProperty, (Dictionary<string, object>)null);
				if (properties == null) this[keyCustomProperty] = properties = new Dictionary<string, object>();
				return properties;
			}
		}

		/// <summary>
		/// 객체를 자세한 문자열로 표현합니다.
		/// </summary>
		/// <returns>객체를 나타낸 문자열</returns>
		public override string ToString()
		{
			return string.Format("<KGPlayer(playerId:{0}, idpProfile:{1}, customProperty:{2})>",
				playerId, idpProfile,  KGJson.ObjectToJson(customProperty));
		}

		/// <summary>
		/// 유저의 커스텀 프로퍼티 값 중 개별 값을 가져옵니다. 값이 null일 경우를 대비해서 캐스팅하여 값을 얻습니다.
		/// </summary>
		/// <param name="key">얻고자 하는 값의 key</param>
		/// <returns>값</returns>
		public string GetCustomProperty(string key)
		{
			var dic = customProperty;
			if (dic == null) return (string)null;
			if (!dic.ContainsKey(key)) return (string)null;
			return (string)dic[key];
		}

		#region LoadFriendPlayers
		private static void _LoadFriendPlayers(Action<KGResult, List<KGPlayer>> callback) {
			using (new Logger()) {
				List<KGPlayer> playerList = null;
				InterfaceBroker.RequestAsync("Zinny://Player.loadFriendPlayers", () => {
					return new Dictionary<string, object>();
				}, content => {
					playerList = new List<KGPlayer>();
					var playerArr = (object[])content["players"];
					if (playerArr != null && playerArr.Length != 0) {
						foreach (Dictionary<string, object> dic in playerArr) {
							playerList.Add(new KGPlayer(dic));
						}
					}
				}, result => {
					if (callback != null) callback(result, playerList);
				});
			}
		}

		/// <summary>
		/// 친구 정보 목록을 얻습니다.
		/// </summary>
		/// <param name="callback">처리 결과를 통지 받을 콜백</param>
		public static void LoadFriendPlayers(KGResultWithPlayersCallback callback)
		{
			_LoadFriendPlayers(delegate(KGResult x, List<KGPlayer> y) {
				if (callback != null) callback.Invoke(x, y);
			});
		}
		#endregion
	}
}
