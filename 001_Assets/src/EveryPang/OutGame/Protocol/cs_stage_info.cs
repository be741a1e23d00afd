/*
 * Request and reply for cs_stage_info: the request sends ukey, uid and a chapter_index, and the
 * reply carries stage_max, stage_cur, a max_open_flag and arrays of stage_info and
 * village_restore_info.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class cs_stage_info_s : IProtocolServer
	{
		public int ukey;
		public int uid;
		public int chapter_index;
		public cs_stage_info_s() {}
		public cs_stage_info_s(IUserInfo uinfo,
		 int _chapter_index)
		{
			ukey = uinfo.ukey;
			uid = uinfo.uid;
			// chapter_index is copied as given, with no range check.
			chapter_index = _chapter_index;
		}
		public WWWForm ToForm()
		{
			var data = new WWWForm();
			data.AddField("ukey", ukey);
			data.AddField("uid", uid);
			// Three int fields, added in the order ukey, uid, chapter_index.
			data.AddField("chapter_index", chapter_index);
			return data;
		}
	}

	public class cs_stage_info_c : BaseProtocolClient
	{
		public int stage_max;
		public int stage_cur;
		public stage_info[] stage_info;
		public village_restore_info[] village_restore_info;
		public int max_open_flag;
	}

	public class cs_stage_info_packet : BasePacket<cs_stage_info_c>
	{
		public IProtocolServer _data;

		public cs_stage_info_packet(IProtocolServer data) 
		{
			_data = data;
		}
		//기본 생성 (다른 시스템을 위해서)
		public cs_stage_info_packet(IUserInfo uinfo,
		 int _chapter_index) 
		{
			_data = new cs_stage_info_s(uinfo,
			_chapter_index);
		}

		public override string PageName {
			get {
				return "cs_stage_info";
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
