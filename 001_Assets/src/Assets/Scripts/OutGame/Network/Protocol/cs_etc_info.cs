/*
 * Requests the cs_etc_info page for one user. The packet holds a cs_etc_info_s, whose ToForm posts
 * ukey and uid, and is typed on cs_etc_info_c, which declares ad count and timer fields plus an
 * array of package_remain_time entries.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_etc_info_s : IProtocolServer
	{
		public int ukey;
		public int uid;

		public cs_etc_info_s () {}
		/// <summary>
		/// Copies uid and ukey out of uinfo at construction, so later changes to uinfo are not
		/// sent. A null uinfo throws here.
		/// </summary>
		public cs_etc_info_s (IUserInfo uinfo)
		{
			this.ukey = uinfo.ukey;
			this.uid = uinfo.uid;
		}

		public WWWForm ToForm ()
		{
			WWWForm result = new WWWForm ();
			result.AddField ("ukey", ukey);
			result.AddField ("uid", uid);
			return result;
		}
	}

	public class cs_etc_info_c : BaseProtocolClient
	{
		public int ad_cnt;
		public int ad_remain_time;
		public int ad_next_remain_time;
        public package_remain_time[] package_remain_time;

		public cs_etc_info_c ()
		{
		}
	}

	public class cs_etc_info_packet : BasePacket<cs_etc_info_c>
	{
		public IProtocolServer _data;

		public override string PageName { get { return "cs_etc_info"; } }

		public cs_etc_info_packet(IProtocolServer data) : base()
		{
			_data = data;
		}

		public cs_etc_info_packet (IUserInfo uinfo) : base()
		{
			_data = new cs_etc_info_s (uinfo);
		}

		public override WWWForm MakeWWWForm ()
		{
			return _data != null ? _data.ToForm () : null;
		}
	}
	
}
