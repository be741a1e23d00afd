/*
 * Request and reply for cs_village_reward_req: the request sends ukey, uid, chapter and build_num.
 * The reply holds chapter and build_num alongside arrays of character pieces, characters, quests
 * and goods, plus a char_piece_idx.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_village_reward_req_s : IProtocolServer
	{
		public int ukey;
		public int uid;
		public int chapter;
		public int build_num;
		public cs_village_reward_req_s() {}
		/// <summary>
		/// _chapter and _build_num are both ints taken in that order; swapping them compiles and
		/// fills the wrong fields.
		/// </summary>
		public cs_village_reward_req_s(IUserInfo uinfo,
		 int _chapter,
		 int _build_num)
		{
			ukey = uinfo.ukey;
			uid = uinfo.uid;
			chapter = _chapter;
			build_num = _build_num;
		}
		public WWWForm ToForm()
		{
			var data = new WWWForm();
			data.AddField("ukey", ukey);
			data.AddField("uid", uid);
			data.AddField("chapter", chapter);
			data.AddField("build_num", build_num);
			return data;
		}
	}

	public class cs_village_reward_req_c : BaseProtocolClient
	{
		/// <summary>
		/// These have the same names as the request fields, so the reply's pair can be compared
		/// with the pair that was requested, for example chapter 3 and build_num 2 on both sides.
		/// </summary>
		public int chapter;
		public int build_num;
		public char_piece[] char_piece;
		public char_info[] char_info;
		public quest_info[] quest_info;
		public int char_piece_idx;
		public final_goods_info[] final_goods_info;
		public get_goods_info[] get_goods_info;
	}

	public class cs_village_reward_req_packet : BasePacket<cs_village_reward_req_c>
	{
		public IProtocolServer _data;

		public cs_village_reward_req_packet(IProtocolServer data) 
		{
			_data = data;
		}
		//기본 생성 (다른 시스템을 위해서)
		public cs_village_reward_req_packet(IUserInfo uinfo,
		 int _chapter,
		 int _build_num) 
		{
			_data = new cs_village_reward_req_s(uinfo,
			_chapter,
			_build_num);
		}

		public override string PageName {
			get {
				return "cs_village_reward_req";
			}
		}

		public override WWWForm MakeWWWForm() {
			// Null when _data is null.
			return _data != null ? _data.ToForm () : null;
		}
	}
}
