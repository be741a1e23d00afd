/*
 * Defines the cs_package_buy exchange. The _s class holds the request fields and turns them into a
 * WWWForm. The _c class receives the mailbox entries in the reply. The packet class ties the
 * request to its page name. A packet is built either from a ready IProtocolServer or from the raw
 * values, which it wraps in a new cs_package_buy_s.
 */
namespace EveryPang.OutGame
{
    using UnityEngine;

    public class cs_package_buy_s : IProtocolServer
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

        public cs_package_buy_s() { }
        /// <summary>
        /// ukey and uid come from the user info and the rest from the arguments, so uinfo must not
        /// be null.
        /// </summary>
        public cs_package_buy_s(IUserInfo uinfo, int _p_id, int _product_code, int _product_id, string _developerpayload, string _purchase_token, int _purchase_time, string _receipt, string _order_id, string _zat)
        {
            this.ukey = uinfo.ukey;
            this.uid = uinfo.uid;
            this.p_id = _p_id;
            this.product_code = _product_code;
            this.product_id = _product_id;
            this.developerpayload = _developerpayload;
            this.purchase_token = _purchase_token;
            this.purchase_time = _purchase_time;
            this.receipt = _receipt;
            this.order_id = _order_id;
            this.zat = _zat;

        }

        /// <summary>
        /// Each form field name matches its member name, and the fields are added in declaration
        /// order.
        /// </summary>
        public WWWForm ToForm()
        {
            var form = new WWWForm();

            form.AddField("ukey", ukey);
            form.AddField("uid", uid);
            form.AddField("p_id", p_id);
            form.AddField("product_code", product_code);
            form.AddField("product_id", product_id);
            form.AddField("developerpayload", developerpayload);
            form.AddField("purchase_token", purchase_token);
            form.AddField("purchase_time", purchase_time);
            form.AddField("receipt", receipt);
            form.AddField("order_id", order_id);
            form.AddField("zat", zat);

            return form;
        }
    }

    public class cs_package_buy_c : BaseProtocolClient
    {
        /// <summary>
        /// PurchasePackageItem merges these entries into the user's mail info.
        /// </summary>
        public mail_box_info[] mail_box_info;

        public cs_package_buy_c() { }
    }

    public class cs_package_buy_packet : BasePacket<cs_package_buy_c>
    {
        public IProtocolServer _data;
        public cs_package_buy_packet(IProtocolServer data)
        {
            _data = data;
        }
        public cs_package_buy_packet(IUserInfo uinfo, int _p_id, int _product_code, int _product_id, string _developerpayload, string _purchase_token, int _purchase_time, string _receipt, string _order_id, string _zat)
        {
            _data = new cs_package_buy_s(uinfo, _p_id, _product_code, _product_id, _developerpayload, _purchase_token, _purchase_time, _receipt, _order_id, _zat);
        }

        public override string PageName
        {
            get
            {
                return "cs_package_buy";
            }
        }

        /// <summary>
        /// Returns null instead of a form when _data is null, for example when the IProtocolServer
        /// constructor was given null.
        /// </summary>
        public override WWWForm MakeWWWForm()
        {
            return _data != null ? _data.ToForm() : null;
        }
    }
}
