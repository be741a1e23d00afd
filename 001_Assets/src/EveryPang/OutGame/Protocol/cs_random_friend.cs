/*
 * Request and reply for cs_random_friend: only ukey and uid are sent, and the reply is an array of
 * friend_list entries.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_random_friend_s : IProtocolServer
	{
		public int ukey;
		public int uid;
		public cs_random_friend_s() {}
		public cs_random_friend_s(IUserInfo uinfo)
		{
			ukey = uinfo.ukey;
			uid = uinfo.uid;
		}
		public WWWForm ToForm()
		{
			// Makes a new form on each call, holding ukey and then uid as int fields.
			var data = new WWWForm();
			data.AddField("ukey", ukey);
			data.AddField("uid", uid);
			return data;
		}
	}

	public class cs_random_friend_c : BaseProtocolClient
	{
		public friend_list[] friend_list;
	}

	public class cs_random_friend_packet : BasePacket<cs_random_friend_c>
	{
		public IProtocolServer _data;

		public cs_random_friend_packet(IProtocolServer data) 
		{
			_data = data;
		}
		//기본 생성 (다른 시스템을 위해서)
		public cs_random_friend_packet(IUserInfo uinfo) 
		{
			_data = new cs_random_friend_s(uinfo);
		}

		public override string PageName {
			get {
				return "cs_random_friend";
			}
		}

		/// <summary>
		/// Returns null when _data is null.
		/// </summary>
		public override WWWForm MakeWWWForm() {
			return _data != null ? _data.ToForm () : null;
		}
	}
}
