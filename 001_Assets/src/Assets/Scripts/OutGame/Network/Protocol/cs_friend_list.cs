/*
 * Posts uid and ukey to the cs_friend_list page. The packet is typed on cs_friend_list_c, whose
 * array uses the same friend_list element class as cs_friend_add_c.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_friend_list_s : IProtocolServer
	{
		public int uid;
		public int ukey;

		public cs_friend_list_s () {}
		/// <summary>
		/// Reads uid and ukey from uinfo once. A null uinfo throws.
		/// </summary>
		public cs_friend_list_s (IUserInfo uinfo)
		{
			this.uid = uinfo.uid;
			this.ukey = uinfo.ukey;
		}

		public WWWForm ToForm ()
		{
			WWWForm result = new WWWForm ();
			result.AddField ("uid", uid);
			result.AddField ("ukey", ukey);
			return result;
		}
	}

	public class cs_friend_list_c : BaseProtocolClient
	{
		public friend_list[] friend_list;

		public cs_friend_list_c ()
		{
		}
	}

	public class cs_friend_list_packet : BasePacket<cs_friend_list_c>
	{
		public IProtocolServer _data;

		public override string PageName { get { return "cs_friend_list"; } }

		public cs_friend_list_packet(IProtocolServer data) : base()
		{
			_data = data;
		}

		public cs_friend_list_packet (IUserInfo uinfo) : base ()
		{
			_data = new cs_friend_list_s (uinfo);
		}

		public override WWWForm MakeWWWForm ()
		{
			return _data != null ? _data.ToForm () : null;
		}
	}
	
}
