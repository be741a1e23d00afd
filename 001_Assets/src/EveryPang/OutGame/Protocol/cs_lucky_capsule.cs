/*
 * Defines the reply shape and the request packet for the cs_lucky_capsule page; the packet keeps a
 * request object and turns it into a WWWForm only when asked.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_lucky_capsule_c : BaseProtocolClient
	{
		public final_goods_info[] final_goods_info;
		public get_goods_info[] get_goods_info;
		public char_info[] char_info;
		public mail_box_info[] mail_box_info;
		public string piece;
		public int fix_char_midx;
	}

	public class cs_lucky_capsule_packet : BasePacket<cs_lucky_capsule_c>
	{
		public IProtocolServer _data;

		public cs_lucky_capsule_packet(IProtocolServer data) 
		{
			_data = data;
		}
		//기본 생성 (다른 시스템을 위해서)
		public cs_lucky_capsule_packet(IUserInfo uinfo, int _lucky_capsule_id) 
		{
			_data = new cs_lucky_capsule_s(uinfo,
			_lucky_capsule_id);
		}

		public override string PageName {
			get {
				return "cs_lucky_capsule";
			}
		}

		public override WWWForm MakeWWWForm() {
			// A null _data, which the first constructor allows, gives a null form instead of an
			// exception.
			return _data != null ? _data.ToForm () : null;
		}
	}
}
