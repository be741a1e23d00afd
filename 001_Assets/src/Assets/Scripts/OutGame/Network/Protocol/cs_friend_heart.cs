/*
 * Posts the user's uid and ukey with an int array of friend ids to the cs_friend_heart page.
 * LitJson turns the ids into a single JSON text field. cs_friend_heart_c, the packet's type
 * argument, has no fields.
 */
using UnityEngine;
using LitJson;

namespace EveryPang.OutGame
{
	public class cs_friend_heart_s : IProtocolServer
	{
		public int uid;
		public int ukey;
        public int[] friend_id;

        public cs_friend_heart_s () {}
		public cs_friend_heart_s (IUserInfo uinfo, int[] _friend_id)
		{
			this.uid = uinfo.uid;
			this.ukey = uinfo.ukey;
            this.friend_id = _friend_id;
		}

		public WWWForm ToForm ()
		{
			WWWForm result = new WWWForm ();
			result.AddField ("uid", uid);
			result.AddField ("ukey", ukey);
            // {3, 7} is sent as [3,7]; an empty array gives [] and null gives the literal text
            // null.
            result.AddField ("friend_id", (friend_id == null ? "null" : JsonMapper.ToJson (friend_id)));
			return result;
		}
	}

	public class cs_friend_heart_c : BaseProtocolClient
	{
		public cs_friend_heart_c ()
		{
		}
	}

	public class cs_friend_heart_packet : BasePacket<cs_friend_heart_c>
	{
		public IProtocolServer _data;

		public override string PageName { get { return "cs_friend_heart"; } }

		public cs_friend_heart_packet(IProtocolServer data) : base()
		{
			_data = data;
		}

        public cs_friend_heart_packet (IUserInfo uinfo, int[] _friend_id) : base()
		{
            _data = new cs_friend_heart_s (uinfo, _friend_id);
		}

		public override WWWForm MakeWWWForm ()
		{
			return _data != null ? _data.ToForm () : null;
		}
	}
	
}
