/*
 * Request and reply for cs_settings_info: uid and ukey go out, and six ints come back whose names
 * match the six settings fields that cs_settings_set_s sends.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_settings_info_s : IProtocolServer
	{
		public int uid;
		public int ukey;
		public cs_settings_info_s() {}
		public cs_settings_info_s(IUserInfo uinfo)
		{
			uid = uinfo.uid;
			ukey = uinfo.ukey;
		}
		public WWWForm ToForm()
		{
			var data = new WWWForm();
			data.AddField("uid", uid);
			data.AddField("ukey", ukey);
			return data;
		}
	}

	public class cs_settings_info_c : BaseProtocolClient
	{
		/// <summary>
		/// An unassigned int field stays 0, which cannot be told apart from a real value of 0.
		/// </summary>
		public int music;
		public int sound;
		public int lang;
		public int push;
		public int obnenix_alert;
		public int random_friend;
	}

	public class cs_settings_info_packet : BasePacket<cs_settings_info_c>
	{
		public IProtocolServer _data;

		public cs_settings_info_packet(IProtocolServer data) 
		{
			_data = data;
		}
		//기본 생성 (다른 시스템을 위해서)
		public cs_settings_info_packet(IUserInfo uinfo) 
		{
			_data = new cs_settings_info_s(uinfo);
		}

		public override string PageName {
			get {
				return "cs_settings_info";
			}
		}

		/// <summary>
		/// Returns null for a null _data.
		/// </summary>
		public override WWWForm MakeWWWForm() {
			return _data != null ? _data.ToForm () : null;
		}
	}
}
