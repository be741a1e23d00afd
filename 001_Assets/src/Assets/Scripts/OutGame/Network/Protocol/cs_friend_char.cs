using UnityEngine;

namespace EveryPang.OutGame
{
	/// <summary>
	/// Request body for cs_friend_char: the user's uid and ukey plus f_uidx. f_uidx has the same
	/// name and type as friend_list.f_uidx.
	/// </summary>
	public class cs_friend_char_s : IProtocolServer
	{
		public int uid;
		public int ukey;
		public int f_uidx;

		public cs_friend_char_s () {}
        public cs_friend_char_s (IUserInfo uinfo, int _f_uidx)
		{
            this.uid = uinfo.uid;
            this.ukey = uinfo.ukey;
            this.f_uidx = _f_uidx;
		}

		public WWWForm ToForm ()
		{
			WWWForm result = new WWWForm ();
			result.AddField ("uid", uid);
			result.AddField ("ukey", ukey);
            result.AddField ("f_uidx", f_uidx);
			return result;
		}
	}

	/// <summary>
	/// The reply has both a count and a char_info array. Nothing here ties count to the array's
	/// length.
	/// </summary>
	public class cs_friend_char_c : BaseProtocolClient
	{
        public int count;
        public char_info[] char_info;

		public cs_friend_char_c ()
		{
		}
	}

	public class cs_friend_char_packet : BasePacket<cs_friend_char_c>
	{
		public IProtocolServer _data;

		public override string PageName { get  { return "cs_friend_char"; } }

		public cs_friend_char_packet(IProtocolServer data) : base()
		{
			_data = data;
		}

        public cs_friend_char_packet (IUserInfo uinfo, int _f_uidx) : base ()
		{
            _data = new cs_friend_char_s (uinfo, _f_uidx);
		}

		public override WWWForm MakeWWWForm ()
		{
			return _data != null ? _data.ToForm () : null;
		}
	}
}
