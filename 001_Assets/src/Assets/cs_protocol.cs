using LitJson;

using UnityEngine;

namespace EveryPang.OutGame
{
#region client-server protocol 
/// <summary>stage_start(cs_game_start) of <see cref="cs_game_start_s"/> </summary>
public class cs_game_start_s : IProtocolServer
{
	public int ukey; ///<param name="uid">유저 인덱스</param>
	public int uid; ///<param name="uid">유저 인덱스</param>
	public int stage_idx; ///<param name="stage_idx">시작스테이지 인덱스</param>
	public item_info[] item_info; ///<param name="use_item_list">사용 아이템 리스트</param>

	/// <summary>
	/// An empty instance leaves ukey, uid and stage_idx at 0 and item_info null. ToForm then sends
	/// "0" for each int and "null" for item_info.
	/// </summary>
	public cs_game_start_s(){}
	/// <summary>
	/// The ids are read from uinfo once, here. A null uinfo throws at this point, and later changes
	/// to uinfo do not reach this request.
	/// </summary>
	public cs_game_start_s(IUserInfo uinfo, int _stage_idx, item_info[] _item_info)
	{
		this.ukey	= uinfo.ukey;
		this.uid		= uinfo.uid;
		this.stage_idx	= _stage_idx;
		this.item_info	= _item_info;
	}

	/// <summary>
	/// The string keys here are what the server sees, not the C# field names. Renaming a field
	/// leaves the form unchanged, but editing a key string changes the request.
	/// </summary>
	public WWWForm ToForm()
	{
		// Builds a new form on every call, so each send carries the field values as they are at
		// that moment.
		WWWForm form = new WWWForm();
		// AddField writes an int as decimal text, so ukey 42 is sent as "42".
		form.AddField("ukey", ukey);
		form.AddField("uid", uid);
		// stage_idx is sent unchecked, and an empty instance sends "0".
		form.AddField("stage_idx", stage_idx);
		// A null list goes out as the literal text "null" and is never left out, so the item_info
		// key is always present. An empty array goes out as "[]" and a filled one as its LitJson
		// array text, so "null" and "[]" reach the server as different values.
		form.AddField("item_info", item_info == null ? "null" : JsonMapper.ToJson(item_info));
		return form;
	}
}


/// <summary>stage_start(cs_game_start) of <see cref="cs_game_start_c"/></summary>
public class cs_game_start_c : BaseProtocolClient
{
	/// <summary>
	/// These public fields have no logic of their own. When LitJson's JsonMapper reads a reply into
	/// this type, it matches members by name, so a renamed field stays at its default.
	/// </summary>
	public int add_turn; ///<param name="add_turn">추가턴</param>
	public int stage_idx; ///<param name="stage_idx">스테이지 인덱스</param>
	public string start_key; ///<param name="start_key">StartKey</param>
	/// <summary>
	/// Arrays stay null when the reply has no such key, so readers should expect null as well as
	/// empty.
	/// </summary>
	public final_goods_info[] final_goods_info; ///<param name="final_goods_info">재화정보</param>
	public quest_info[] quest_info; ///<param name="quest_info">퀘스트 정보</param>

	public int special_char_drop; ///<param name="special_char_drop">드랍된 스페셜 캐릭터 인덱스</param>
	public int heart; ///<param name="heart">하트</param>
	public int heart_time; ///<param name="heart_time">하트 남은 시간</param>
	public int heart_charge_time; ///<param name="heart_charge_time">하트 충전 시간</param>
	public int stage_fail; ///<param name="stage_fail">연패 횟수</param>

	public int sb_drop_flag; ///<param name="sb_drop_flag">슈퍼볼 드랍 여부 (0:미드랍, 1:정상드랍)</param>
}

/// <summary>class for cs_game_start_packet</summary>
public class cs_game_start_packet : BasePacket<cs_game_start_c>
{
	/// <summary>Structure for cs_game_start_packet<see cref="cs_game_start_s"/></summary>
	public IProtocolServer _data;
	/// <summary>
	/// Accepts any IProtocolServer, not only cs_game_start_s. The form comes from that object while
	/// PageName stays "cs_game_start", so passing another request type sends its fields to this
	/// page.
	/// </summary>
	public cs_game_start_packet(IProtocolServer data)
	{
		// Stored as given, null included. MakeWWWForm reads _data only at send time, so replacing
		// this public field after construction changes what is sent.
		_data = data;
	}
	/// <see cref="cs_game_start_s"/>
	public cs_game_start_packet(IUserInfo uinfo, int _stage_idx, item_info[] _item_info)
	{
		// Wraps the arguments in a cs_game_start_s, so the rules of that type's constructor and
		// ToForm apply.
		_data = new cs_game_start_s(uinfo,  _stage_idx, _item_info);
	}

	public override string PageName
	{
		get
		{
			// This page name is the same text as the type prefix. Keep the two matching when
			// renaming either.
			return "cs_game_start";
		}
	}
	public override WWWForm MakeWWWForm()
	{
		// Returns null instead of throwing when _data is null. The null case happens when the
		// packet was built from a null IProtocolServer or _data was cleared later.
		return (_data != null) ? _data.ToForm() : null;
	}
}



/// <summary>각 스테이지 시작 전에 아이템을 사용한다.(cs_game_use_item) of <see cref="cs_game_use_item_s"/> </summary>
public class cs_game_use_item_s : IProtocolServer
{
	public int ukey; ///<param name="uid">유저 인덱스</param>
	public int uid; ///<param name="uid">유저 인덱스</param>
	public item_info[] item_info; ///<param name="item_list">사용 아이템 리스트</param>

	public cs_game_use_item_s(){}
	public cs_game_use_item_s(IUserInfo uinfo, item_info[] _item_info)
	{
		this.ukey	= uinfo.ukey;
		this.uid		= uinfo.uid;
		this.item_info	= _item_info;
	}

	public WWWForm ToForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("ukey", ukey);
		form.AddField("uid", uid);
		// Same rule as the stage start form: a null list is sent as "null", an empty one as "[]",
		// and the key is never dropped.
		form.AddField("item_info", item_info == null ? "null" : JsonMapper.ToJson(item_info));
		return form;
	}
}


/// <summary>각 스테이지 시작 전에 아이템을 사용한다.(cs_game_use_item) of <see cref="cs_game_use_item_c"/></summary>
public class cs_game_use_item_c : BaseProtocolClient
{
	/// <summary>
	/// Reply fields are matched by name in the same way as the stage start reply, and missing
	/// arrays stay null.
	/// </summary>
	public quest_info[] quest_info; ///<param name="quest_info">퀘스트 정보</param>

	public final_goods_info[] final_goods_info; ///<param name="final_goods_info">재화정보</param>
}

/// <summary>class for cs_game_use_item_packet</summary>
public class cs_game_use_item_packet : BasePacket<cs_game_use_item_c>
{
	/// <summary>Structure for cs_game_use_item_packet<see cref="cs_game_use_item_s"/></summary>
	public IProtocolServer _data;
	public cs_game_use_item_packet(IProtocolServer data)
	{
		_data = data;
	}
	/// <see cref="cs_game_use_item_s"/>
	public cs_game_use_item_packet(IUserInfo uinfo, item_info[] _item_info)
	{
		_data = new cs_game_use_item_s(uinfo, _item_info);
	}

