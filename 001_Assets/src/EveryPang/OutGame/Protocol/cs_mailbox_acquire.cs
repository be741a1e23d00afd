/*
 * Builds the cs_mailbox_acquire request from the user's ukey and uid plus one mailbox seq, and
 * declares a reply that holds goods, characters and character pieces. The packet keeps the request
 * object and serializes it only when MakeWWWForm is called.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_mailbox_acquire_s : IProtocolServer
	{
		public int ukey;
		public int uid;
		public int seq;
		public cs_mailbox_acquire_s() {}
		public cs_mailbox_acquire_s(IUserInfo uinfo,
		 int _seq)
		{
			// uinfo must be non-null; reading ukey from null throws NullReferenceException.
			ukey = uinfo.ukey;
			uid = uinfo.uid;
			seq = _seq;
		}
		public WWWForm ToForm()
		{
			var data = new WWWForm();
			data.AddField("ukey", ukey);
			data.AddField("uid", uid);
			data.AddField("seq", seq);
			return data;
		}
	}

	public class cs_mailbox_acquire_c : BaseProtocolClient
	{
		public int del_seq;
		public final_goods_info[] final_goods_info;
		public char_info[] char_info;
		public char_piece[] char_piece;
		public int char_piece_idx;
		public int unlimit_heart_time;
		public get_goods_info[] get_goods_info;
	}

	public class cs_mailbox_acquire_packet : BasePacket<cs_mailbox_acquire_c>
	{
		public IProtocolServer _data;

		public cs_mailbox_acquire_packet(IProtocolServer data) 
		{
			_data = data;
		}
		//기본 생성 (다른 시스템을 위해서)
		public cs_mailbox_acquire_packet(IUserInfo uinfo, int _seq) 
		{
			_data = new cs_mailbox_acquire_s(uinfo,
			_seq);
		}

		public override string PageName {
			get {
				return "cs_mailbox_acquire";
			}
		}

		/// <summary>
		/// Reads _data at call time, so a request assigned after construction is the one
		/// serialized; null gives a null form.
		/// </summary>
		public override WWWForm MakeWWWForm() {
			return _data != null ? _data.ToForm () : null;
		}
	}
}
