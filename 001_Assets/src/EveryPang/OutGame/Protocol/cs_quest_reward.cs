/*
 * Request and reply for cs_quest_reward: the request adds one quest_idx to ukey and uid, and the
 * reply holds arrays of quest_info, final_goods_info, get_goods_info, char_info and char_piece,
 * plus a char_piece_idx.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_quest_reward_s : IProtocolServer
	{
		public int ukey;
		public int uid;
		public int quest_idx;
		public cs_quest_reward_s() {}
		public cs_quest_reward_s(IUserInfo uinfo,
		 int _quest_idx)
		{
			ukey = uinfo.ukey;
			uid = uinfo.uid;
			quest_idx = _quest_idx;
		}
		public WWWForm ToForm()
		{
			var data = new WWWForm();
			data.AddField("ukey", ukey);
			data.AddField("uid", uid);
			data.AddField("quest_idx", quest_idx);
			return data;
		}
	}

	public class cs_quest_reward_c : BaseProtocolClient
	{
		/// <summary>
		/// req_quest_idx is separate from the request's quest_idx, so a handler can compare the two
		/// to tie a reply to its request.
		/// </summary>
		public int req_quest_idx;
		public quest_info[] quest_info;
		public final_goods_info[] final_goods_info;
		public char_info[] char_info;
		public char_piece[] char_piece;
		public int char_piece_idx;
		public get_goods_info[] get_goods_info;
	}

	public class cs_quest_reward_packet : BasePacket<cs_quest_reward_c>
	{
		public IProtocolServer _data;

		public cs_quest_reward_packet(IProtocolServer data) 
		{
			_data = data;
		}
		//기본 생성 (다른 시스템을 위해서)
		public cs_quest_reward_packet(IUserInfo uinfo,
		 int _quest_idx) 
		{
			_data = new cs_quest_reward_s(uinfo,
			_quest_idx);
		}

		public override string PageName {
			get {
				return "cs_quest_reward";
			}
		}

		/// <summary>
		/// A null _data gives a null form.
		/// </summary>
		public override WWWForm MakeWWWForm() {
			return _data != null ? _data.ToForm () : null;
		}
	}
}
