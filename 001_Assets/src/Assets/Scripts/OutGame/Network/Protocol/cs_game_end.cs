/*
 * Builds the cs_game_end request from the user's ids, the stage and its start_key, the result
 * numbers and two arrays. ToForm posts the scalar values as individual fields and converts the
 * quest_block_info and fail_remain_mission arrays into JSON text with LitJson. The packet either
 * wraps an existing IProtocolServer or builds a cs_game_end_s from ten arguments. Its type
 * argument, cs_game_end_c, declares stage progress, heart values and several arrays.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_game_end_s : IProtocolServer
	{
		public int ukey;
		public int uid;
		public int stage_idx;
		public string start_key;
		public int clear_flag;
		public int score;
		public int grade;
		public quest_block_info[] quest_block_info;
		public int special_char_drop;
		public int remain_turn;
		public fail_remain_mission[] fail_remain_mission;

		public cs_game_end_s () {}
		/// <summary>
		/// Both arrays are kept by reference, so their contents are read only when ToForm runs, not
		/// when this constructor does.
		/// </summary>
		public cs_game_end_s (IUserInfo uinfo, int _stage_idx, string _start_key, int _clear_flag, int _score, int _grade, quest_block_info[] _quest_block_info, int _special_char_drop, int _remain_turn, fail_remain_mission[] _fail_remain_mission)
		{
			this.ukey = uinfo.ukey;
			this.uid = uinfo.uid;
			this.stage_idx = _stage_idx;
			this.start_key = _start_key;
			this.clear_flag = _clear_flag;
			this.score = _score;
			this.grade = _grade;
			this.quest_block_info = _quest_block_info;
			this.special_char_drop = _special_char_drop;
			this.remain_turn = _remain_turn;
			this.fail_remain_mission = _fail_remain_mission;
		}

		public WWWForm ToForm ()
		{
			WWWForm result = new WWWForm ();
			result.AddField ("ukey", ukey);
			result.AddField ("uid", uid);
			result.AddField ("stage_idx", stage_idx);
			result.AddField ("start_key", start_key);
			result.AddField ("clear_flag", clear_flag);
			result.AddField ("score", score);
			result.AddField ("grade", grade);
            result.AddField ("quest_block_info", (quest_block_info == null ? "null" : LitJson.JsonMapper.ToJson (quest_block_info)));
			result.AddField ("special_char_drop", special_char_drop);
			result.AddField ("remain_turn", remain_turn);
            // Each array becomes a single field of JSON text. For example, a fail_remain_mission
            // array with one entry of ekind 2, remain_cnt 5 and remain_hp 0 becomes a one-element
            // JSON array holding an object with those three keys. A null array is sent as the text
            // null.
            result.AddField ("fail_remain_mission", (fail_remain_mission == null ? "null" : LitJson.JsonMapper.ToJson (fail_remain_mission)));
			return result;
		}
	}

	public class cs_game_end_c : BaseProtocolClient
	{
        public int stage_max;
        public quest_info[] quest_info;
        public final_goods_info[] final_goods_info;
        public char_info[] char_info;
        public stage_info[] stage_info;
        public village_restore_info[] village_restore_info;
        public char_piece[] char_piece;
        public int char_piece_idx;
        public int e1_clear_flag;
        public int heart;
        public int heart_time;
        public int heart_charge_time;
        public clear_goods_info[] clear_goods_info;
        public mail_box_info[] mail_box_info;
        public int stage_fail;
        public sb_info[] sb_info;

		public cs_game_end_c ()
		{
		}
	}

	public class cs_game_end_packet : BasePacket<cs_game_end_c>
	{
		public IProtocolServer _data;

		public override string PageName { get { return "cs_game_end"; } }

		public cs_game_end_packet(IProtocolServer data) : base()
		{
			_data = data;
		}

		/// <summary>
		/// Passes all ten arguments straight through in the same order, so any change to the
		/// request constructor's parameters must be made here too.
		/// </summary>
		public cs_game_end_packet (IUserInfo uinfo, int _stage_idx, string _start_key, int _clear_flag, int _score, int _grade, quest_block_info[] _quest_block_info, int _special_char_drop, int _remain_turn, fail_remain_mission[] _fail_remain_mission) : base()
		{
			_data = new cs_game_end_s (uinfo, _stage_idx, _start_key, _clear_flag, _score, _grade, _quest_block_info, _special_char_drop, _remain_turn, _fail_remain_mission);
		}

		public override WWWForm MakeWWWForm ()
		{
			return _data != null ? _data.ToForm () : null;
		}
	}
	
}