	public override string PageName
	{
		get
		{
			// The page name matches the type prefix cs_game_use_item.
			return "cs_game_use_item";
		}
	}
	public override WWWForm MakeWWWForm()
	{
		// Gives null for a null _data, as in the stage start packet.
		return (_data != null) ? _data.ToForm() : null;
	}
}



/// <summary>구글 아이디 중복 체크(cs_google_is) of <see cref="cs_google_is_s"/> </summary>
public class cs_google_is_s : IProtocolServer
{
	public string gg_id; ///<param name="gg_id">구글 아이디</param>

	public cs_google_is_s(){}
	/// <summary>
	/// Takes no user info, so this check can be sent before any uid or ukey exists.
	/// </summary>
	public cs_google_is_s(string _gg_id)
	{
		this.gg_id	= _gg_id;
	}

	public WWWForm ToForm()
	{
		WWWForm form = new WWWForm();
		// gg_id is the only field sent.
		form.AddField("gg_id", gg_id);
		return form;
	}
}


/// <summary>구글 아이디 중복 체크(cs_google_is) of <see cref="cs_google_is_c"/></summary>
public class cs_google_is_c : BaseProtocolClient
{
	/// <summary>
	/// Ints absent from a reply stay 0, so a 0 here cannot be told apart from a missing key.
	/// </summary>
	public int flag; ///<param name="flag">구글 아이디</param>

	public int uidx; ///<param name="uidx">유저인덱스</param>
}

/// <summary>class for cs_google_is_packet</summary>
public class cs_google_is_packet : BasePacket<cs_google_is_c>
{
	/// <summary>Structure for cs_google_is_packet<see cref="cs_google_is_s"/></summary>
	public IProtocolServer _data;
	public cs_google_is_packet(IProtocolServer data)
	{
		_data = data;
	}
	/// <see cref="cs_google_is_s"/>
	public cs_google_is_packet(string _gg_id)
	{
		_data = new cs_google_is_s(_gg_id);
	}

	public override string PageName
	{
		get
		{
			// The page name matches the type prefix cs_google_is.
			return "cs_google_is";
		}
	}
	public override WWWForm MakeWWWForm()
	{
		// Gives null for a null _data. The form otherwise carries gg_id alone.
		return (_data != null) ? _data.ToForm() : null;
	}
}



/// <summary>구글 ID 동기화 정보 조회(cs_google_link_state) of <see cref="cs_google_link_state_s"/> </summary>
public class cs_google_link_state_s : IProtocolServer
{
	public int uid; ///<param name="uid">ukey(pk)</param>
	public int ukey; ///<param name="ukey">ukey(pk)</param>
	public string gg_id; ///<param name="gg_id">GPGS 계정번호</param>

	public cs_google_link_state_s(){}
	/// <summary>
	/// Reads uid and ukey from uinfo at construction, so a null uinfo throws here.
	/// </summary>
	public cs_google_link_state_s(IUserInfo uinfo, string _gg_id)
	{
		this.uid		= uinfo.uid;
		this.ukey	= uinfo.ukey;
		this.gg_id	= _gg_id;
	}

	public WWWForm ToForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("uid", uid);
		form.AddField("ukey", ukey);
		form.AddField("gg_id", gg_id);
		return form;
	}
}


/// <summary>구글 ID 동기화 정보 조회(cs_google_link_state) of <see cref="cs_google_link_state_c"/></summary>
public class cs_google_link_state_c : BaseProtocolClient
{
	/// <summary>
	/// 0 is also the int default, so a reply without done reads the same as one with done 0.
	/// </summary>
	public int done; ///<param name="done">구글 시스템 연결 요청 후 처리 완료 여부 1(완료), 0(미완료)</param>

	public int uidx; ///<param name="uidx">구글 시스템 연결 요청 후 처리 완료 여부 1(완료), 0(미완료)</param>
}

/// <summary>class for cs_google_link_state_packet</summary>
public class cs_google_link_state_packet : BasePacket<cs_google_link_state_c>
{
	/// <summary>Structure for cs_google_link_state_packet<see cref="cs_google_link_state_s"/></summary>
	public IProtocolServer _data;
	public cs_google_link_state_packet(IProtocolServer data)
	{
		_data = data;
	}
	/// <see cref="cs_google_link_state_s"/>
	public cs_google_link_state_packet(IUserInfo uinfo, string _gg_id)
	{
		_data = new cs_google_link_state_s(uinfo,  _gg_id);
	}

	public override string PageName
	{
		get
		{
			// The page name matches the type prefix cs_google_link_state.
			return "cs_google_link_state";
		}
	}
	public override WWWForm MakeWWWForm()
	{
		// Gives null for a null _data, and otherwise builds a fresh form each call.
		return (_data != null) ? _data.ToForm() : null;
	}
}



/// <summary>구글에 로그인(cs_google_login) of <see cref="cs_google_login_s"/> </summary>
public class cs_google_login_s : IProtocolServer
{
	public int uid; ///<param name="uid">ukey(pk)</param>
	public int ukey; ///<param name="ukey">ukey(pk)</param>
	public string gg_id; ///<param name="gg_id">GPG 계정번호</param>

	public cs_google_login_s(){}
	/// <summary>
	/// Same as the link state request: ids are copied from uinfo now, and gg_id is passed through
	/// unchanged.
	/// </summary>
	public cs_google_login_s(IUserInfo uinfo, string _gg_id)
	{
		this.uid		= uinfo.uid;
		this.ukey	= uinfo.ukey;
		this.gg_id	= _gg_id;
	}

	public WWWForm ToForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("uid", uid);
		form.AddField("ukey", ukey);
		form.AddField("gg_id", gg_id);
		return form;
	}
}


/// <summary>구글에 로그인(cs_google_login) of <see cref="cs_google_login_c"/></summary>
public class cs_google_login_c : BaseProtocolClient
{
	/// <summary>
	/// uidx and first stay 0 if the reply does not carry them.
	/// </summary>
	public int uidx; ///<param name="uidx">변경할 유저 인덱스</param>

	public int first; ///<param name="first">계정 최초 생성</param>
}

/// <summary>class for cs_google_login_packet</summary>
public class cs_google_login_packet : BasePacket<cs_google_login_c>
{
	/// <summary>Structure for cs_google_login_packet<see cref="cs_google_login_s"/></summary>
	public IProtocolServer _data;
	public cs_google_login_packet(IProtocolServer data)
	{
		_data = data;
	}
	/// <see cref="cs_google_login_s"/>
	public cs_google_login_packet(IUserInfo uinfo, string _gg_id)
	{
		_data = new cs_google_login_s(uinfo,  _gg_id);
	}

	public override string PageName
	{
		get
		{
			// The page name matches the type prefix cs_google_login.
			return "cs_google_login";
		}
	}
	public override WWWForm MakeWWWForm()
	{
		// Gives null for a null _data, and otherwise builds a fresh form each call.
		return (_data != null) ? _data.ToForm() : null;
	}
}



/// <summary>구글에서 로그아웃(cs_google_logout) of <see cref="cs_google_logout_s"/> </summary>
public class cs_google_logout_s : IProtocolServer
{
	public int uid; ///<param name="uid">ukey(pk)</param>
	public int ukey; ///<param name="ukey">ukey(pk)</param>

	public cs_google_logout_s(){}
	/// <summary>
	/// Only the two ids are sent, with no account id.
	/// </summary>
	public cs_google_logout_s(IUserInfo uinfo)
	{
		this.uid		= uinfo.uid;
		this.ukey	= uinfo.ukey;
	}

