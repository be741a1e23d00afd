/*
 * Posts five values to the cs_game_consecutively page, in this order: ukey, uid, stage_idx, a
 * start_key string and add_turn. The packet either builds a cs_game_consecutively_s from uinfo and
 * those values or wraps one passed in. It is typed on cs_game_consecutively_c, which declares its
 * own add_turn int and a final_goods_info array.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_game_consecutively_s : IProtocolServer
	{
		public int ukey;
		public int uid;
		public int stage_idx;
		public string start_key;
		public int add_turn;

		public cs_game_consecutively_s () {}
		/// <summary>
		/// ukey and uid are copied from uinfo at this point. start_key is stored as given, null
		/// included, and add_turn is not range-checked.
		/// </summary>
		public cs_game_consecutively_s (IUserInfo uinfo, int _stage_idx, string _start_key, int _add_turn)
		{
			this.ukey = uinfo.ukey;
			this.uid = uinfo.uid;
			this.stage_idx = _stage_idx;
			this.start_key = _start_key;
			this.add_turn = _add_turn;
		}

		public WWWForm ToForm ()
		{
			WWWForm result = new WWWForm ();
			result.AddField ("ukey", ukey);
			result.AddField ("uid", uid);
			result.AddField ("stage_idx", stage_idx);
			result.AddField ("start_key", start_key);
			result.AddField ("add_turn", add_turn);
			return result;
		}
	}

	public class cs_game_consecutively_c : BaseProtocolClient
	{
		public int add_turn;
        public final_goods_info[] final_goods_info;

		public cs_game_consecutively_c ()
		{
		}
	}

	public class cs_game_consecutively_packet : BasePacket<cs_game_consecutively_c>
	{
		public IProtocolServer _data;

		public override string PageName { get { return "cs_game_consecutively"; } }

		public cs_game_consecutively_packet(IProtocolServer data) : base()
		{
			_data = data;
		}

		public cs_game_consecutively_packet (IUserInfo uinfo, int _stage_idx, string _start_key, int _add_turn) : base ()
		{
			_data = new cs_game_consecutively_s (uinfo, _stage_idx, _start_key, _add_turn);
		}

		public override WWWForm MakeWWWForm ()
		{
			return _data != null ? _data.ToForm () : null;
		}
	}
	
}
