/*
 * The cs_review_set request sends uid and ukey. The reply type adds no fields of its own, so only
 * what BaseProtocolClient carries can be read from it.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_review_set_s : IProtocolServer
	{
		public int uid;
		public int ukey;
		public cs_review_set_s() {}
		public cs_review_set_s(IUserInfo uinfo)
		{
			// uinfo must not be null; its uid and ukey are copied when the request is built.
			uid = uinfo.uid;
			ukey = uinfo.ukey;
		}
		public WWWForm ToForm()
		{
			var data = new WWWForm();
			data.AddField("uid", uid);
			data.AddField("ukey", ukey);
			return data;
		}
	}

	public class cs_review_set_c : BaseProtocolClient
	{
	}

	public class cs_review_set_packet : BasePacket<cs_review_set_c>
	{
		public IProtocolServer _data;

		public cs_review_set_packet(IProtocolServer data) 
		{
			_data = data;
		}
		//기본 생성 (다른 시스템을 위해서)
		public cs_review_set_packet(IUserInfo uinfo) 
		{
			_data = new cs_review_set_s(uinfo);
		}

		public override string PageName {
			get {
				return "cs_review_set";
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
