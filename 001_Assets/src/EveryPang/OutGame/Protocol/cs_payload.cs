/*
 * Request and reply for cs_payload: the request sends uid, ukey, product_code and product_id, and
 * the reply carries a single developerpayload string. That string has the same name as the
 * developerpayload argument the purchase request types take.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_payload_s : IProtocolServer
	{
		public int uid;
		public int ukey;
		public int product_code;
		public int product_id;
		public cs_payload_s() {}
		public cs_payload_s(IUserInfo uinfo,
		 int _product_code,
		 int _product_id)
		{
			uid = uinfo.uid;
			ukey = uinfo.ukey;
			product_code = _product_code;
			product_id = _product_id;
		}
		public WWWForm ToForm()
		{
			var data = new WWWForm();
			data.AddField("uid", uid);
			data.AddField("ukey", ukey);
			data.AddField("product_code", product_code);
			data.AddField("product_id", product_id);
			return data;
		}
	}

	public class cs_payload_c : BaseProtocolClient
	{
		public string developerpayload;
	}

	public class cs_payload_packet : BasePacket<cs_payload_c>
	{
		public IProtocolServer _data;

		public cs_payload_packet(IProtocolServer data) 
		{
			_data = data;
		}
		//기본 생성 (다른 시스템을 위해서)
		public cs_payload_packet(IUserInfo uinfo,
		 int _product_code,
		 int _product_id) 
		{
			_data = new cs_payload_s(uinfo,
			_product_code,
			_product_id);
		}

		public override string PageName {
			get {
				return "cs_payload";
			}
		}

		public override WWWForm MakeWWWForm() {
			// A null _data yields a null form.
			return _data != null ? _data.ToForm () : null;
		}
	}
}