	public WWWForm ToForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("uid", uid);
		form.AddField("ukey", ukey);
		return form;
	}
}


/// <summary>구글에서 로그아웃(cs_google_logout) of <see cref="cs_google_logout_c"/></summary>
public class cs_google_logout_c : BaseProtocolClient
{
}

/// <summary>class for cs_google_logout_packet</summary>
public class cs_google_logout_packet : BasePacket<cs_google_logout_c>
{
	/// <summary>Structure for cs_google_logout_packet<see cref="cs_google_logout_s"/></summary>
	public IProtocolServer _data;
	public cs_google_logout_packet(IProtocolServer data)
	{
		_data = data;
	}
	/// <see cref="cs_google_logout_s"/>
	public cs_google_logout_packet(IUserInfo uinfo)
	{
		_data = new cs_google_logout_s(uinfo);
	}

	public override string PageName
	{
		get
		{
			// The page name matches the type prefix cs_google_logout.
			return "cs_google_logout";
		}
	}
	public override WWWForm MakeWWWForm()
	{
		// Gives null for a null _data, and otherwise builds a fresh form each call.
		return (_data != null) ? _data.ToForm() : null;
	}
}



/// <summary>하트 구매(cs_heart_buy) of <see cref="cs_heart_buy_s"/> </summary>
public class cs_heart_buy_s : IProtocolServer
{
	public int ukey; ///<param name="uid">유저 인덱스</param>
	public int uid; ///<param name="uid">유저 인덱스</param>
	public int heart; ///<param name="heart">구매한 하트 수</param>

	public cs_heart_buy_s(){}
	public cs_heart_buy_s(IUserInfo uinfo, int _heart)
	{
		this.ukey	= uinfo.ukey;
		this.uid		= uinfo.uid;
		this.heart	= _heart;
	}

	public WWWForm ToForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("ukey", ukey);
		form.AddField("uid", uid);
		// The count is sent as given, with no range check here, so 0 or a negative value reaches
		// the server unchanged.
		form.AddField("heart", heart);
		return form;
	}
}


/// <summary>하트 구매(cs_heart_buy) of <see cref="cs_heart_buy_c"/></summary>
public class cs_heart_buy_c : BaseProtocolClient
{
	/// <summary>
	/// heart here is the reply's value and is separate from the heart field of the request.
	/// </summary>
	public final_goods_info[] final_goods_info; ///<param name="final_goods_info">재화정보</param>

	public int heart; ///<param name="heart">구매한 하트 수</param>
}

/// <summary>class for cs_heart_buy_packet</summary>
public class cs_heart_buy_packet : BasePacket<cs_heart_buy_c>
{
	/// <summary>Structure for cs_heart_buy_packet<see cref="cs_heart_buy_s"/></summary>
	public IProtocolServer _data;
	public cs_heart_buy_packet(IProtocolServer data)
	{
		_data = data;
	}
	/// <see cref="cs_heart_buy_s"/>
	public cs_heart_buy_packet(IUserInfo uinfo, int _heart)
	{
		_data = new cs_heart_buy_s(uinfo,  _heart);
	}

	public override string PageName
	{
		get
		{
			// The page name matches the type prefix cs_heart_buy.
			return "cs_heart_buy";
		}
	}
	public override WWWForm MakeWWWForm()
	{
		// Gives null for a null _data, and otherwise builds a fresh form each call.
		return (_data != null) ? _data.ToForm() : null;
	}
}



/// <summary>하트 정보(cs_heart_info) of <see cref="cs_heart_info_s"/> </summary>
public class cs_heart_info_s : IProtocolServer
{
	public int uid; ///<param name="uid">유저 인덱스</param>
	public int ukey; ///<param name="ukey">유저 시스템 인덱스</param>

	public cs_heart_info_s(){}
	public cs_heart_info_s(IUserInfo uinfo)
	{
		this.uid		= uinfo.uid;
		this.ukey	= uinfo.ukey;
	}

	public WWWForm ToForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("uid", uid);
		form.AddField("ukey", ukey);
		return form;
	}
}


/// <summary>하트 정보(cs_heart_info) of <see cref="cs_heart_info_c"/></summary>
public class cs_heart_info_c : BaseProtocolClient
{
	/// <summary>
	/// heart_time stays 0 when the reply leaves it out.
	/// </summary>
	public int heart; ///<param name="heart">하트</param>

	public int heart_time; ///<param name="heart_time">하트 남은 시간</param>
}

/// <summary>class for cs_heart_info_packet</summary>
public class cs_heart_info_packet : BasePacket<cs_heart_info_c>
{
	/// <summary>Structure for cs_heart_info_packet<see cref="cs_heart_info_s"/></summary>
	public IProtocolServer _data;
	public cs_heart_info_packet(IProtocolServer data)
	{
		_data = data;
	}
	/// <see cref="cs_heart_info_s"/>
	public cs_heart_info_packet(IUserInfo uinfo)
	{
		_data = new cs_heart_info_s(uinfo);
	}

	public override string PageName
	{
		get
		{
			// The page name matches the type prefix cs_heart_info.
			return "cs_heart_info";
		}
	}
	public override WWWForm MakeWWWForm()
	{
		// Gives null for a null _data, and otherwise builds a fresh form each call.
		return (_data != null) ? _data.ToForm() : null;
	}
}



/// <summary>Notice 리스트 조회 (cs_image_notice_info) of <see cref="cs_image_notice_info_s"/> </summary>
public class cs_image_notice_info_s : IProtocolServer
{
	public int uid; ///<param name="uid">유저 인덱스</param>
	public int ukey; ///<param name="ukey">유저 시스템 인덱스</param>

	public cs_image_notice_info_s(){}
	public cs_image_notice_info_s(IUserInfo uinfo)
	{
		this.uid		= uinfo.uid;
		this.ukey	= uinfo.ukey;
	}

	public WWWForm ToForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("uid", uid);
		form.AddField("ukey", ukey);
		return form;
	}
}


/// <summary>Notice 리스트 조회 (cs_image_notice_info) of <see cref="cs_image_notice_info_c"/></summary>
public class cs_image_notice_info_c : BaseProtocolClient
{
	/// <summary>
	/// notice_list stays null when the reply has no list.
	/// </summary>
	public notice_list[] notice_list; ///<param name="notice_list">이미지 리스트</param>
}

/// <summary>class for cs_image_notice_info_packet</summary>
public class cs_image_notice_info_packet : BasePacket<cs_image_notice_info_c>
{
	/// <summary>Structure for cs_image_notice_info_packet<see cref="cs_image_notice_info_s"/></summary>
	public IProtocolServer _data;
	public cs_image_notice_info_packet(IProtocolServer data)
	{
		_data = data;
	}
	/// <see cref="cs_image_notice_info_s"/>
	public cs_image_notice_info_packet(IUserInfo uinfo)
	{
		_data = new cs_image_notice_info_s(uinfo);
	}

	public override string PageName
	{
		get
		{
			// The page name matches the type prefix cs_image_notice_info.
			return "cs_image_notice_info";
		}
	}
	public override WWWForm MakeWWWForm()
	{
		// Gives null for a null _data, and otherwise builds a fresh form each call.
		return (_data != null) ? _data.ToForm() : null;
	}
}



