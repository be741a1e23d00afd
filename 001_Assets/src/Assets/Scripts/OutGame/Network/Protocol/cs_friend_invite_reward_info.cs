/*
 * Requests the cs_friend_invite_reward_info page with uid and ukey. Its reply type declares an
 * amount plus five fixed slots rather than an array, each slot being an f_fb_id_N string paired
 * with a get_time_N int.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_friend_invite_reward_info_s : IProtocolServer
	{
		public int uid;
		public int ukey;

		public cs_friend_invite_reward_info_s () {}
		public cs_friend_invite_reward_info_s (IUserInfo uinfo)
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

	public class cs_friend_invite_reward_info_c : BaseProtocolClient
	{
        /// <summary>
        /// The slots are separate fields numbered 1 to 5. Handling more entries means adding
        /// fields, and any code reading them has to name each slot individually.
        /// </summary>
        public int amount;
        public string f_fb_id_1;
        public int get_time_1;
        public string f_fb_id_2;
        public int get_time_2;
        public string f_fb_id_3;
        public int get_time_3;
        public string f_fb_id_4;
        public int get_time_4;
        public string f_fb_id_5;
        public int get_time_5; 

		public cs_friend_invite_reward_info_c ()
		{
		}
	}

	public class cs_friend_invite_reward_info_packet : BasePacket<cs_friend_invite_reward_info_c>
	{
		public IProtocolServer _data;

		public override string PageName { get { return "cs_friend_invite_reward_info"; } }

		public cs_friend_invite_reward_info_packet(IProtocolServer data) : base()
		{
			_data = data;
		}

		public cs_friend_invite_reward_info_packet (IUserInfo uinfo) : base()
		{
			_data = new cs_friend_invite_reward_info_s (uinfo);
		}

		public override WWWForm MakeWWWForm ()
		{
			// Returns null when no request object is held.
			return _data != null ? _data.ToForm () : null;
		}
	}
	
}
