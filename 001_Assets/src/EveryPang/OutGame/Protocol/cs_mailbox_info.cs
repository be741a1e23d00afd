/*
 * Request and reply for cs_mailbox_info: the request carries only ukey and uid, and the reply is
 * an array of mail_box_info entries.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_mailbox_info_s : IProtocolServer
	{
		public int ukey;
		public int uid;
		public cs_mailbox_info_s() {}
		public cs_mailbox_info_s(IUserInfo uinfo)
		{
			ukey = uinfo.ukey;
			uid = uinfo.uid;
		}
		public WWWForm ToForm()
		{
			// Makes a fresh WWWForm on each call, with ukey added before uid, so edits to the
			// public fields show up in the next form.
			var data = new WWWForm();
			data.AddField("ukey", ukey);
			data.AddField("uid", uid);
			return data;
		}
	}

	public class cs_mailbox_info_c : BaseProtocolClient
	{
		public mail_box_info[] mail_box_info;
	}

	public class cs_mailbox_info_packet : BasePacket<cs_mailbox_info_c>
	{
		public IProtocolServer _data;

		public cs_mailbox_info_packet(IProtocolServer data) 
		{
			_data = data;
		}
		//기본 생성 (다른 시스템을 위해서)
		public cs_mailbox_info_packet(IUserInfo uinfo) 
		{
			_data = new cs_mailbox_info_s(uinfo);
		}

		public override string PageName {
			get {
				return "cs_mailbox_info";
			}
		}

		public override WWWForm MakeWWWForm() {
			return _data != null ? _data.ToForm () : null;
		}
	}
}
