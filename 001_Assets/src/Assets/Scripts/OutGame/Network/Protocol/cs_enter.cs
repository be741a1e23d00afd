/*
 * Builds the request for the cs_enter page and declares the shape of its reply. cs_enter_packet
 * wraps a cs_enter_s, either passed in or built from eight device and client values, and
 * MakeWWWForm turns it into a WWWForm that sends each value under its own field name. Unlike the
 * other requests in this set, this one sends no uid or ukey. Its reply type, cs_enter_c, declares
 * uid and ukey fields along with currency, heart, stage and ticket values.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_enter_s : IProtocolServer
	{
		public string push;
		public string c_ver;
		public int os;
		public string nation;
		public int utc;
		public string os_info;
		public string dev_info;
		public string dev_id;

		public cs_enter_s () {}
		public cs_enter_s (string _push, string _c_ver, int _os, string _nation, int _utc, string _os_info, string _dev_info, string _dev_id)
		{
			this.push = _push;
			this.c_ver = _c_ver;
			this.os = _os;
			this.nation = _nation;
			this.utc = _utc;
			this.os_info = _os_info;
			this.dev_info = _dev_info;
			this.dev_id = _dev_id;
		}

		/// <summary>
		/// Adds the eight fields in declaration order. os and utc go through the int overload of
		/// AddField, and the other six go through the string overload.
		/// </summary>
		public WWWForm ToForm ()
		{
			WWWForm result = new WWWForm ();
			result.AddField ("push", push);
			result.AddField ("c_ver", c_ver);
			result.AddField ("os", os);
			result.AddField ("nation", nation);
			result.AddField ("utc", utc);
			result.AddField ("os_info", os_info);
			result.AddField ("dev_info", dev_info);
			result.AddField ("dev_id", dev_id);
			return result;
		}
	}

	public class cs_enter_c : BaseProtocolClient
	{
		public int uid;
		public int ukey;
		public string nick;
		public int char_idx;
		public int ruby;
		public int gold;
		public int heart;
		public int heart_charge_time;
		public int heart_time;
		public int stage_max;
		public int stage_fail;
		public int stage_cur;
		public int tutorial_clear_flag;
		public int ticket_normal;
		public int ticket_premium;
		public int ticket_capsule;
		public int free_capsule_time;
		public int unlimit_heart_time;
		public int facebook_first;
        public specialprice_buy_info[] specialprice_buy_info;

		public cs_enter_c ()
		{
		}
	}

	public class cs_enter_packet : BasePacket<cs_enter_c>
	{
		public IProtocolServer _data;

		public override string PageName { get { return "cs_enter"; } }

		public cs_enter_packet(IProtocolServer data) : base()
		{
			_data = data;
		}

		public cs_enter_packet (string _push, string _c_ver, int _os, string _nation, int _utc, string _os_info, string _dev_info, string _dev_id) : base ()
		{
			_data = new cs_enter_s (_push, _c_ver, _os, _nation, _utc, _os_info, _dev_info, _dev_id);
		}

		public override WWWForm MakeWWWForm ()
		{
			// Returns null rather than throwing when the packet was built with a null
			// IProtocolServer.
			return _data != null ? _data.ToForm () : null;
		}
	}
	
}
