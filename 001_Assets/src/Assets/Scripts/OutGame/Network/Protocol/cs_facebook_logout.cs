/*
 * Posts only the current user's uid and ukey to the cs_facebook_logout page. cs_facebook_logout_c,
 * the type the packet is built on, declares no fields of its own.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_facebook_logout_s : IProtocolServer
	{
		public int uid;
		public int ukey;

		public cs_facebook_logout_s () {}
        public cs_facebook_logout_s (IUserInfo uinfo)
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

	public class cs_facebook_logout_c : BaseProtocolClient
	{
		public cs_facebook_logout_c ()
		{
		}
	}

	public class cs_facebook_logout_packet : BasePacket<cs_facebook_logout_c>
	{
		public IProtocolServer _data;

		public override string PageName { get { return "cs_facebook_logout"; } }

		public cs_facebook_logout_packet(IProtocolServer data) : base()
		{
			_data = data;
		}

        /// <summary>
        /// Snapshots uid and ukey from uinfo into a new cs_facebook_logout_s. Passing null for
        /// uinfo throws inside that constructor.
        /// </summary>
        public cs_facebook_logout_packet (IUserInfo uinfo) : base ()
		{
            _data = new cs_facebook_logout_s (uinfo);
		}

		public override WWWForm MakeWWWForm ()
		{
			return _data != null ? _data.ToForm () : null;
		}
	}
	
}
