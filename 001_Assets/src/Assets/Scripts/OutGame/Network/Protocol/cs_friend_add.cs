/*
 * Sends a list of friend ids to the cs_friend_add page, using a flag to choose the id platform.
 * cs_friend_add_s keeps the ids as a string array and serializes them to JSON text with LitJson
 * when the form is built. The packet is typed on cs_friend_add_c, which declares a friend_list
 * array.
 */
using UnityEngine;
using LitJson;

namespace EveryPang.OutGame
{
	public class cs_friend_add_s : IProtocolServer
	{
		public int uid;
		public int ukey;
		public string[] playerid;
        public bool isFacebook;

		public cs_friend_add_s () {}
		/// <summary>
		/// The array reference is kept, not copied, so edits made to it before the form is built
		/// are what get sent.
		/// </summary>
		public cs_friend_add_s (IUserInfo uinfo, string[] _playerid, bool _isFB)
		{
			this.uid = uinfo.uid;
			this.ukey = uinfo.ukey;
            this.playerid = _playerid;
            this.isFacebook = _isFB;
		}

		public WWWForm ToForm ()
		{
			WWWForm result = new WWWForm ();
            // platform_name and the key used for the id list both depend on isFacebook, so the two
            // branches must be kept in step.
            if (isFacebook) {
                result.AddField ("platform_name", "facebook");
            } else {
                result.AddField ("platform_name", "obnenix");
            }
			result.AddField ("uid", uid);
			result.AddField ("ukey", ukey);
            // The same JSON list goes under sns_uid when isFacebook is true and under playerid
            // otherwise. For {"a","b"} the value is ["a","b"], and a null array becomes the
            // literal text null.
            if (isFacebook) {
                result.AddField ("sns_uid", (playerid == null ? "null" : JsonMapper.ToJson (playerid)));
            } else {
                result.AddField ("playerid", (playerid == null ? "null" : JsonMapper.ToJson (playerid)));
            }
			return result;
		}
	}

	public class cs_friend_add_c : BaseProtocolClient
	{
		public friend_list[] friend_list;

		public cs_friend_add_c ()
		{
		}
	}

	public class cs_friend_add_packet : BasePacket<cs_friend_add_c>
	{
		public IProtocolServer _data;

		public override string PageName { get  { return "cs_friend_add"; } }

		public cs_friend_add_packet(IProtocolServer data) : base()
		{
			_data = data;
		}

        public cs_friend_add_packet (IUserInfo uinfo, string[] _playerid, bool isFacebook) : base ()
		{
            _data = new cs_friend_add_s (uinfo, _playerid, isFacebook);
		}

		public override WWWForm MakeWWWForm ()
		{
			return _data != null ? _data.ToForm () : null;
		}
	}
}