/// <summary>아이템 구매 처리(cs_item_buy) of <see cref="cs_item_buy_s"/> </summary>
public class cs_item_buy_s : IProtocolServer
{
	public int uid; ///<param name="uid">유저 인덱스</param>
	public int ukey; ///<param name="ukey">ukey</param>
	public int shop_idx; ///<param name="shop_idx">구매 요청한 shop table 인덱스</param>

	public cs_item_buy_s(){}
	public cs_item_buy_s(IUserInfo uinfo, int _shop_idx)
	{
		this.uid		= uinfo.uid;
		this.ukey	= uinfo.ukey;
		this.shop_idx	= _shop_idx;
	}

	public WWWForm ToForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("uid", uid);
		form.AddField("ukey", ukey);
		// shop_idx is passed through without checking, and 0 is sent for an empty instance.
		form.AddField("shop_idx", shop_idx);
		return form;
	}
}


/// <summary>아이템 구매 처리(cs_item_buy) of <see cref="cs_item_buy_c"/></summary>
public class cs_item_buy_c : BaseProtocolClient
{
	/// <summary>
	/// final_goods_info is the only reply field, and it stays null when absent.
	/// </summary>
	public final_goods_info[] final_goods_info; ///<param name="final_goods_info">재화정보</param>
}

/// <summary>class for cs_item_buy_packet</summary>
public class cs_item_buy_packet : BasePacket<cs_item_buy_c>
{
	/// <summary>Structure for cs_item_buy_packet<see cref="cs_item_buy_s"/></summary>
	public IProtocolServer _data;
	public cs_item_buy_packet(IProtocolServer data)
	{
		_data = data;
	}
	/// <see cref="cs_item_buy_s"/>
	public cs_item_buy_packet(IUserInfo uinfo, int _shop_idx)
	{
		_data = new cs_item_buy_s(uinfo,  _shop_idx);
	}

	public override string PageName
	{
		get
		{
			// The page name matches the type prefix cs_item_buy.
			return "cs_item_buy";
		}
	}
	public override WWWForm MakeWWWForm()
	{
		// Gives null for a null _data, and otherwise builds a fresh form each call.
		return (_data != null) ? _data.ToForm() : null;
	}
}



/// <summary>개수 확인용(cs_item_info) of <see cref="cs_item_info_s"/> </summary>
public class cs_item_info_s : IProtocolServer
{
	public int ukey; ///<param name="uid">유저 인덱스</param>
	public int uid; ///<param name="uid">유저 인덱스</param>

	public cs_item_info_s(){}
	public cs_item_info_s(IUserInfo uinfo)
	{
		this.ukey	= uinfo.ukey;
		this.uid		= uinfo.uid;
	}

	public WWWForm ToForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("ukey", ukey);
		form.AddField("uid", uid);
		return form;
	}
}


/// <summary>개수 확인용(cs_item_info) of <see cref="cs_item_info_c"/></summary>
public class cs_item_info_c : BaseProtocolClient
{
	/// <summary>
	/// count and item_info come back as separate keys, and nothing here checks that count equals
	/// the array length.
	/// </summary>
	public int count; ///<param name="count">보유한 아이템 수량</param>

	public item_info[] item_info; ///<param name="item_info">보유한 아이템 리스트</param>
}

/// <summary>class for cs_item_info_packet</summary>
public class cs_item_info_packet : BasePacket<cs_item_info_c>
{
	/// <summary>Structure for cs_item_info_packet<see cref="cs_item_info_s"/></summary>
	public IProtocolServer _data;
	public cs_item_info_packet(IProtocolServer data)
	{
		_data = data;
	}
	/// <see cref="cs_item_info_s"/>
	public cs_item_info_packet(IUserInfo uinfo)
	{
		_data = new cs_item_info_s(uinfo);
	}

	public override string PageName
	{
		get
		{
			// The page name matches the type prefix cs_item_info.
			return "cs_item_info";
		}
	}
	public override WWWForm MakeWWWForm()
	{
		// Gives null for a null _data, and otherwise builds a fresh form each call.
		return (_data != null) ? _data.ToForm() : null;
	}
}



/// <summary>obnenix Account Link(cs_obnenix_idp_change) of <see cref="cs_obnenix_idp_change_s"/> </summary>
public class cs_obnenix_idp_change_s : IProtocolServer
{
	public int uid; ///<param name="uid">uid</param>
	public int create; ///<param name="create">계정 생성 필요여부 1:계정 생성 필요 , 0:계정 있음</param>
	public string playerid; ///<param name="playerid">obnenix 게임 id</param>
	public string idpid; ///<param name="idpid">obnenix idpid</param>
	public string zat; ///<param name="zat">zat</param>
	public string idpcode; ///<param name="idpcode">idpcode</param>
	public string c_ver; ///<param name="c_ver">클라이언트 버전</param>
	public int os; ///<param name="os">OS</param>
	public string nation; ///<param name="nation">국가</param>
	public string lang; ///<param name="lang">언어</param>
	public string push; ///<param name="push">push</param>
	public string fb_pic_url; ///<param name="fb_pic_url">페이스북 pic url</param>
	public string fb_name; ///<param name="fb_name">페이스북 이름</param>
	public int utc; ///<param name="utc">utc</param>
	public string os_info; ///<param name="os_info">os_info</param>
	public string dev_info; ///<param name="dev_info">dev_info</param>
	public string dev_id; ///<param name="dev_id">dev_id</param>
	/// <summary>
	/// pre_uid is a string while uid is an int, but both reach the form as text. uid 42 and pre_uid
	/// "42" arrive identical.
	/// </summary>
	public string pre_uid; ///<param name="pre_uid">pre_uid</param>
	public string pre_playerid; ///<param name="pre_playerid">pre_playerid</param>
	public string pre_idpid; ///<param name="pre_idpid">pre_idpid</param>
	public string pre_idpcode; ///<param name="pre_idpcode">pre_idpcode</param>

	public cs_obnenix_idp_change_s(){}
	/// <summary>
	/// Same positional risk as the login request. The pre_ arguments sit last, in the order uid,
	/// playerid, idpid, idpcode.
	/// </summary>
	public cs_obnenix_idp_change_s(IUserInfo uinfo, int _create, string _playerid, string _idpid, string _zat, string _idpcode, string _c_ver, int _os, string _nation, string _lang, string _push, string _fb_pic_url, string _fb_name, int _utc, string _os_info, string _dev_info, string _dev_id, string _pre_uid, string _pre_playerid, string _pre_idpid, string _pre_idpcode)
	{
		// Only uid is read from uinfo; ukey is not part of this request.
		this.uid		= uinfo.uid;
		this.create	= _create;
		this.playerid	= _playerid;
		this.idpid	= _idpid;
		this.zat		= _zat;
		this.idpcode	= _idpcode;
		this.c_ver	= _c_ver;
		this.os		= _os;
		this.nation	= _nation;
		this.lang	= _lang;
		this.push	= _push;
		this.fb_pic_url	= _fb_pic_url;
		this.fb_name	= _fb_name;
		this.utc		= _utc;
		this.os_info	= _os_info;
		this.dev_info	= _dev_info;
		this.dev_id	= _dev_id;
		this.pre_uid	= _pre_uid;
		this.pre_playerid	= _pre_playerid;
		this.pre_idpid	= _pre_idpid;
		this.pre_idpcode	= _pre_idpcode;
	}

