/*
 * Request and reply for cs_quest_info: the request sends ukey then uid, and the reply is an array
 * of quest_info.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_quest_info_s : IProtocolServer
	{
		public int ukey;
		public int uid;
		public cs_quest_info_s() {}
		public cs_quest_info_s(IUserInfo uinfo)
		{
			ukey = uinfo.ukey;
			uid = uinfo.uid;
		}
		public WWWForm ToForm()
		{
			var data = new WWWForm();
			data.AddField("ukey", ukey);
			data.AddField("uid", uid);
			return data;
		}
	}

	public class cs_quest_info_c : BaseProtocolClient
	{
		/// <summary>
		/// The field and its element type share the name quest_info; the same type also appears in
		/// the quest reward and village reward replies.
		/// </summary>
		public quest_info[] quest_info;
	}

	public class cs_quest_info_packet : BasePacket<cs_quest_info_c>
	{
		public IProtocolServer _data;

		public cs_quest_info_packet(IProtocolServer data) 
		{
			_data = data;
		}
		//기본 생성 (다른 시스템을 위해서)
		public cs_quest_info_packet(IUserInfo uinfo) 
		{
			_data = new cs_quest_info_s(uinfo);
		}

		public override string PageName {
			get {
				return "cs_quest_info";
			}
		}

		/// <summary>
		/// Null when _data is null.
		/// </summary>
		public override WWWForm MakeWWWForm() {
			return _data != null ? _data.ToForm () : null;
		}
	}
}
