/*
 * Builds the cs_facebook_login request from the current user's uid and ukey plus three strings:
 * fb_id, fb_pic_url and fb_name. These are posted as five form fields. The packet either takes a
 * ready IProtocolServer or constructs a cs_facebook_login_s itself. It is typed on
 * cs_facebook_login_c, which declares a first flag and an array of mail_box_info.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_facebook_login_s : IProtocolServer
	{
		public int uid;
		public int ukey;
		public string fb_id;
		public string fb_pic_url;
		public string fb_name;

		public cs_facebook_login_s () {}
        /// <summary>
        /// uid and ukey are read from uinfo once, here. The three strings are stored exactly as
        /// passed, including null.
        /// </summary>
        public cs_facebook_login_s (IUserInfo uinfo, string _fb_id, string _fb_pic_url, string _fb_name)
		{
            this.uid = uinfo.uid;
            this.ukey = uinfo.ukey;
			this.fb_id = _fb_id;
			this.fb_pic_url = _fb_pic_url;
			this.fb_name = _fb_name;
		}

		public WWWForm ToForm ()
		{
			WWWForm result = new WWWForm ();
			result.AddField ("uid", uid);
			result.AddField ("ukey", ukey);
			result.AddField ("fb_id", fb_id);
			result.AddField ("fb_pic_url", fb_pic_url);
			result.AddField ("fb_name", fb_name);
			return result;
		}
	}

    public class cs_facebook_login_c : BaseProtocolClient
	{
		public int first;
        public mail_box_info[] mail_box_info;
		
		public cs_facebook_login_c ()
		{
		}
	}

	public class cs_facebook_login_packet : BasePacket<cs_facebook_login_c>
	{
		public IProtocolServer _data;

		public override string PageName { get { return "cs_facebook_login"; } }

		public cs_facebook_login_packet(IProtocolServer data) : base()
		{
			_data = data;
		}

        public cs_facebook_login_packet (IUserInfo uinfo, string _fb_id, string _fb_pic_url, string _fb_name) : base ()
		{
            _data = new cs_facebook_login_s (uinfo, _fb_id, _fb_pic_url, _fb_name);
		}

		public override WWWForm MakeWWWForm ()
		{
			return _data != null ? _data.ToForm () : null;
		}
	}
	
}
