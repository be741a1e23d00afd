/*
 * Request and reply for cs_stage_friend_score: the request adds a stage_idx to ukey and uid, and
 * the reply holds a stage_idx with an array of friend_ranking_info.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_stage_friend_score_s : IProtocolServer
	{
		public int ukey;
		public int uid;
		public int stage_idx;
		public cs_stage_friend_score_s() {}
		public cs_stage_friend_score_s(IUserInfo uinfo,
		 int _stage_idx)
		{
			ukey = uinfo.ukey;
			uid = uinfo.uid;
			stage_idx = _stage_idx;
		}
		public WWWForm ToForm()
		{
			var data = new WWWForm();
			data.AddField("ukey", ukey);
			data.AddField("uid", uid);
			data.AddField("stage_idx", stage_idx);
			return data;
		}
	}

	public class cs_stage_friend_score_c : BaseProtocolClient
	{
		/// <summary>
		/// It has the same name as the request field, so a handler can check it against the stage
		/// it asked about, for example stage_idx 12 sent and 12 in the reply.
		/// </summary>
		public int stage_idx;
		public friend_ranking_info[] friend_ranking_info;
	}

	public class cs_stage_friend_score_packet : BasePacket<cs_stage_friend_score_c>
	{
		public IProtocolServer _data;

		public cs_stage_friend_score_packet(IProtocolServer data) 
		{
			_data = data;
		}
		//기본 생성 (다른 시스템을 위해서)
		public cs_stage_friend_score_packet(IUserInfo uinfo, int _stage_idx) 
		{
			_data = new cs_stage_friend_score_s(uinfo,
			_stage_idx);
		}

		public override string PageName {
			get {
				return "cs_stage_friend_score";
			}
		}

		/// <summary>
		/// A null _data gives null.
		/// </summary>
		public override WWWForm MakeWWWForm() {
			return _data != null ? _data.ToForm () : null;
		}
	}
}