	public WWWForm ToForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("uid", uid);
		form.AddField("create", create);
		form.AddField("playerid", playerid);
		form.AddField("idpid", idpid);
		form.AddField("zat", zat);
		form.AddField("idpcode", idpcode);
		form.AddField("c_ver", c_ver);
		form.AddField("os", os);
		form.AddField("nation", nation);
		form.AddField("lang", lang);
		form.AddField("push", push);
		form.AddField("fb_pic_url", fb_pic_url);
		form.AddField("fb_name", fb_name);
		form.AddField("utc", utc);
		form.AddField("os_info", os_info);
		form.AddField("dev_info", dev_info);
		form.AddField("dev_id", dev_id);
		form.AddField("pre_uid", pre_uid);
		form.AddField("pre_playerid", pre_playerid);
		form.AddField("pre_idpid", pre_idpid);
		form.AddField("pre_idpcode", pre_idpcode);
		return form;
	}
}


/// <summary>obnenix Account Link(cs_obnenix_idp_change) of <see cref="cs_obnenix_idp_change_c"/></summary>
public class cs_obnenix_idp_change_c : BaseProtocolClient
{
	/// <summary>
	/// This reply has the same field layout as the obnenix login reply apart from change_flag, so
	/// field renames should be made in both.
	/// </summary>
	public int ukey; ///<param name="ukey">Unique Key</param>
	public int uid; ///<param name="uid">User 번호</param>
	public string fb_name; ///<param name="fb_name">페이스북 닉네임</param>
	public int char_idx; ///<param name="char_idx">케릭터 번호</param>
	public int ruby; ///<param name="ruby">루비</param>
	public int gold; ///<param name="gold">골드</param>
	public int heart; ///<param name="heart">하트</param>
	public int heart_time; ///<param name="heart_time">하트 남은 시간</param>
	public int heart_charge_time; ///<param name="heart_charge_time">하트 충전 시간</param>
	public int stage_max; ///<param name="stage_max">최대 도달 스테이지</param>
	public int stage_fail; ///<param name="stage_fail">스테이지 패배 여부</param>
	public int stage_cur; ///<param name="stage_cur">현재 스테이지</param>
	public int tutorial_clear_flag; ///<param name="tutorial_clear_flag">튜토리얼 완료 선언 여부</param>
	public int ticket_normal; ///<param name="ticket_normal">일반 티켓</param>
	public int ticket_premium; ///<param name="ticket_premium">프리미엄 티켓</param>
	public int ticket_capsule; ///<param name="ticket_capsule">트레져 캡슐</param>
	public int free_capsule_time; ///<param name="free_capsule_time">트레져 캡슐 무료 남은 시간</param>
	public int unlimit_heart_time; ///<param name="unlimit_heart_time">무제한 하트 남은시간</param>
	public specialprice_buy_info[] specialprice_buy_info; ///<param name="specialprice_buy_info">구매한 특가 리스트</param>
	public int sp_1; ///<param name="sp_1">슈퍼볼 수량</param>
	public int sp_2; ///<param name="sp_2">팡팡더블 수량</param>
	public int sp_3; ///<param name="sp_3">핸드체인지 수량</param>
	public int sp_4; ///<param name="sp_4">롱볼 수량</param>
	public int sp_5; ///<param name="sp_5">주사위 수량</param>
	public int review; ///<param name="review">리뷰 참여 여부</param>
	public int first_login; ///<param name="first_login">처음 로그인 유저</param>
	public int change_flag; ///<param name="change_flag">전환 플래그</param>
	public int idpstatus; ///<param name="idpstatus">idpstatus</param>
	public int total_gold; ///<param name="total_gold">누적골드</param>
}

/// <summary>class for cs_obnenix_idp_change_packet</summary>
public class cs_obnenix_idp_change_packet : BasePacket<cs_obnenix_idp_change_c>
{
	/// <summary>Structure for cs_obnenix_idp_change_packet<see cref="cs_obnenix_idp_change_s"/></summary>
	public IProtocolServer _data;
	public cs_obnenix_idp_change_packet(IProtocolServer data)
	{
		_data = data;
	}
	/// <see cref="cs_obnenix_idp_change_s"/>
	public cs_obnenix_idp_change_packet(IUserInfo uinfo, int _create, string _playerid, string _idpid, string _zat, string _idpcode, string _c_ver, int _os, string _nation, string _lang, string _push, string _fb_pic_url, string _fb_name, int _utc, string _os_info, string _dev_info, string _dev_id, string _pre_uid, string _pre_playerid, string _pre_idpid, string _pre_idpcode)
	{
		_data = new cs_obnenix_idp_change_s(uinfo,  _create, _playerid, _idpid, _zat, _idpcode, _c_ver, _os, _nation, _lang, _push, _fb_pic_url, _fb_name, _utc, _os_info, _dev_info, _dev_id, _pre_uid, _pre_playerid, _pre_idpid, _pre_idpcode);
	}

	public override string PageName
	{
		get
		{
			// The page name matches the type prefix cs_obnenix_idp_change.
			return "cs_obnenix_idp_change";
		}
	}
	public override WWWForm MakeWWWForm()
	{
		// Gives null for a null _data, and otherwise builds a fresh form each call.
		return (_data != null) ? _data.ToForm() : null;
	}
}



/// <summary>obnenix Login(cs_obnenix_login) of <see cref="cs_obnenix_login_s"/> </summary>
public class cs_obnenix_login_s : IProtocolServer
{
	public int uid; ///<param name="uid">uid</param>
	public int create; ///<param name="create">계정 생성 필요여부 1:계정 생성 필요, 0:계정 있음</param>
	public string playerid; ///<param name="playerid">obnenix 게임 id</param>
	public string idpid; ///<param name="idpid">obnenix idpid</param>
	public string zat; ///<param name="zat">zat</param>
	public string idpcode; ///<param name="idpcode">idpcode</param>
	public string c_ver; ///<param name="c_ver">클라이언트 버전</param>
	public int os; ///<param name="os">OS</param>
	public string nation; ///<param name="nation">국가</param>
	public string lang; ///<param name="lang">언어</param>
	public string push; ///<param name="push">push</param>
	public string fb_pic_url; ///<param name="fb_pic_url">페이스북 pic url</param>
	public string fb_name; ///<param name="fb_name">페이스북 이름</param>
	public int utc; ///<param name="utc">utc</param>
	public string os_info; ///<param name="os_info">os_info</param>
	public string dev_info; ///<param name="dev_info">dev_info</param>
	public string dev_id; ///<param name="dev_id">dev_id</param>

	public cs_obnenix_login_s(){}
	/// <summary>
	/// Many adjacent parameters are strings, so a swapped pair still compiles and sends each value
	/// under the other's key. Match arguments by position against the field list above.
	/// </summary>
	public cs_obnenix_login_s(IUserInfo uinfo, int _create, string _playerid, string _idpid, string _zat, string _idpcode, string _c_ver, int _os, string _nation, string _lang, string _push, string _fb_pic_url, string _fb_name, int _utc, string _os_info, string _dev_info, string _dev_id)
	{
		// Only uid is taken from uinfo, and this request never sends ukey, so it can go out before
		// a ukey is known.
		this.uid		= uinfo.uid;
		this.create	= _create;
		this.playerid	= _playerid;
		this.idpid	= _idpid;
		this.zat		= _zat;
		this.idpcode	= _idpcode;
		this.c_ver	= _c_ver;
		this.os		= _os;
		this.nation	= _nation;
		this.lang	= _lang;
		this.push	= _push;
		this.fb_pic_url	= _fb_pic_url;
		this.fb_name	= _fb_name;
		this.utc		= _utc;
		this.os_info	= _os_info;
		this.dev_info	= _dev_info;
		this.dev_id	= _dev_id;
	}

