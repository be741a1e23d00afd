/*
 * Sends the current user's uid and ukey together with an fb_id to the cs_facebook_link_state page.
 * It does this through a cs_facebook_link_state_s that the packet either receives or builds
 * itself. The packet is typed on cs_facebook_link_state_c, which declares done and uidx ints.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_facebook_link_state_s : IProtocolServer
	{
		public int uid;
		public int ukey;
		public string fb_id;

		public cs_facebook_link_state_s () {}
        public cs_facebook_link_state_s (IUserInfo uinfo, string _fb_id)
		{
            this.uid = uinfo.uid;
            this.ukey = uinfo.ukey;
			this.fb_id = _fb_id;
		}

		/// <summary>
		/// The two ids use the int overload of AddField, while fb_id uses the string overload.
		/// </summary>
		public WWWForm ToForm ()
		{
			WWWForm result = new WWWForm ();
			result.AddField ("uid", uid);
			result.AddField ("ukey", ukey);
			result.AddField ("fb_id", fb_id);
			return result;
		}
	}

	public class cs_facebook_link_state_c : BaseProtocolClient
	{
		public int done;
		public int uidx;
		
		public cs_facebook_link_state_c ()
		{
		}
	}

	public class cs_facebook_link_state_packet : BasePacket<cs_facebook_link_state_c>
	{
		public IProtocolServer _data;

		public override string PageName { get { return "cs_facebook_link_state"; } }

		public cs_facebook_link_state_packet(IProtocolServer data) : base()
		{
			_data = data;
		}

        public cs_facebook_link_state_packet (IUserInfo uinfo, string _fb_id) : base ()
		{
            _data = new cs_facebook_link_state_s (uinfo, _fb_id);
		}

		public override WWWForm MakeWWWForm ()
		{
			return _data != null ? _data.ToForm () : null;
		}
	}
}
