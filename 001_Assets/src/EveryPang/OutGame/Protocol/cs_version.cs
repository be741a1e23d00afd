/*
 * Request and reply for cs_version: it needs no user identity and sends version, os, nation and
 * lang. The reply gives con_url, ab_down_url and an array of notice_list.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_version_s : IProtocolServer
	{
		public string version;
		public int os;
		public string nation;
		public string lang;
		public cs_version_s() {}
		/// <summary>
		/// Three of the four parameters are strings, so passing nation and lang in swapped order
		/// compiles without complaint.
		/// </summary>
		public cs_version_s(string _version,
		 int _os,
		 string _nation,
		 string _lang)
		{
			version = _version;
			os = _os;
			nation = _nation;
			lang = _lang;
		}
		public WWWForm ToForm()
		{
			var data = new WWWForm();
			data.AddField("version", version);
			data.AddField("os", os);
			data.AddField("nation", nation);
			data.AddField("lang", lang);
			return data;
		}
	}

	public class cs_version_c : BaseProtocolClient
	{
		public string con_url;
		/// <summary>
		/// ab_down_url is also the only field of cs_string_url_c.
		/// </summary>
		public string ab_down_url;
		public notice_list[] notice_list;
	}

	public class cs_version_packet : BasePacket<cs_version_c>
	{
		public IProtocolServer _data;

		public cs_version_packet(IProtocolServer data) 
		{
			_data = data;
		}
		//기본 생성 (다른 시스템을 위해서)
		public cs_version_packet(string _version,
		 int _os,
		 string _nation,
		 string _lang) 
		{
			_data = new cs_version_s(_version,
			_os,
			_nation,
			_lang);
		}

		public override string PageName {
			get {
				return "cs_version";
			}
		}

		public override WWWForm MakeWWWForm() {
			// A null _data gives null.
			return _data != null ? _data.ToForm () : null;
		}
	}
}