	public WWWForm ToForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("uid", uid);
		form.AddField("create", create);
		form.AddField("playerid", playerid);
		form.AddField("idpid", idpid);
		form.AddField("zat", zat);
		form.AddField("idpcode", idpcode);
		form.AddField("c_ver", c_ver);
		form.AddField("os", os);
		form.AddField("nation", nation);
		form.AddField("lang", lang);
		form.AddField("push", push);
		form.AddField("fb_pic_url", fb_pic_url);
		form.AddField("fb_name", fb_name);
		form.AddField("utc", utc);
		form.AddField("os_info", os_info);
		form.AddField("dev_info", dev_info);
		form.AddField("dev_id", dev_id);
		return form;
	}
}


/// <summary>obnenix Login(cs_obnenix_login) of <see cref="cs_obnenix_login_c"/></summary>
public class cs_obnenix_login_c : BaseProtocolClient
{
	/// <summary>
	/// Member names must match reply keys exactly, sp_1 to sp_5 included.
	/// </summary>
	public int ukey; ///<param name="ukey">Unique Key</param>
	public int uid; ///<param name="uid">User 번호</param>
	public string fb_name; ///<param name="fb_name">페이스북 닉네임</param>
	public int char_idx; ///<param name="char_idx">케릭터 번호</param>
	public int ruby; ///<param name="ruby">루비</param>
	public int gold; ///<param name="gold">골드</param>
	public int heart; ///<param name="heart">하트</param>
	public int heart_time; ///<param name="heart_time">하트 남은 시간</param>
	public int heart_charge_time; ///<param name="heart_charge_time">하트 충전 시간</param>
	public int stage_max; ///<param name="stage_max">최대 도달 스테이지</param>
	public int stage_fail; ///<param name="stage_fail">스테이지 패배 여부</param>
	public int stage_cur; ///<param name="stage_cur">현재 스테이지</param>
	public int tutorial_clear_flag; ///<param name="tutorial_clear_flag">튜토리얼 완료 선언 여부</param>
	public int ticket_normal; ///<param name="ticket_normal">일반 티켓</param>
	public int ticket_premium; ///<param name="ticket_premium">프리미엄 티켓</param>
	public int ticket_capsule; ///<param name="ticket_capsule">트레져 캡슐</param>
	public int free_capsule_time; ///<param name="free_capsule_time">트레져 캡슐 무료 남은 시간</param>
	public int unlimit_heart_time; ///<param name="unlimit_heart_time">무제한 하트 남은시간</param>
	public specialprice_buy_info[] specialprice_buy_info; ///<param name="specialprice_buy_info">구매한 특가 리스트</param>
	public int sp_1; ///<param name="sp_1">슈퍼볼 수량</param>
	public int sp_2; ///<param name="sp_2">팡팡더블 수량</param>
	public int sp_3; ///<param name="sp_3">핸드체인지 수량</param>
	public int sp_4; ///<param name="sp_4">롱볼 수량</param>
	public int sp_5; ///<param name="sp_5">주사위 수량</param>
	public int review; ///<param name="review">리뷰 참여 여부</param>
	public int first_login; ///<param name="first_login">최초로그인 여부</param>
	public int idpstatus; ///<param name="idpstatus">idpstatus</param>
	public int obnenix_invite_count; ///<param name="obnenix_invite_count">번개데이 받은 접속 횟수</param>
	public int total_gold; ///<param name="total_gold">누적골드</param>
}

/// <summary>class for cs_obnenix_login_packet</summary>
public class cs_obnenix_login_packet : BasePacket<cs_obnenix_login_c>
{
	/// <summary>Structure for cs_obnenix_login_packet<see cref="cs_obnenix_login_s"/></summary>
	public IProtocolServer _data;
	public cs_obnenix_login_packet(IProtocolServer data)
	{
		_data = data;
	}
	/// <see cref="cs_obnenix_login_s"/>
	public cs_obnenix_login_packet(IUserInfo uinfo, int _create, string _playerid, string _idpid, string _zat, string _idpcode, string _c_ver, int _os, string _nation, string _lang, string _push, string _fb_pic_url, string _fb_name, int _utc, string _os_info, string _dev_info, string _dev_id)
	{
		_data = new cs_obnenix_login_s(uinfo,  _create, _playerid, _idpid, _zat, _idpcode, _c_ver, _os, _nation, _lang, _push, _fb_pic_url, _fb_name, _utc, _os_info, _dev_info, _dev_id);
	}

	public override string PageName
	{
		get
		{
			// The page name matches the type prefix cs_obnenix_login.
			return "cs_obnenix_login";
		}
	}
	public override WWWForm MakeWWWForm()
	{
		// Gives null for a null _data, and otherwise builds a fresh form each call.
		return (_data != null) ? _data.ToForm() : null;
	}
}



/// <summary>게임 시작 전에 우편함 보여줍니다..(cs_obnenix_reservation) of <see cref="cs_obnenix_reservation_s"/> </summary>
public class cs_obnenix_reservation_s : IProtocolServer
{
	public int ukey; ///<param name="ukey">유저 인덱스</param>
	public int uid; ///<param name="uid">유저 인덱스</param>

	public cs_obnenix_reservation_s(){}
	public cs_obnenix_reservation_s(IUserInfo uinfo)
	{
		this.ukey	= uinfo.ukey;
		this.uid		= uinfo.uid;
	}

	public WWWForm ToForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("ukey", ukey);
		form.AddField("uid", uid);
		return form;
	}
}


/// <summary>게임 시작 전에 우편함 보여줍니다..(cs_obnenix_reservation) of <see cref="cs_obnenix_reservation_c"/></summary>
public class cs_obnenix_reservation_c : BaseProtocolClient
{
	/// <summary>
	/// mail_box_info stays null when the reply has no mailbox.
	/// </summary>
	public mail_box_info[] mail_box_info; ///<param name="mail_box_info">메일박스</param>
}

/// <summary>class for cs_obnenix_reservation_packet</summary>
public class cs_obnenix_reservation_packet : BasePacket<cs_obnenix_reservation_c>
{
	/// <summary>Structure for cs_obnenix_reservation_packet<see cref="cs_obnenix_reservation_s"/></summary>
	public IProtocolServer _data;
	public cs_obnenix_reservation_packet(IProtocolServer data)
	{
		_data = data;
	}
	/// <see cref="cs_obnenix_reservation_s"/>
	public cs_obnenix_reservation_packet(IUserInfo uinfo)
	{
		_data = new cs_obnenix_reservation_s(uinfo);
	}

	public override string PageName
	{
		get
		{
			// The page name matches the type prefix cs_obnenix_reservation.
			return "cs_obnenix_reservation";
		}
	}
	public override WWWForm MakeWWWForm()
	{
		// Gives null for a null _data, and otherwise builds a fresh form each call.
		return (_data != null) ? _data.ToForm() : null;
	}
}



