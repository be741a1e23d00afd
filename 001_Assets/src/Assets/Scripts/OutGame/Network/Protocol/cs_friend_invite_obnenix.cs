/*
 * Posts uid, ukey and an int invite_count to the page given by PageName. The reply type declares
 * an array of mail_box_info. The packet either wraps a given IProtocolServer or builds the request
 * object itself from uinfo and the count.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_friend_invite_obnenix_s : IProtocolServer
	{
		public int uid;
		public int ukey;
		public int invite_count;

		public cs_friend_invite_obnenix_s () {}
		/// <summary>
		/// invite_count is passed through without any check, so zero or negative counts are sent as
		/// they are.
		/// </summary>
		public cs_friend_invite_obnenix_s (IUserInfo uinfo, int _invite_count)
		{
			this.uid = uinfo.uid;
			this.ukey = uinfo.ukey;
			this.invite_count = _invite_count;
		}

		public WWWForm ToForm ()
		{
			WWWForm result = new WWWForm ();
			result.AddField ("uid", uid);
			result.AddField ("ukey", ukey);
			// All three fields use the int overload of AddField.
			result.AddField ("invite_count", invite_count);
			return result;
		}
	}

	public class cs_friend_invite_obnenix_c : BaseProtocolClient
	{
        public mail_box_info[] mail_box_info;
		
		public cs_friend_invite_obnenix_c ()
		{
		}
	}

	public class cs_friend_invite_obnenix_packet : BasePacket<cs_friend_invite_obnenix_c>
	{
		public IProtocolServer _data;

		public override string PageName { get { return "cs_friend_invite_obnenix"; } }

		public cs_friend_invite_obnenix_packet(IProtocolServer data) : base()
		{
			_data = data;
		}

		public cs_friend_invite_obnenix_packet (IUserInfo uinfo, int _invite_count) : base ()
		{
			_data = new cs_friend_invite_obnenix_s (uinfo, _invite_count);
		}

		public override WWWForm MakeWWWForm ()
		{
			return _data != null ? _data.ToForm () : null;
		}
	}
	
}
