/*
 * Defines the request and reply shapes for each server page the client calls. Each page has three
 * classes. An _s request copies uid and ukey from an IUserInfo, adds the page's arguments, and
 * writes them into a Unity WWWForm in ToForm. A _c reply only declares fields. A _packet, typed by
 * that reply through BasePacket, holds a request, names the page in PageName and passes
 * MakeWWWForm on to the request. The plain classes at the end describe records that replies carry
 * in arrays. Request values are copied when the packet is built, so later changes to the user info
 * never reach it.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    /// <summary>
    /// Request built by cs_account_info_packet. It sends only the caller's uid and ukey, in that
    /// order.
    /// </summary>
    public class cs_account_info_s : IProtocolServer
    {
        /// <summary>
        /// Both ints are copied from IUserInfo by the second constructor. The parameterless
        /// constructor leaves them at 0, and ToForm then sends 0 for each.
        /// </summary>
        public int uid;
        public int ukey;

        /// <summary>
        /// Lets a caller fill the public fields by hand before ToForm. Nothing checks that they
        /// were ever set.
        /// </summary>
        public cs_account_info_s()
        {
        }

        /// <summary>
        /// Reads uid and ukey once. A null uinfo throws NullReferenceException here. Because the
        /// ints are copied, a later change to the user's key is not seen by this request.
        /// </summary>
        public cs_account_info_s(IUserInfo uinfo)
        {
            this.uid = uinfo.uid;
            this.ukey = uinfo.ukey;
        }
        
        /// <summary>
        /// Builds a fresh WWWForm on every call, so two calls give two independent forms. Fields
        /// are written in the order of the AddField calls, and the int overload sends the number as
        /// decimal text: uid 7 and ukey 42 give uid=7 then ukey=42.
        /// </summary>
        public WWWForm ToForm()
        {
            WWWForm form = new WWWForm();
            
            form.AddField("uid", this.uid); 
            form.AddField("ukey", this.ukey); 
            return form;
        }
    }

    /// <summary>
    /// Reply shape for cs_account_info. It declares only data and no logic, so every value here
    /// comes from whatever fills the object; until then ints read 0 and nick reads null.
    /// </summary>
    public class cs_account_info_c : BaseProtocolClient
    {
		public string nick;
		public int char_idx;
		public int ruby;
		public int gold;
		public int heart;
		public int heart_time;
		public int heart_charge_time;
		public int stage_max;
		public int stage_fail;
        public int stage_cur;
    }

    /// <summary>
    /// Ties the cs_account_info page name to its reply type through the generic argument of
    /// BasePacket.
    /// </summary>
    public class cs_account_info_packet : BasePacket<cs_account_info_c>
    {
        /// <summary>
        /// Request the form is built from. It is typed as the interface, so any IProtocolServer can
        /// be stored here, not only cs_account_info_s.
        /// </summary>
        public IProtocolServer _data;

        /// <summary>
        /// Takes a prebuilt request as is. Passing null is accepted and makes MakeWWWForm return
        /// null.
        /// </summary>
        public cs_account_info_packet(IProtocolServer data)
        {
            this._data = data;
        }

        /// <summary>
        /// Builds the matching request at once, so uid and ukey are fixed at the moment the packet
        /// is created.
        /// </summary>
        public cs_account_info_packet(IUserInfo uinfo)
        {
            this._data = new cs_account_info_s(uinfo);
        }

        /// <summary>
        /// Fixed page name, the same text as the class name without its _packet suffix. It does not
        /// depend on _data.
        /// </summary>
        public override string PageName
        {
            get { return "cs_account_info"; }
        }

        /// <summary>
        /// Returns null when no request is held, otherwise a new form from the request's ToForm. A
        /// null result therefore always means the packet holds no request.
        /// </summary>
        public override WWWForm MakeWWWForm()
        {
            return this._data == null ? null : this._data.ToForm();
        }
    }
    /// <summary>
    /// Request built by cs_ad_reward_packet. It has the same two fields as the account request but
    /// writes ukey first.
    /// </summary>
    public class cs_ad_reward_s : IProtocolServer
    {
        public int ukey;
        public int uid;

        public cs_ad_reward_s()
        {
        }

        public cs_ad_reward_s(IUserInfo uinfo)
        {
            this.ukey = uinfo.ukey;
            this.uid = uinfo.uid;
        }
        
        public WWWForm ToForm()
        {
            WWWForm form = new WWWForm();
            
            // Form order here is ukey then uid: ukey 42 and uid 7 give fields ukey=42, uid=7 in
            // that order.
            form.AddField("ukey", this.ukey); 
            form.AddField("uid", this.uid); 
            return form;
        }
    }

    /// <summary>
    /// Reply for an ad reward: three int counters and times, plus two goods arrays. The arrays stay
    /// null unless filled.
    /// </summary>
    public class cs_ad_reward_c : BaseProtocolClient
    {
		public int ad_cnt;
		public int ad_remain_time;
		public int ad_next_remain_time;
		/// <summary>
		/// Each final_goods_info entry holds a goods type, price and volume. The same array type
		/// appears in the purchase and character replies below.
		/// </summary>
		public final_goods_info[] final_goods_info;
		public get_goods_info[] get_goods_info;
    }

    /// <summary>
    /// Packet for cs_ad_reward. Apart from its page name and types, it works like
    /// cs_account_info_packet.
    /// </summary>
    public class cs_ad_reward_packet : BasePacket<cs_ad_reward_c>
    {
        public IProtocolServer _data;

        public cs_ad_reward_packet(IProtocolServer data)
        {
            this._data = data;
        }

        public cs_ad_reward_packet(IUserInfo uinfo)
        {
            this._data = new cs_ad_reward_s(uinfo);
        }

        public override string PageName
        {
            get { return "cs_ad_reward"; }
        }

        /// <summary>
        /// Same null rule as the other packets: with no request there is no form.
        /// </summary>
        public override WWWForm MakeWWWForm()
        {
            return this._data == null ? null : this._data.ToForm();
        }
    }
    /// <summary>
    /// The only request in this file that sends no uid or ukey. It carries just apple_id, so it can
    /// be built without any IUserInfo.
    /// </summary>
    public class cs_apple_is_s : IProtocolServer
    {
        public string apple_id;

        public cs_apple_is_s()
        {
        }

        /// <summary>
        /// Stores the string as given. Nothing here checks it for null or empty.
        /// </summary>
        public cs_apple_is_s(string _apple_id)
        {
            this.apple_id = _apple_id;
        }
        
        public WWWForm ToForm()
        {
            WWWForm form = new WWWForm();
            
            form.AddField("apple_id", this.apple_id); 
            return form;
        }
    }

    /// <summary>
    /// Reply holding the two ints flag and uidx.
    /// </summary>
    public class cs_apple_is_c : BaseProtocolClient
    {
		public int flag;
		public int uidx;
    }

    public class cs_apple_is_packet : BasePacket<cs_apple_is_c>
    {
        public IProtocolServer _data;

        public cs_apple_is_packet(IProtocolServer data)
        {
            this._data = data;
        }

        /// <summary>
        /// Unlike the other convenience constructors, this one needs no user info, only the
        /// apple_id string.
        /// </summary>
        public cs_apple_is_packet(string _apple_id)
        {
            this._data = new cs_apple_is_s(_apple_id);
        }

        public override string PageName
        {
            get { return "cs_apple_is"; }
        }

        public override WWWForm MakeWWWForm()
        {
            return this._data == null ? null : this._data.ToForm();
        }
    }
    /// <summary>
    /// Request sending uid, ukey and apple_id, in that order.
    /// </summary>
    public class cs_apple_link_state_s : IProtocolServer
    {
        public int uid;
        public int ukey;
        public string apple_id;

        public cs_apple_link_state_s()
        {
        }

        /// <summary>
        /// Copies the user's ids and then the given apple_id. A null uinfo throws before apple_id
        /// is stored.
        /// </summary>
        public cs_apple_link_state_s(IUserInfo uinfo, string _apple_id)
        {
            this.uid = uinfo.uid;
            this.ukey = uinfo.ukey;
            this.apple_id = _apple_id;
        }
        
        public WWWForm ToForm()
        {
            WWWForm form = new WWWForm();
            
            form.AddField("uid", this.uid); 
            form.AddField("ukey", this.ukey); 
            form.AddField("apple_id", this.apple_id); 
            return form;
        }
    }

    /// <summary>
    /// Reply with the ints done and uidx.
    /// </summary>
    public class cs_apple_link_state_c : BaseProtocolClient
    {
		public int done;
		public int uidx;
    }

    public class cs_apple_link_state_packet : BasePacket<cs_apple_link_state_c>
    {
        public IProtocolServer _data;

        public cs_apple_link_state_packet(IProtocolServer data)
        {
            this._data = data;
        }

        /// <summary>
        /// Builds the link request at once from the user info and the given apple_id.
        /// </summary>
        public cs_apple_link_state_packet(IUserInfo uinfo, string _apple_id)
        {
            this._data = new cs_apple_link_state_s(uinfo, _apple_id);
        }

        public override string PageName
        {
            get { return "cs_apple_link_state"; }
        }

        public override WWWForm MakeWWWForm()
        {
            return this._data == null ? null : this._data.ToForm();
        }
    }
    /// <summary>
    /// Same three fields and order as cs_apple_link_state_s. Only the page named by its packet
    /// differs.
    /// </summary>
    public class cs_apple_login_s : IProtocolServer
    {
        public int uid;
        public int ukey;
        public string apple_id;

        public cs_apple_login_s()
        {
        }

        /// <summary>
        /// Copies uid and ukey from uinfo and stores apple_id unchanged.
        /// </summary>
        public cs_apple_login_s(IUserInfo uinfo, string _apple_id)
        {
            this.uid = uinfo.uid;
            this.ukey = uinfo.ukey;
            this.apple_id = _apple_id;
        }
        
        public WWWForm ToForm()
        {
            WWWForm form = new WWWForm();
            
            form.AddField("uid", this.uid); 
            form.AddField("ukey", this.ukey); 
            form.AddField("apple_id", this.apple_id); 
            return form;
        }
    }

    /// <summary>
    /// Reply carrying a single uidx.
    /// </summary>
    public class cs_apple_login_c : BaseProtocolClient
    {
		public int uidx;
    }

    public class cs_apple_login_packet : BasePacket<cs_apple_login_c>
    {
        public IProtocolServer _data;

        public cs_apple_login_packet(IProtocolServer data)
        {
            this._data = data;
        }

        public cs_apple_login_packet(IUserInfo uinfo, string _apple_id)
        {
            this._data = new cs_apple_login_s(uinfo, _apple_id);
        }

        public override string PageName
        {
            get { return "cs_apple_login"; }
        }

        public override WWWForm MakeWWWForm()
        {
            return this._data == null ? null : this._data.ToForm();
        }
    }
    /// <summary>
    /// Request with only the caller's ids, uid first.
    /// </summary>
    public class cs_apple_logout_s : IProtocolServer
    {
        public int uid;
        public int ukey;

        public cs_apple_logout_s()
        {
        }

        public cs_apple_logout_s(IUserInfo uinfo)
        {
            this.uid = uinfo.uid;
            this.ukey = uinfo.ukey;
        }
        
        public WWWForm ToForm()
        {
            WWWForm form = new WWWForm();
            
            form.AddField("uid", this.uid); 
            form.AddField("ukey", this.ukey); 
            return form;
        }
    }

    /// <summary>
    /// Empty reply type. It adds nothing to BaseProtocolClient, so only what the base declares is
    /// available.
    /// </summary>
    public class cs_apple_logout_c : BaseProtocolClient
    {
    }

    public class cs_apple_logout_packet : BasePacket<cs_apple_logout_c>
    {
        public IProtocolServer _data;

        public cs_apple_logout_packet(IProtocolServer data)
        {
            this._data = data;
        }

        public cs_apple_logout_packet(IUserInfo uinfo)
        {
            this._data = new cs_apple_logout_s(uinfo);
        }

        public override string PageName
        {
            get { return "cs_apple_logout"; }
        }

        public override WWWForm MakeWWWForm()
        {
            return this._data == null ? null : this._data.ToForm();
        }
    }
    /// <summary>
    /// Request with only the caller's ids, uid first.
    /// </summary>
    public class cs_attendance_event_info_s : IProtocolServer
    {
        public int uid;
        public int ukey;

        public cs_attendance_event_info_s()
        {
        }

        public cs_attendance_event_info_s(IUserInfo uinfo)
        {
            this.uid = uinfo.uid;
            this.ukey = uinfo.ukey;
        }
        
        public WWWForm ToForm()
        {
            WWWForm form = new WWWForm();
            
            form.AddField("uid", this.uid); 
            form.AddField("ukey", this.ukey); 
            return form;
        }
    }

    /// <summary>
    /// Reply with the ints type, event_id and num, and a mail_box_info array.
    /// </summary>
    public class cs_attendance_event_info_c : BaseProtocolClient
    {
        public int type;
        public int event_id;
        public int num;
		/// <summary>
		/// Array of mail_box_info records, whose fields are listed on that class near the end of
		/// the file. It is null until filled.
		/// </summary>
		public mail_box_info[] mail_box_info;
    }

    public class cs_attendance_event_info_packet : BasePacket<cs_attendance_event_info_c>
    {
        public IProtocolServer _data;

        public cs_attendance_event_info_packet(IProtocolServer data)
        {
            this._data = data;
        }

        public cs_attendance_event_info_packet(IUserInfo uinfo)
        {
            this._data = new cs_attendance_event_info_s(uinfo);
        }

        public override string PageName
        {
            get { return "cs_attendance_event_info"; }
        }

        public override WWWForm MakeWWWForm()
        {
            return this._data == null ? null : this._data.ToForm();
        }
    }
    /// <summary>
    /// Request reporting a product id and an error number, sent after the caller's ids.
    /// </summary>
    public class cs_buy_error_s : IProtocolServer
    {
        public int uid;
        public int ukey;
        public int product_id;
        public int error_num;

        public cs_buy_error_s()
        {
        }

        /// <summary>
        /// Stores the two ints as given: product 101 with error 3 is sent as product_id=101 and
        /// error_num=3, after uid and ukey.
        /// </summary>
        public cs_buy_error_s(IUserInfo uinfo, int _product_id, int _error_num)
        {
            this.uid = uinfo.uid;
            this.ukey = uinfo.ukey;
            this.product_id = _product_id;
            this.error_num = _error_num;
        }
        
        public WWWForm ToForm()
        {
            WWWForm form = new WWWForm();
            
            form.AddField("uid", this.uid); 
            form.AddField("ukey", this.ukey); 
            form.AddField("product_id", this.product_id); 
            form.AddField("error_num", this.error_num); 
            return form;
        }
    }

    /// <summary>
    /// Empty reply type, like cs_apple_logout_c.
    /// </summary>
    public class cs_buy_error_c : BaseProtocolClient
    {
    }

    public class cs_buy_error_packet : BasePacket<cs_buy_error_c>
    {
        public IProtocolServer _data;

        public cs_buy_error_packet(IProtocolServer data)
        {
            this._data = data;
        }

        /// <summary>
        /// Builds the request at once from the user info and the two ints.
        /// </summary>
        public cs_buy_error_packet(IUserInfo uinfo, int _product_id, int _error_num)
        {
            this._data = new cs_buy_error_s(uinfo, _product_id, _error_num);
        }

        public override string PageName
        {
            get { return "cs_buy_error"; }
        }

        public override WWWForm MakeWWWForm()
        {
            return this._data == null ? null : this._data.ToForm();
        }
    }
    /// <summary>
    /// Purchase request with the caller's ids plus store purchase data, eleven fields in all, each
    /// sent once in declaration order.
    /// </summary>
    public class cs_buy_monthly_s : IProtocolServer
    {
        public int uid;
        public int ukey;
        public int product_code;
        public int product_id;
        /// <summary>
        /// The purchase text fields are copied unchanged. ToForm passes each string straight to
        /// AddField without checks.
        /// </summary>
        public string developerpayload;
        public string purchase_token;
        /// <summary>
        /// purchase_time is an int, so whatever time value the caller supplies must fit in 32 bits
        /// before it reaches this field.
        /// </summary>
        public int purchase_time;
        public string receipt;
        public int game_in;
        public string order_id;
        public string zat;

        public cs_buy_monthly_s()
        {
        }

        /// <summary>
        /// The ten arguments after uinfo map one to one onto the fields of the same name without
        /// the leading underscore. Several neighbours share a type, so a swapped pair still
        /// compiles; keep the order exact.
        /// </summary>
        public cs_buy_monthly_s(IUserInfo uinfo, int _product_code, int _product_id, string _developerpayload, string _purchase_token, int _purchase_time, string _receipt, int _game_in, string _order_id, string _zat)
        {
            this.uid = uinfo.uid;
            this.ukey = uinfo.ukey;
            this.product_code = _product_code;
            this.product_id = _product_id;
            this.developerpayload = _developerpayload;
            this.purchase_token = _purchase_token;
            this.purchase_time = _purchase_time;
            this.receipt = _receipt;
            this.game_in = _game_in;
            this.order_id = _order_id;
            this.zat = _zat;
        }
        
        /// <summary>
        /// Writes all eleven fields. Int fields become decimal text, and string fields are sent as
        /// given.
        /// </summary>
        public WWWForm ToForm()
        {
            WWWForm form = new WWWForm();
            
            form.AddField("uid", this.uid); 
            form.AddField("ukey", this.ukey); 
            form.AddField("product_code", this.product_code); 
            form.AddField("product_id", this.product_id); 
            form.AddField("developerpayload", this.developerpayload); 
            form.AddField("purchase_token", this.purchase_token); 
            form.AddField("purchase_time", this.purchase_time); 
            form.AddField("receipt", this.receipt); 
            form.AddField("game_in", this.game_in); 
            form.AddField("order_id", this.order_id); 
            form.AddField("zat", this.zat); 
            return form;
        }
    }

    /// <summary>
    /// Purchase reply with mail box entries, a first int and two goods arrays. It has the same
    /// shape as cs_buy_ruby_c.
    /// </summary>
    public class cs_buy_monthly_c : BaseProtocolClient
    {
		public mail_box_info[] mail_box_info;
		public int first;
		public final_goods_info[] final_goods_info;
		public get_goods_info[] get_goods_info;
    }

    public class cs_buy_monthly_packet : BasePacket<cs_buy_monthly_c>
    {
        public IProtocolServer _data;

        public cs_buy_monthly_packet(IProtocolServer data)
        {
            this._data = data;
        }

        /// <summary>
        /// Takes the same ten arguments in the same order as cs_buy_monthly_s and forwards them
        /// unchanged.
        /// </summary>
        public cs_buy_monthly_packet(IUserInfo uinfo, int _product_code, int _product_id, string _developerpayload, string _purchase_token, int _purchase_time, string _receipt, int _game_in, string _order_id, string _zat)
        {
            this._data = new cs_buy_monthly_s(uinfo, _product_code, _product_id, _developerpayload, _purchase_token, _purchase_time, _receipt, _game_in, _order_id, _zat);
        }

        public override string PageName
        {
            get { return "cs_buy_monthly"; }
        }

        public override WWWForm MakeWWWForm()
        {
            return this._data == null ? null : this._data.ToForm();
        }
    }
    /// <summary>
    /// Same fields, order and form as cs_buy_monthly_s. Only the page its packet names differs, so
    /// a change to one request shape may need the same change in the other.
    /// </summary>
    public class cs_buy_ruby_s : IProtocolServer
    {
        public int uid;
        public int ukey;
        public int product_code;
        public int product_id;
        public string developerpayload;
        public string purchase_token;
        public int purchase_time;
        public string receipt;
        public int game_in;
        public string order_id;
        public string zat;

        public cs_buy_ruby_s()
        {
        }

        /// <summary>
        /// Copies the ten arguments by position. Swapping two strings, such as receipt and
        /// order_id, would still compile and send wrong data under each name.
        /// </summary>
        public cs_buy_ruby_s(IUserInfo uinfo, int _product_code, int _product_id, string _developerpayload, string _purchase_token, int _purchase_time, string _receipt, int _game_in, string _order_id, string _zat)
        {
            this.uid = uinfo.uid;
            this.ukey = uinfo.ukey;
            this.product_code = _product_code;
            this.product_id = _product_id;
            this.developerpayload = _developerpayload;
            this.purchase_token = _purchase_token;
            this.purchase_time = _purchase_time;
            this.receipt = _receipt;
            this.game_in = _game_in;
            this.order_id = _order_id;
            this.zat = _zat;
        }
        
        /// <summary>
        /// Form order: uid, ukey, product_code, product_id, developerpayload, purchase_token,
        /// purchase_time, receipt, game_in, order_id, zat.
        /// </summary>
        public WWWForm ToForm()
        {
            WWWForm form = new WWWForm();
            
            form.AddField("uid", this.uid); 
            form.AddField("ukey", this.ukey); 
            form.AddField("product_code", this.product_code); 
            form.AddField("product_id", this.product_id); 
            form.AddField("developerpayload", this.developerpayload); 
            form.AddField("purchase_token", this.purchase_token); 
            form.AddField("purchase_time", this.purchase_time); 
            form.AddField("receipt", this.receipt); 
            form.AddField("game_in", this.game_in); 
            form.AddField("order_id", this.order_id); 
            form.AddField("zat", this.zat); 
            return form;
        }
    }

    /// <summary>
    /// Reply for the ruby purchase, with the same four members as the monthly reply.
    /// </summary>
    public class cs_buy_ruby_c : BaseProtocolClient
    {
		public mail_box_info[] mail_box_info;
		public int first;
		public final_goods_info[] final_goods_info;
		public get_goods_info[] get_goods_info;
    }

    public class cs_buy_ruby_packet : BasePacket<cs_buy_ruby_c>
    {
        public IProtocolServer _data;

        public cs_buy_ruby_packet(IProtocolServer data)
        {
            this._data = data;
        }

        /// <summary>
        /// Forwards all ten arguments to cs_buy_ruby_s in the order received.
        /// </summary>
        public cs_buy_ruby_packet(IUserInfo uinfo, int _product_code, int _product_id, string _developerpayload, string _purchase_token, int _purchase_time, string _receipt, int _game_in, string _order_id, string _zat)
        {
            this._data = new cs_buy_ruby_s(uinfo, _product_code, _product_id, _developerpayload, _purchase_token, _purchase_time, _receipt, _game_in, _order_id, _zat);
        }

        public override string PageName
        {
            get { return "cs_buy_ruby"; }
        }

        public override WWWForm MakeWWWForm()
        {
            return this._data == null ? null : this._data.ToForm();
        }
    }
    /// <summary>
    /// Request naming a character by char_idx, sent after ukey and uid.
    /// </summary>
    public class cs_char_change_s : IProtocolServer
    {
        public int ukey;
        public int uid;
        public int char_idx;

        public cs_char_change_s()
        {
        }

        /// <summary>
        /// Copies ukey before uid, matching the order in which ToForm writes them.
        /// </summary>
        public cs_char_change_s(IUserInfo uinfo, int _char_idx)
        {
            this.ukey = uinfo.ukey;
            this.uid = uinfo.uid;
            this.char_idx = _char_idx;
        }
        
        public WWWForm ToForm()
        {
            WWWForm form = new WWWForm();
            
            form.AddField("ukey", this.ukey); 
            form.AddField("uid", this.uid); 
            form.AddField("char_idx", this.char_idx); 
            return form;
        }
    }

    /// <summary>
    /// Reply with one char_idx int.
    /// </summary>
    public class cs_char_change_c : BaseProtocolClient
    {
        public int char_idx;
    }

    public class cs_char_change_packet : BasePacket<cs_char_change_c>
    {
        public IProtocolServer _data;

        public cs_char_change_packet(IProtocolServer data)
        {
            this._data = data;
        }

        public cs_char_change_packet(IUserInfo uinfo, int _char_idx)
        {
            this._data = new cs_char_change_s(uinfo, _char_idx);
        }

        public override string PageName
        {
            get { return "cs_char_change"; }
        }

        public override WWWForm MakeWWWForm()
        {
            return this._data == null ? null : this._data.ToForm();
        }
    }
    /// <summary>
    /// Gacha request carrying a box_id after the caller's ids.
    /// </summary>
    public class cs_char_gacha_s : IProtocolServer
    {
        public int uid;
        public int ukey;
        public int box_id;

        public cs_char_gacha_s()
        {
        }

        public cs_char_gacha_s(IUserInfo uinfo, int _box_id)
        {
            this.uid = uinfo.uid;
            this.ukey = uinfo.ukey;
            this.box_id = _box_id;
        }
        
        public WWWForm ToForm()
        {
            WWWForm form = new WWWForm();
            
            form.AddField("uid", this.uid); 
            form.AddField("ukey", this.ukey); 
            form.AddField("box_id", this.box_id); 
            return form;
        }
    }

    /// <summary>
    /// Reply with goods and character arrays. The same two members appear in cs_char_random_c and
    /// cs_char_ticket_c.
    /// </summary>
    public class cs_char_gacha_c : BaseProtocolClient
    {
		public final_goods_info[] final_goods_info;
		public char_info[] char_info;
    }

    public class cs_char_gacha_packet : BasePacket<cs_char_gacha_c>
    {
        public IProtocolServer _data;

        public cs_char_gacha_packet(IProtocolServer data)
        {
            this._data = data;
        }

        public cs_char_gacha_packet(IUserInfo uinfo, int _box_id)
        {
            this._data = new cs_char_gacha_s(uinfo, _box_id);
        }

        public override string PageName
        {
            get { return "cs_char_gacha"; }
        }

        public override WWWForm MakeWWWForm()
        {
            return this._data == null ? null : this._data.ToForm();
        }
    }
    /// <summary>
    /// Request with ids only, written ukey first.
    /// </summary>
    public class cs_char_info_s : IProtocolServer
    {
        public int ukey;
        public int uid;

        public cs_char_info_s()
        {
        }

        public cs_char_info_s(IUserInfo uinfo)
        {
            this.ukey = uinfo.ukey;
            this.uid = uinfo.uid;
        }
        
        public WWWForm ToForm()
        {
            WWWForm form = new WWWForm();
            
            form.AddField("ukey", this.ukey); 
            form.AddField("uid", this.uid); 
            return form;
        }
    }

    /// <summary>
    /// Reply with a count and a char_info array. Nothing here ties count to the array's length, so
    /// read the length from the array itself when indexing.
    /// </summary>
    public class cs_char_info_c : BaseProtocolClient
    {
		public int count;
		public char_info[] char_info;
    }

    public class cs_char_info_packet : BasePacket<cs_char_info_c>
    {
        public IProtocolServer _data;

        public cs_char_info_packet(IProtocolServer data)
        {
            this._data = data;
        }

        public cs_char_info_packet(IUserInfo uinfo)
        {
            this._data = new cs_char_info_s(uinfo);
        }

        public override string PageName
        {
            get { return "cs_char_info"; }
        }

        public override WWWForm MakeWWWForm()
        {
            return this._data == null ? null : this._data.ToForm();
        }
    }
    /// <summary>
    /// Request with ids only, written uid first.
    /// </summary>
    public class cs_char_piece_info_s : IProtocolServer
    {
        public int uid;
        public int ukey;

        public cs_char_piece_info_s()
        {
        }

        public cs_char_piece_info_s(IUserInfo uinfo)
        {
            this.uid = uinfo.uid;
            this.ukey = uinfo.ukey;
        }
        
        public WWWForm ToForm()
        {
            WWWForm form = new WWWForm();
            
            form.AddField("uid", this.uid); 
            form.AddField("ukey", this.ukey); 
            return form;
        }
    }

    /// <summary>
    /// Reply with a char_piece array only.
    /// </summary>
    public class cs_char_piece_info_c : BaseProtocolClient
    {
		public char_piece[] char_piece;
    }

    public class cs_char_piece_info_packet : BasePacket<cs_char_piece_info_c>
    {
        public IProtocolServer _data;

        public cs_char_piece_info_packet(IProtocolServer data)
        {
            this._data = data;
        }

        public cs_char_piece_info_packet(IUserInfo uinfo)
        {
            this._data = new cs_char_piece_info_s(uinfo);
        }

        public override string PageName
        {
            get { return "cs_char_piece_info"; }
        }

        public override WWWForm MakeWWWForm()
        {
            return this._data == null ? null : this._data.ToForm();
        }
    }
    /// <summary>
    /// Request naming a randombox_id after the caller's ids.
    /// </summary>
    public class cs_char_random_s : IProtocolServer
    {
        public int uid;
        public int ukey;
        public int randombox_id;

        public cs_char_random_s()
        {
        }

        public cs_char_random_s(IUserInfo uinfo, int _randombox_id)
        {
            this.uid = uinfo.uid;
            this.ukey = uinfo.ukey;
            this.randombox_id = _randombox_id;
        }
        
        public WWWForm ToForm()
        {
            WWWForm form = new WWWForm();
            
            form.AddField("uid", this.uid); 
            form.AddField("ukey", this.ukey); 
            form.AddField("randombox_id", this.randombox_id); 
            return form;
        }
    }

    /// <summary>
    /// Reply with goods and character arrays, like the gacha reply.
    /// </summary>
    public class cs_char_random_c : BaseProtocolClient
    {
		public final_goods_info[] final_goods_info;
		public char_info[] char_info;
    }

    public class cs_char_random_packet : BasePacket<cs_char_random_c>
    {
        public IProtocolServer _data;

        public cs_char_random_packet(IProtocolServer data)
        {
            this._data = data;
        }

        public cs_char_random_packet(IUserInfo uinfo, int _randombox_id)
        {
            this._data = new cs_char_random_s(uinfo, _randombox_id);
        }

        public override string PageName
        {
            get { return "cs_char_random"; }
        }

        public override WWWForm MakeWWWForm()
        {
            return this._data == null ? null : this._data.ToForm();
        }
    }
    /// <summary>
    /// Request using char_midx rather than char_idx. Both appear as separate fields in char_info.
    /// </summary>
    public class cs_char_select_s : IProtocolServer
    {
        public int ukey;
        public int uid;
        public int char_midx;

        public cs_char_select_s()
        {
        }

        public cs_char_select_s(IUserInfo uinfo, int _char_midx)
        {
            this.ukey = uinfo.ukey;
            this.uid = uinfo.uid;
            this.char_midx = _char_midx;
        }
        
        public WWWForm ToForm()
        {
            WWWForm form = new WWWForm();
            
            form.AddField("ukey", this.ukey); 
            form.AddField("uid", this.uid); 
            form.AddField("char_midx", this.char_midx); 
            return form;
        }
    }

    /// <summary>
    /// Reply with a char_info array only.
    /// </summary>
    public class cs_char_select_c : BaseProtocolClient
    {
		public char_info[] char_info;
    }

    public class cs_char_select_packet : BasePacket<cs_char_select_c>
    {
        public IProtocolServer _data;

        public cs_char_select_packet(IProtocolServer data)
        {
            this._data = data;
        }

        public cs_char_select_packet(IUserInfo uinfo, int _char_midx)
        {
            this._data = new cs_char_select_s(uinfo, _char_midx);
        }

        public override string PageName
        {
            get { return "cs_char_select"; }
        }

        public override WWWForm MakeWWWForm()
        {
            return this._data == null ? null : this._data.ToForm();
        }
    }
    /// <summary>
    /// Request naming a character by char_idx, written after ukey and uid.
    /// </summary>
    public class cs_char_skill_get_s : IProtocolServer
    {
        public int ukey;
        public int uid;
        public int char_idx;

        public cs_char_skill_get_s()
        {
        }

        public cs_char_skill_get_s(IUserInfo uinfo, int _char_idx)
        {
            this.ukey = uinfo.ukey;
            this.uid = uinfo.uid;
            this.char_idx = _char_idx;
        }
        
        public WWWForm ToForm()
        {
            WWWForm form = new WWWForm();
            
            form.AddField("ukey", this.ukey); 
            form.AddField("uid", this.uid); 
            form.AddField("char_idx", this.char_idx); 
            return form;
        }
    }

    /// <summary>
    /// Reply with the widest set of arrays among the character replies: goods, characters and mail.
    /// </summary>
    public class cs_char_skill_get_c : BaseProtocolClient
    {
		public final_goods_info[] final_goods_info;
		public char_info[] char_info;
		public mail_box_info[] mail_box_info;
    }

    public class cs_char_skill_get_packet : BasePacket<cs_char_skill_get_c>
    {
        public IProtocolServer _data;

        public cs_char_skill_get_packet(IProtocolServer data)
        {
            this._data = data;
        }

        public cs_char_skill_get_packet(IUserInfo uinfo, int _char_idx)
        {
            this._data = new cs_char_skill_get_s(uinfo, _char_idx);
        }

        public override string PageName
        {
            get { return "cs_char_skill_get"; }
        }

        public override WWWForm MakeWWWForm()
        {
            return this._data == null ? null : this._data.ToForm();
        }
    }
    /// <summary>
    /// Request with an int type after the caller's ids.
    /// </summary>
    public class cs_char_ticket_s : IProtocolServer
    {
        public int uid;
        public int ukey;
        public int type;

        public cs_char_ticket_s()
        {
        }

        public cs_char_ticket_s(IUserInfo uinfo, int _type)
        {
            this.uid = uinfo.uid;
            this.ukey = uinfo.ukey;
            this.type = _type;
        }
        
        public WWWForm ToForm()
        {
            WWWForm form = new WWWForm();
            
            form.AddField("uid", this.uid); 
            form.AddField("ukey", this.ukey); 
            form.AddField("type", this.type); 
            return form;
        }
    }

    /// <summary>
    /// Reply with goods and character arrays.
    /// </summary>
    public class cs_char_ticket_c : BaseProtocolClient
    {
		public final_goods_info[] final_goods_info;
		public char_info[] char_info;
    }

    public class cs_char_ticket_packet : BasePacket<cs_char_ticket_c>
    {
        public IProtocolServer _data;

        public cs_char_ticket_packet(IProtocolServer data)
        {
            this._data = data;
        }

        public cs_char_ticket_packet(IUserInfo uinfo, int _type)
        {
            this._data = new cs_char_ticket_s(uinfo, _type);
        }

        public override string PageName
        {
            get { return "cs_char_ticket"; }
        }

        public override WWWForm MakeWWWForm()
        {
            return this._data == null ? null : this._data.ToForm();
        }
    }
    /// <summary>
    /// Request with the ids, code, uuid, check and playerid. cs_check_e_s declares the same fields
    /// in the same order.
    /// </summary>
    public class cs_check_d_s : IProtocolServer
    {
        public int ukey;
        public int uid;
        public string code;
        public string uuid;
        public int check;
        public string playerid;

        public cs_check_d_s()
        {
        }

        /// <summary>
        /// Takes five arguments after uinfo. Code, uuid and playerid are all strings, so their
        /// positions must be kept straight.
        /// </summary>
        public cs_check_d_s(IUserInfo uinfo, string _code, string _uuid, int _check, string _playerid)
        {
            this.ukey = uinfo.ukey;
            this.uid = uinfo.uid;
            this.code = _code;
            this.uuid = _uuid;
            this.check = _check;
            this.playerid = _playerid;
        }
        
        /// <summary>
        /// Sends ukey, uid, code, uuid, check, playerid. Only check and the ids go through the int
        /// overload.
        /// </summary>
        public WWWForm ToForm()
        {
            WWWForm form = new WWWForm();
            
            form.AddField("ukey", this.ukey); 
            form.AddField("uid", this.uid); 
            form.AddField("code", this.code); 
            form.AddField("uuid", this.uuid); 
            form.AddField("check", this.check); 
            form.AddField("playerid", this.playerid); 
            return form;
        }
    }

    /// <summary>
    /// Empty reply type.
    /// </summary>
    public class cs_check_d_c : BaseProtocolClient
    {
    }

    public class cs_check_d_packet : BasePacket<cs_check_d_c>
    {
        public IProtocolServer _data;

        public cs_check_d_packet(IProtocolServer data)
        {
            this._data = data;
        }

        public cs_check_d_packet(IUserInfo uinfo, string _code, string _uuid, int _check, string _playerid)
        {
            this._data = new cs_check_d_s(uinfo, _code, _uuid, _check, _playerid);
        }

        public override string PageName
        {
            get { return "cs_check_d"; }
        }

        public override WWWForm MakeWWWForm()
        {
            return this._data == null ? null : this._data.ToForm();
        }
    }
    /// <summary>
    /// Same fields, constructor and form order as cs_check_d_s. Only the page its packet names
    /// differs.
    /// </summary>
    public class cs_check_e_s : IProtocolServer
    {
        public int ukey;
        public int uid;
        public string code;
        public string uuid;
        public int check;
        public string playerid;

        public cs_check_e_s()
        {
        }

        public cs_check_e_s(IUserInfo uinfo, string _code, string _uuid, int _check, string _playerid)
        {
            this.ukey = uinfo.ukey;
            this.uid = uinfo.uid;
            this.code = _code;
            this.uuid = _uuid;
            this.check = _check;
            this.playerid = _playerid;
        }
        
        public WWWForm ToForm()
        {
            WWWForm form = new WWWForm();
            
            form.AddField("ukey", this.ukey); 
            form.AddField("uid", this.uid); 
            form.AddField("code", this.code); 
            form.AddField("uuid", this.uuid); 
            form.AddField("check", this.check); 
            form.AddField("playerid", this.playerid); 
            return form;
        }
    }

    /// <summary>
    /// Empty reply type.
    /// </summary>
    public class cs_check_e_c : BaseProtocolClient
    {
    }

    public class cs_check_e_packet : BasePacket<cs_check_e_c>
    {
        public IProtocolServer _data;

        public cs_check_e_packet(IProtocolServer data)
        {
            this._data = data;
        }

        public cs_check_e_packet(IUserInfo uinfo, string _code, string _uuid, int _check, string _playerid)
        {
            this._data = new cs_check_e_s(uinfo, _code, _uuid, _check, _playerid);
        }

        public override string PageName
        {
            get { return "cs_check_e"; }
        }

        public override WWWForm MakeWWWForm()
        {
            return this._data == null ? null : this._data.ToForm();
        }
    }
    /// <summary>
    /// Shorter variant that sends only ukey, uid and code.
    /// </summary>
    public class cs_check_h_s : IProtocolServer
    {
        public int ukey;
        public int uid;
        public string code;

        public cs_check_h_s()
        {
        }

        public cs_check_h_s(IUserInfo uinfo, string _code)
        {
            this.ukey = uinfo.ukey;
            this.uid = uinfo.uid;
            this.code = _code;
        }
        
        public WWWForm ToForm()
        {
            WWWForm form = new WWWForm();
            
            form.AddField("ukey", this.ukey); 
            form.AddField("uid", this.uid); 
            form.AddField("code", this.code); 
            return form;
        }
    }

    /// <summary>
    /// Empty reply type.
    /// </summary>
    public class cs_check_h_c : BaseProtocolClient
    {
    }

    public class cs_check_h_packet : BasePacket<cs_check_h_c>
    {
        public IProtocolServer _data;

        public cs_check_h_packet(IProtocolServer data)
        {
            this._data = data;
        }

        public cs_check_h_packet(IUserInfo uinfo, string _code)
        {
            this._data = new cs_check_h_s(uinfo, _code);
        }

        public override string PageName
        {
            get { return "cs_check_h"; }
        }

        public override WWWForm MakeWWWForm()
        {
            return this._data == null ? null : this._data.ToForm();
        }
    }
    /// <summary>
    /// Request with only the caller's ids, uid first.
    /// </summary>
    public class cs_daily_attendance_s : IProtocolServer
    {
        public int uid;
        public int ukey;

        public cs_daily_attendance_s()
        {
        }

        public cs_daily_attendance_s(IUserInfo uinfo)
        {
            this.uid = uinfo.uid;
            this.ukey = uinfo.ukey;
        }
        
        public WWWForm ToForm()
        {
            WWWForm form = new WWWForm();
            
            form.AddField("uid", this.uid); 
            form.AddField("ukey", this.ukey); 
            return form;
        }
    }

    /// <summary>
    /// Reply with a type and a mail_box_info array.
    /// </summary>
    public class cs_daily_attendance_c : BaseProtocolClient
    {
		public int type;
		public mail_box_info[] mail_box_info;
    }

    public class cs_daily_attendance_packet : BasePacket<cs_daily_attendance_c>
    {
        public IProtocolServer _data;

        public cs_daily_attendance_packet(IProtocolServer data)
        {
            this._data = data;
        }

        public cs_daily_attendance_packet(IUserInfo uinfo)
        {
            this._data = new cs_daily_attendance_s(uinfo);
        }

        public override string PageName
        {
            get { return "cs_daily_attendance"; }
        }

        public override WWWForm MakeWWWForm()
        {
            return this._data == null ? null : this._data.ToForm();
        }
    }
    /// <summary>
    /// Plain record of seven ints describing one quest entry. It has no constructor, so a new
    /// instance starts with every field at 0.
    /// </summary>
    public class quest_info
    {
        public int quest_idx;
        public int kind;
        public int group_kind;
        public int quest_type;
        public int state;
        public int goal_vol;
        public int end_date;
    }

    /// <summary>
    /// One goods entry: type, price and volume as ints. Replies in this file carry it as arrays
    /// named final_goods_info.
    /// </summary>
    public class final_goods_info
    {
        public int goods_type;
        public int goods_price;
        public int goods_vol;
    }

    /// <summary>
    /// Stage result record with an index, a score and a grade.
    /// </summary>
    public class stage_info
    {
        public int stage_idx;
        public int score;
        public int grade;
    }

    /// <summary>
    /// Friend ranking entry. f_fb_id is its only string and starts null.
    /// </summary>
    public class friend_ranking_info
    {
        public int f_uidx;
        public string f_fb_id;
        public int score;
        public int grade;
    }

    /// <summary>
    /// Character record used in several character replies. It holds two ids, level, experience and
    /// per-skill time ints, all 0 until filled.
    /// </summary>
    public class char_info
    {
        public int char_idx;
        public int char_midx;
        public int lv;
        public int exp;
        public int skill1_time;
        public int skill2_time;
        public int skill3_time;
        public int skill1_endtime;
    }

    /// <summary>
    /// Item entry: an item_midx with its vol.
    /// </summary>
    public class item_info
    {
        public int item_midx;
        public int vol;
    }

    /// <summary>
    /// Block entry: a block_midx with its vol.
    /// </summary>
    public class quest_block_info
    {
        public int block_midx;
        public int vol;
    }

    /// <summary>
    /// Mail entry with numeric ids, goods data and the strings nick, fb_pic_url and msg. The
    /// strings start null and the ints at 0.
    /// </summary>
    public class mail_box_info
    {
        public int tab;
        public int seq;
        public string nick;
        public int msg_idx;
        public int goods_type;
        public int goods_price;
        public int goods_vol;
        public int end_date;
        public string fb_pic_url;
        public string msg;
        public int f_uidx;
    }
}