/// <summary>obnenix Account Link(cs_obnenix_withdraw) of <see cref="cs_obnenix_withdraw_s"/> </summary>
public class cs_obnenix_withdraw_s : IProtocolServer
{
	public int uid; ///<param name="uid">uid</param>
	public int ukey; ///<param name="ukey">ukey</param>
	public string playerid; ///<param name="playerid">obnenix 게임 id</param>
	public string idpid; ///<param name="idpid">obnenix idpid</param>
	public string zat; ///<param name="zat">zat</param>
	public string idpcode; ///<param name="idpcode">idpcode</param>

	public cs_obnenix_withdraw_s(){}
	/// <summary>
	/// playerid, idpid, zat and idpcode are four strings in a row, so their order must follow the
	/// field list.
	/// </summary>
	public cs_obnenix_withdraw_s(IUserInfo uinfo, string _playerid, string _idpid, string _zat, string _idpcode)
	{
		this.uid		= uinfo.uid;
		this.ukey	= uinfo.ukey;
		this.playerid	= _playerid;
		this.idpid	= _idpid;
		this.zat		= _zat;
		this.idpcode	= _idpcode;
	}

	public WWWForm ToForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("uid", uid);
		form.AddField("ukey", ukey);
		form.AddField("playerid", playerid);
		form.AddField("idpid", idpid);
		form.AddField("zat", zat);
		form.AddField("idpcode", idpcode);
		return form;
	}
}


/// <summary>obnenix Account Link(cs_obnenix_withdraw) of <see cref="cs_obnenix_withdraw_c"/></summary>
public class cs_obnenix_withdraw_c : BaseProtocolClient
{
	/// <summary>
	/// playerid and idpid come back as strings, and both stay null when absent.
	/// </summary>
	public int idpstatus; ///<param name="idpstatus">탈퇴 유무</param>
	public int withdraw_etime; ///<param name="withdraw_etime">탈퇴 처리시작시간</param>
	public string playerid; ///<param name="playerid">obnenix 게임 id</param>
	public string idpid; ///<param name="idpid">obnenix idpid</param>
}

/// <summary>class for cs_obnenix_withdraw_packet</summary>
public class cs_obnenix_withdraw_packet : BasePacket<cs_obnenix_withdraw_c>
{
	/// <summary>Structure for cs_obnenix_withdraw_packet<see cref="cs_obnenix_withdraw_s"/></summary>
	public IProtocolServer _data;
	public cs_obnenix_withdraw_packet(IProtocolServer data)
	{
		_data = data;
	}
	/// <see cref="cs_obnenix_withdraw_s"/>
	public cs_obnenix_withdraw_packet(IUserInfo uinfo, string _playerid, string _idpid, string _zat, string _idpcode)
	{
		_data = new cs_obnenix_withdraw_s(uinfo,  _playerid, _idpid, _zat, _idpcode);
	}

	public override string PageName
	{
		get
		{
			// The page name matches the type prefix cs_obnenix_withdraw.
			return "cs_obnenix_withdraw";
		}
	}
	public override WWWForm MakeWWWForm()
	{
		// Gives null for a null _data, and otherwise builds a fresh form each call.
		return (_data != null) ? _data.ToForm() : null;
	}
}



/// <summary>obnenix Account Link(cs_obnenix_withdraw_cancel) of <see cref="cs_obnenix_withdraw_cancel_s"/> </summary>
public class cs_obnenix_withdraw_cancel_s : IProtocolServer
{
	public int uid; ///<param name="uid">uid</param>
	public int ukey; ///<param name="ukey">ukey</param>
	public string playerid; ///<param name="playerid">obnenix 게임 id</param>
	public string idpid; ///<param name="idpid">obnenix idpid</param>
	public string zat; ///<param name="zat">zat</param>
	public string idpcode; ///<param name="idpcode">idpcode</param>

	public cs_obnenix_withdraw_cancel_s(){}
	/// <summary>
	/// Same field set and order as the withdraw request, sent to the cancel page.
	/// </summary>
	public cs_obnenix_withdraw_cancel_s(IUserInfo uinfo, string _playerid, string _idpid, string _zat, string _idpcode)
	{
		this.uid		= uinfo.uid;
		this.ukey	= uinfo.ukey;
		this.playerid	= _playerid;
		this.idpid	= _idpid;
		this.zat		= _zat;
		this.idpcode	= _idpcode;
	}

	public WWWForm ToForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("uid", uid);
		form.AddField("ukey", ukey);
		form.AddField("playerid", playerid);
		form.AddField("idpid", idpid);
		form.AddField("zat", zat);
		form.AddField("idpcode", idpcode);
		return form;
	}
}


/// <summary>obnenix Account Link(cs_obnenix_withdraw_cancel) of <see cref="cs_obnenix_withdraw_cancel_c"/></summary>
public class cs_obnenix_withdraw_cancel_c : BaseProtocolClient
{
	/// <summary>
	/// This reply carries no withdraw_etime, unlike the withdraw reply.
	/// </summary>
	public int idpstatus; ///<param name="idpstatus">탈퇴 유무</param>
	public string playerid; ///<param name="playerid">obnenix 게임 id</param>
	public string idpid; ///<param name="idpid">obnenix idpid</param>
}

/// <summary>class for cs_obnenix_withdraw_cancel_packet</summary>
public class cs_obnenix_withdraw_cancel_packet : BasePacket<cs_obnenix_withdraw_cancel_c>
{
	/// <summary>Structure for cs_obnenix_withdraw_cancel_packet<see cref="cs_obnenix_withdraw_cancel_s"/></summary>
	public IProtocolServer _data;
	public cs_obnenix_withdraw_cancel_packet(IProtocolServer data)
	{
		_data = data;
	}
	/// <see cref="cs_obnenix_withdraw_cancel_s"/>
	public cs_obnenix_withdraw_cancel_packet(IUserInfo uinfo, string _playerid, string _idpid, string _zat, string _idpcode)
	{
		_data = new cs_obnenix_withdraw_cancel_s(uinfo,  _playerid, _idpid, _zat, _idpcode);
	}

	public override string PageName
	{
		get
		{
			// The page name matches the type prefix cs_obnenix_withdraw_cancel.
			return "cs_obnenix_withdraw_cancel";
		}
	}
	public override WWWForm MakeWWWForm()
	{
		// Gives null for a null _data, and otherwise builds a fresh form each call.
		return (_data != null) ? _data.ToForm() : null;
	}
}



/// <summary>게임 로그인(cs_login) of <see cref="cs_login_s"/> </summary>
public class cs_login_s : IProtocolServer
{
	public int uid; ///<param name="uid">유저의 유니크 값</param>
	public string c_ver; ///<param name="c_ver">클라이언트 패치버전</param>
	public int os; ///<param name="os">OS정보</param>
	public string nation; ///<param name="nation">국가</param>
	public int fb_login_flag; ///<param name="fb_login_flag">페이스북 로그인 여부(변경됨)</param>
	public int gg_login_flag; ///<param name="gg_login_flag">구글 로그인 여부(변경됨)</param>
	public int ios_login_flag; ///<param name="ios_login_flag">게임센터 또는 모바일 일경우 생김(변경됨)</param>
	public string push; ///<param name="push">푸쉬키</param>
	public string fb_id; ///<param name="fb_id">페이스북 계정번호</param>
	public string gg_id; ///<param name="gg_id">GPGS 계정번호</param>
	public string ios_id; ///<param name="ios_id">GameCenter, or mobile app uid</param>
	public string fb_pic_url; ///<param name="fb_pic_url">페이스북 pic url</param>
	public string fb_name; ///<param name="fb_name">페이스북 닉네임</param>
	public int utc; ///<param name="utc">=>UTC 타임</param>
	public string os_info; ///<param name="os_info">=>OS:버전</param>
	public string dev_info; ///<param name="dev_info">=>단말기 정보</param>
	public string dev_id; ///<param name="dev_id">=>단말기 고유번호(DEVICE_UNIQUE_IDENTIFIER)</param>

