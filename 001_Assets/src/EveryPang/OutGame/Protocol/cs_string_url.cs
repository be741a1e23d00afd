/*
 * Request and reply for cs_string_url: unlike most requests here, it needs no IUserInfo and sends
 * only a version string and an os int. The reply is a single ab_down_url string.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_string_url_s : IProtocolServer
	{
		public string version;
		public int os;
		public cs_string_url_s() {}
		public cs_string_url_s(string _version,
		 int _os)
		{
			// The version string is stored exactly as passed, including null.
			version = _version;
			os = _os;
		}
		public WWWForm ToForm()
		{
			var data = new WWWForm();
			data.AddField("version", version);
			data.AddField("os", os);
			return data;
		}
	}

	public class cs_string_url_c : BaseProtocolClient
	{
		public string ab_down_url;
	}

	public class cs_string_url_packet : BasePacket<cs_string_url_c>
	{
		public IProtocolServer _data;

		public cs_string_url_packet(IProtocolServer data) 
		{
			_data = data;
		}
		//기본 생성 (다른 시스템을 위해서)
		public cs_string_url_packet(string _version,
		 int _os) 
		{
			_data = new cs_string_url_s(_version,
			_os);
		}

		public override string PageName {
			get {
				return "cs_string_url";
			}
		}

		/// <summary>
		/// Null when _data is null.
		/// </summary>
		public override WWWForm MakeWWWForm() {
			return _data != null ? _data.ToForm () : null;
		}
	}
}
