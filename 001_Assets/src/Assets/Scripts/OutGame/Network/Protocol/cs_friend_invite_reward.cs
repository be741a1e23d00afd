/*
 * Posts uid, ukey and an int order to the cs_friend_invite_reward page. The reply type declares
 * three arrays: final_goods_info, char_info and get_goods_info. The last of these holds
 * goods_type, goods_price and goods_vol triples.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_friend_invite_reward_s : IProtocolServer
	{
		public int uid;
		public int ukey;
		public int order;

		public cs_friend_invite_reward_s () {}
		/// <summary>
		/// order is copied as given with no range check. uid and ukey are taken from uinfo at
		/// construction.
		/// </summary>
		public cs_friend_invite_reward_s (IUserInfo uinfo, int _order)
		{
			this.uid = uinfo.uid;
			this.ukey = uinfo.ukey;
			this.order = _order;
		}

		public WWWForm ToForm ()
		{
			WWWForm result = new WWWForm ();
			result.AddField ("uid", uid);
			result.AddField ("ukey", ukey);
			result.AddField ("order", order);
			return result;
		}
	}

	public class cs_friend_invite_reward_c : BaseProtocolClient
	{
        public final_goods_info[] final_goods_info;
        public char_info[] char_info;
        public get_goods_info[] get_goods_info;
		
		public cs_friend_invite_reward_c ()
		{
		}
	}

	public class cs_friend_invite_reward_packet : BasePacket<cs_friend_invite_reward_c>
	{
		public IProtocolServer _data;

		public override string PageName { get { return "cs_friend_invite_reward"; } }

		public cs_friend_invite_reward_packet(IProtocolServer data) : base()
		{
			_data = data;
		}

		public cs_friend_invite_reward_packet (IUserInfo uinfo, int _order) : base ()
		{
			_data = new cs_friend_invite_reward_s (uinfo, _order);
		}

		public override WWWForm MakeWWWForm ()
		{
			return _data != null ? _data.ToForm () : null;
		}
	}
	
}
