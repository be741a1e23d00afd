/*
 * Purchase request for cs_package_character. It copies the user's ukey and uid and nine purchase
 * values (product ids, payload, token, time, receipt, order id and zat) into a request object, and
 * ToForm writes them as eleven form fields in declaration order. The reply is an array of
 * mail_box_info. The packet's long constructor forwards its arguments, in the same order, to the
 * request constructor.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_package_character_s : IProtocolServer
	{
		public int ukey;
		public int uid;
		public int p_id;
		public int product_code;
		public int product_id;
		public string developerpayload;
		public string purchase_token;
		public int purchase_time;
		public string receipt;
		public string order_id;
		public string zat;
		public cs_package_character_s() {}
		/// <summary>
		/// Parameters are positional and several share a type, so swapping _purchase_token with
		/// _receipt, or _product_code with _product_id, still compiles.
		/// </summary>
		public cs_package_character_s(IUserInfo uinfo,
		 int _p_id,
		 int _product_code,
		 int _product_id,
		 string _developerpayload,
		 string _purchase_token,
		 int _purchase_time,
		 string _receipt,
		 string _order_id,
		 string _zat)
		{
			ukey = uinfo.ukey;
			uid = uinfo.uid;
			p_id = _p_id;
			product_code = _product_code;
			product_id = _product_id;
			developerpayload = _developerpayload;
			purchase_token = _purchase_token;
			purchase_time = _purchase_time;
			receipt = _receipt;
			order_id = _order_id;
			zat = _zat;
		}
		public WWWForm ToForm()
		{
			var data = new WWWForm();
			data.AddField("ukey", ukey);
			data.AddField("uid", uid);
			data.AddField("p_id", p_id);
			data.AddField("product_code", product_code);
			data.AddField("product_id", product_id);
			data.AddField("developerpayload", developerpayload);
			data.AddField("purchase_token", purchase_token);
			// purchase_time is an int, so it holds values only up to int.MaxValue (2147483647).
			data.AddField("purchase_time", purchase_time);
			data.AddField("receipt", receipt);
			data.AddField("order_id", order_id);
			data.AddField("zat", zat);
			return data;
		}
	}

	public class cs_package_character_c : BaseProtocolClient
	{
		public mail_box_info[] mail_box_info;
	}

	public class cs_package_character_packet : BasePacket<cs_package_character_c>
	{
		public IProtocolServer _data;

		public cs_package_character_packet(IProtocolServer data) 
		{
			_data = data;
		}
		//기본 생성 (다른 시스템을 위해서)
		public cs_package_character_packet(IUserInfo uinfo,
		 int _p_id,
		 int _product_code,
		 int _product_id,
		 string _developerpayload,
		 string _purchase_token,
		 int _purchase_time,
		 string _receipt,
		 string _order_id,
		 string _zat) 
		{
			// The argument order here must match the request constructor's parameter list exactly.
			_data = new cs_package_character_s(uinfo,
			_p_id,
			_product_code,
			_product_id,
			_developerpayload,
			_purchase_token,
			_purchase_time,
			_receipt,
			_order_id,
			_zat);
		}

		public override string PageName {
			get {
				return "cs_package_character";
			}
		}

		public override WWWForm MakeWWWForm() {
			return _data != null ? _data.ToForm () : null;
		}
	}
}
