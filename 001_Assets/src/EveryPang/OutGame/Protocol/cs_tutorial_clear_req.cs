/*
 * Request and reply for cs_tutorial_clear_req: the request adds one tuto_id to ukey and uid, and
 * the reply is an array of tutorial_list, the same type cs_tutorial_info returns.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_tutorial_clear_req_s : IProtocolServer
	{
		public int ukey;
		public int uid;
		public int tuto_id;
		public cs_tutorial_clear_req_s() {}
		public cs_tutorial_clear_req_s(IUserInfo uinfo,
		 int _tuto_id)
		{
			// Throws NullReferenceException if uinfo is null, before tuto_id is stored.
			ukey = uinfo.ukey;
			uid = uinfo.uid;
			tuto_id = _tuto_id;
		}
		public WWWForm ToForm()
		{
			var data = new WWWForm();
			data.AddField("ukey", ukey);
			data.AddField("uid", uid);
			// tuto_id goes last, after ukey and uid.
			data.AddField("tuto_id", tuto_id);
			return data;
		}
	}

	public class cs_tutorial_clear_req_c : BaseProtocolClient
	{
		public tutorial_list[] tutorial_list;
	}

	public class cs_tutorial_clear_req_packet : BasePacket<cs_tutorial_clear_req_c>
	{
		public IProtocolServer _data;

		public cs_tutorial_clear_req_packet(IProtocolServer data) 
		{
			_data = data;
		}
		//기본 생성 (다른 시스템을 위해서)
		public cs_tutorial_clear_req_packet(IUserInfo uinfo,
		 int _tuto_id) 
		{
			_data = new cs_tutorial_clear_req_s(uinfo,
			_tuto_id);
		}

		public override string PageName {
			get {
				return "cs_tutorial_clear_req";
			}
		}

		/// <summary>
		/// A null _data gives a null form.
		/// </summary>
		public override WWWForm MakeWWWForm() {
			return _data != null ? _data.ToForm () : null;
		}
	}
}