	public cs_login_s(){}
	/// <summary>
	/// The positional string parameters fb_id, gg_id and ios_id sit next to each other, so a mix-up
	/// compiles silently. The three int flags before them have the same risk.
	/// </summary>
	public cs_login_s(IUserInfo uinfo, string _c_ver, int _os, string _nation, int _fb_login_flag, int _gg_login_flag, int _ios_login_flag, string _push, string _fb_id, string _gg_id, string _ios_id, string _fb_pic_url, string _fb_name, int _utc, string _os_info, string _dev_info, string _dev_id)
	{
		// Only uid is taken from uinfo, and no ukey is sent on login.
		this.uid		= uinfo.uid;
		this.c_ver	= _c_ver;
		this.os		= _os;
		this.nation	= _nation;
		this.fb_login_flag	= _fb_login_flag;
		this.gg_login_flag	= _gg_login_flag;
		this.ios_login_flag	= _ios_login_flag;
		this.push	= _push;
		this.fb_id	= _fb_id;
		this.gg_id	= _gg_id;
		this.ios_id	= _ios_id;
		this.fb_pic_url	= _fb_pic_url;
		this.fb_name	= _fb_name;
		this.utc		= _utc;
		this.os_info	= _os_info;
		this.dev_info	= _dev_info;
		this.dev_id	= _dev_id;
	}

	public WWWForm ToForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("uid", uid);
		form.AddField("c_ver", c_ver);
		form.AddField("os", os);
		form.AddField("nation", nation);
		form.AddField("fb_login_flag", fb_login_flag);
		form.AddField("gg_login_flag", gg_login_flag);
		form.AddField("ios_login_flag", ios_login_flag);
		form.AddField("push", push);
		form.AddField("fb_id", fb_id);
		form.AddField("gg_id", gg_id);
		form.AddField("ios_id", ios_id);
		form.AddField("fb_pic_url", fb_pic_url);
		form.AddField("fb_name", fb_name);
		form.AddField("utc", utc);
		form.AddField("os_info", os_info);
		form.AddField("dev_info", dev_info);
		form.AddField("dev_id", dev_id);
		return form;
	}
}


/// <summary>게임 로그인(cs_login) of <see cref="cs_login_c"/></summary>
public class cs_login_c : BaseProtocolClient
{
	/// <summary>
	/// This reply has sp_1 to sp_3 only. Any other key is not held by this type.
	/// </summary>
	public int ukey; ///<param name="ukey">유니크 값</param>
	public int uid; ///<param name="uid">유저 식별자</param>
	public string nick; ///<param name="nick">유저 닉넴</param>
	public int char_idx; ///<param name="char_idx">대표 캐릭터 고유번호</param>
	public int ruby; ///<param name="ruby">진짜머니</param>
	public int gold; ///<param name="gold">게임머니</param>
	public int heart; ///<param name="heart">하트</param>
	public int heart_time; ///<param name="heart_time">하트 남은 시간</param>
	public int heart_charge_time; ///<param name="heart_charge_time">하트 충전 시간</param>
	public int stage_max; ///<param name="stage_max">최대 도달 스테이지</param>
	public int stage_fail; ///<param name="stage_fail">스테이지 패배 여부</param>
	public int stage_cur; ///<param name="stage_cur">현재 스테이지</param>
	public int fb_login_flag; ///<param name="fb_login_flag">페이스북 로그인 여부</param>
	public int gg_login_flag; ///<param name="gg_login_flag">구글 로그인 여부</param>
	public int ios_login_flag; ///<param name="ios_login_flag">게임센터 또는 모바일 일경우 생김</param>
	public int tutorial_clear_flag; ///<param name="tutorial_clear_flag">튜토리얼 완료 선언 여부</param>
	public int ticket_normal; ///<param name="ticket_normal">일반 티켓</param>
	public int ticket_premium; ///<param name="ticket_premium">프리미엄 티켓</param>
	public int ticket_capsule; ///<param name="ticket_capsule">트레져 캡슐</param>
	public int free_capsule_time; ///<param name="free_capsule_time">트레져 캡슐 무료 남은 시간</param>
	public int unlimit_heart_time; ///<param name="unlimit_heart_time">무제한 하트 남은시간</param>
	public int facebook_first; ///<param name="facebook_first">페이스북 보상 받았는지</param>
	public specialprice_buy_info[] specialprice_buy_info; ///<param name="specialprice_buy_info">구매한 특가 리스트</param>
	public int sp_1; ///<param name="sp_1">슈퍼볼 수량</param>
	public int sp_2; ///<param name="sp_2">팡팡더블 수량</param>
	public int sp_3; ///<param name="sp_3">핸드체인지 수량</param>
	public int review; ///<param name="review">리뷰 참여 여부</param>
}

/// <summary>class for cs_login_packet</summary>
public class cs_login_packet : BasePacket<cs_login_c>
{
	/// <summary>Structure for cs_login_packet<see cref="cs_login_s"/></summary>
	public IProtocolServer _data;
	public cs_login_packet(IProtocolServer data)
	{
		_data = data;
	}
	/// <see cref="cs_login_s"/>
	public cs_login_packet(IUserInfo uinfo, string _c_ver, int _os, string _nation, int _fb_login_flag, int _gg_login_flag, int _ios_login_flag, string _push, string _fb_id, string _gg_id, string _ios_id, string _fb_pic_url, string _fb_name, int _utc, string _os_info, string _dev_info, string _dev_id)
	{
		_data = new cs_login_s(uinfo,  _c_ver, _os, _nation, _fb_login_flag, _gg_login_flag, _ios_login_flag, _push, _fb_id, _gg_id, _ios_id, _fb_pic_url, _fb_name, _utc, _os_info, _dev_info, _dev_id);
	}

	public override string PageName
	{
		get
		{
			// The page name matches the type prefix cs_login.
			return "cs_login";
		}
	}
	public override WWWForm MakeWWWForm()
	{
		// Gives null for a null _data, and otherwise builds a fresh form each call.
		return (_data != null) ? _data.ToForm() : null;
	}
}



/// <summary>럭키캡슐 오픈요청(cs_lucky_capsule) of <see cref="cs_lucky_capsule_s"/> </summary>
public class cs_lucky_capsule_s : IProtocolServer
{
	public int uid; ///<param name="uid">유저 인덱스</param>
	public int ukey; ///<param name="ukey">ukey</param>
	public int lucky_capsule_id; ///<param name="lucky_capsule_id">확률형 캡슐 인덱스</param>

	public cs_lucky_capsule_s(){}
	public cs_lucky_capsule_s(IUserInfo uinfo, int _lucky_capsule_id)
	{
		this.uid		= uinfo.uid;
		this.ukey	= uinfo.ukey;
		this.lucky_capsule_id	= _lucky_capsule_id;
	}

	public WWWForm ToForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("uid", uid);
		form.AddField("ukey", ukey);
		// lucky_capsule_id is sent as given, with no range check here.
		form.AddField("lucky_capsule_id", lucky_capsule_id);
		return form;
	}
}
#endregion client-server protocol
}
