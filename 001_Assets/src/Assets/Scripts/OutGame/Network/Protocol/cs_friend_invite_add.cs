/*
 * Sends the current user's uid and ukey with a string array named friend to the
 * cs_friend_invite_add page. ToForm encodes the array as JSON text with LitJson. The reply type
 * cs_friend_invite_add_c declares no fields.
 */
using UnityEngine;
using LitJson;

namespace EveryPang.OutGame
{
	public class cs_friend_invite_add_s : IProtocolServer
	{
		public int uid;
		public int ukey;
		public string[] friend;


		public cs_friend_invite_add_s () {}
		/// <summary>
		/// uinfo must not be null. The array is stored by reference rather than copied.
		/// </summary>
		public cs_friend_invite_add_s (IUserInfo uinfo, string[] _friend)
		{
			this.uid = uinfo.uid;
			this.ukey = uinfo.ukey;
			this.friend = _friend;
		}

		public WWWForm ToForm ()
		{
			WWWForm result = new WWWForm ();
			result.AddField ("uid", uid);
			result.AddField ("ukey", ukey);
			// {"p","q"} is posted as ["p","q"], and null is posted as the literal text null.
			result.AddField ("friend", (friend == null ? "null" : JsonMapper.ToJson (friend)));
			return result;
		}
	}

	public class cs_friend_invite_add_c : BaseProtocolClient
	{
		public cs_friend_invite_add_c ()
		{
		}
	}

	public class cs_friend_invite_add_packet : BasePacket<cs_friend_invite_add_c>
	{
		public IProtocolServer _data;

		public override string PageName { get { return "cs_friend_invite_add"; } }

		public cs_friend_invite_add_packet(IProtocolServer data) : base()
		{
			_data = data;
		}

		public cs_friend_invite_add_packet (IUserInfo uinfo, string[] _friend) : base()
		{
			_data = new cs_friend_invite_add_s (uinfo, _friend);
		}

		public override WWWForm MakeWWWForm ()
		{
			return _data != null ? _data.ToForm () : null;
		}
	}
	
}
