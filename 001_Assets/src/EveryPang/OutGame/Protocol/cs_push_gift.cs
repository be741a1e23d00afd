/*
 * Request and reply for cs_push_gift: uid and ukey are sent, in that order, and an array of
 * mail_box_info comes back.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_push_gift_s : IProtocolServer
	{
		public int uid;
		public int ukey;
		public cs_push_gift_s() {}
		public cs_push_gift_s(IUserInfo uinfo)
		{
			// Copies the two int ids once, so later changes to uinfo do not reach this request.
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

	public class cs_push_gift_c : BaseProtocolClient
	{
		public mail_box_info[] mail_box_info;
	}

	public class cs_push_gift_packet : BasePacket<cs_push_gift_c>
	{
		public IProtocolServer _data;

		public cs_push_gift_packet(IProtocolServer data) 
		{
			_data = data;
		}
		//기본 생성 (다른 시스템을 위해서)
		public cs_push_gift_packet(IUserInfo uinfo) 
		{
			_data = new cs_push_gift_s(uinfo);
		}

		public override string PageName {
			get {
				return "cs_push_gift";
			}
		}

		/// <summary>
		/// Gives null if the packet holds no request.
		/// </summary>
		public override WWWForm MakeWWWForm() {
			return _data != null ? _data.ToForm () : null;
		}
	}
}
