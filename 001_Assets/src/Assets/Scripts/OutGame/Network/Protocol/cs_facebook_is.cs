/*
 * Asks the cs_facebook_is page about a single fb_id and sends no uid or ukey. The packet is typed
 * on cs_facebook_is_c, which declares an int flag and a uidx.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_facebook_is_s : IProtocolServer
	{
		public string fb_id;

		public cs_facebook_is_s () {}
		public cs_facebook_is_s (string _fb_id)
		{
			this.fb_id = _fb_id;
		}

		public WWWForm ToForm ()
		{
			WWWForm result = new WWWForm ();
			result.AddField ("fb_id", fb_id);
			return result;
		}
	}

	public class cs_facebook_is_c : BaseProtocolClient
	{
		public int flag;
		public int uidx;
		
		public cs_facebook_is_c ()
		{
		}
	}

	public class cs_facebook_is_packet : BasePacket<cs_facebook_is_c>
	{
		public IProtocolServer _data;

		public override string PageName { get { return "cs_facebook_is"; } }

		public cs_facebook_is_packet(IProtocolServer data) : base()
		{
			_data = data;
		}

		public cs_facebook_is_packet(string _fb_id) : base()
		{
			_data = new cs_facebook_is_s (_fb_id);
		}

		public override WWWForm MakeWWWForm ()
		{
			// Yields null instead of a form when _data is null, which the IProtocolServer
			// constructor allows.
			return _data != null ? _data.ToForm () : null;
		}
	}
	
}
