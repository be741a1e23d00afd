/*
 * Sends the user's six settings to cs_settings_set. The request copies uid, ukey and the six int
 * values, and ToForm writes all eight into a WWWForm in declaration order. The reply type has no
 * fields of its own. The setting names match those of cs_settings_info_c, so values read from that
 * reply can be passed straight into this request.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_settings_set_s : IProtocolServer
	{
		public int uid;
		public int ukey;
		public int music;
		public int sound;
		public int lang;
		public int push;
		public int obnenix_alert;
		public int random_friend;
		public cs_settings_set_s() {}
		public cs_settings_set_s(IUserInfo uinfo,
		 int _music,
		 int _sound,
		 int _lang,
		 int _push,
		 int _obnenix_alert,
		 int _random_friend)
		{
			uid = uinfo.uid;
			ukey = uinfo.ukey;
			music = _music;
			sound = _sound;
			lang = _lang;
			push = _push;
			obnenix_alert = _obnenix_alert;
			random_friend = _random_friend;
		}
		public WWWForm ToForm()
		{
			var data = new WWWForm();
			data.AddField("uid", uid);
			data.AddField("ukey", ukey);
			data.AddField("music", music);
			data.AddField("sound", sound);
			data.AddField("lang", lang);
			data.AddField("push", push);
			data.AddField("obnenix_alert", obnenix_alert);
			data.AddField("random_friend", random_friend);
			return data;
		}
	}

	public class cs_settings_set_c : BaseProtocolClient
	{
	}

	public class cs_settings_set_packet : BasePacket<cs_settings_set_c>
	{
		public IProtocolServer _data;

		public cs_settings_set_packet(IProtocolServer data) 
		{
			_data = data;
		}
		//기본 생성 (다른 시스템을 위해서)
		public cs_settings_set_packet(IUserInfo uinfo,
		 int _music,
		 int _sound,
		 int _lang,
		 int _push,
		 int _obnenix_alert,
		 int _random_friend) 
		{
			// Six int parameters follow one another, so the order music, sound, lang, push,
			// obnenix_alert, random_friend must be kept; otherwise values land in the wrong fields
			// without a compile error.
			_data = new cs_settings_set_s(uinfo,
			_music,
			_sound,
			_lang,
			_push,
			_obnenix_alert,
			_random_friend);
		}

		public override string PageName {
			get {
				return "cs_settings_set";
			}
		}

		public override WWWForm MakeWWWForm() {
			return _data != null ? _data.ToForm () : null;
		}
	}
}
