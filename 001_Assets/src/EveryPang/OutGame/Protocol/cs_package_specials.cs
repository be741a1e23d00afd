/*
 * Defines the cs_package_specials exchange. The _s class carries the buy check id and the purchase
 * token, time, receipt and order id, and turns them into a WWWForm. The _c class holds the reply's
 * mailbox entries and a first value. The packet class names the page and builds the form.
 * PurchaseSpecialPrice reads mail_box_info from this reply.
 */
namespace EveryPang.OutGame
{
    using UnityEngine;

    //박스 특별 구매 파라메터
    public class cs_package_specials_s : IProtocolServer
    {
        public int uid;
        public int ukey;
        public int buy_check_id;
        public string developerpayload;
        public string purchase_token;
        public int purchase_time;
        public string receipt;
        public string order_id;

        public cs_package_specials_s() { }
        /// <summary>
        /// Unlike cs_package_buy_s, this has no p_id, product code or product id, because the
        /// purchase is identified by buy_check_id. uinfo must not be null.
        /// </summary>
        public cs_package_specials_s(IUserInfo uinfo, int _buy_check_id, string _developerpayload, string _purchase_token, int _purchase_time, string _receipt, string _order_id)
        {
            this.uid = uinfo.uid;
            this.ukey = uinfo.ukey;
            this.buy_check_id = _buy_check_id;
            this.developerpayload = _developerpayload;
            this.purchase_token = _purchase_token;
            this.purchase_time = _purchase_time;
            this.receipt = _receipt;
            this.order_id = _order_id;
        }

        /// <summary>
        /// Writes uid before ukey, the reverse of cs_package_buy_s, and each field name equals its
        /// member name.
        /// </summary>
        public WWWForm ToForm()
        {
            var form = new WWWForm();

            form.AddField("uid", uid);
            form.AddField("ukey", ukey);
            form.AddField("buy_check_id", buy_check_id);
            form.AddField("developerpayload", developerpayload);
            form.AddField("purchase_token", purchase_token);
            form.AddField("purchase_time", purchase_time);
            form.AddField("receipt", receipt);
            form.AddField("order_id", order_id);

            return form;
        }
    }

    //박스 특별 구매 정보
    public class cs_package_specials_c : BaseProtocolClient
    {
        public mail_box_info[] mail_box_info;
        public int first;

        public cs_package_specials_c() { }
    }

    public class cs_package_specials_packet : BasePacket<cs_package_specials_c>
    {
        public IProtocolServer _data;
        public cs_package_specials_packet(IProtocolServer data)
        {
            _data = data;
        }
        /// <summary>
        /// Wraps the raw values in a new cs_package_specials_s.
        /// </summary>
        public cs_package_specials_packet(IUserInfo uinfo, int _buy_check_id, string _developerpayload, string _purchase_token, int _purchase_time, string _receipt, string _order_id)
        {
            _data = new cs_package_specials_s(uinfo, _buy_check_id, _developerpayload, _purchase_token, _purchase_time, _receipt, _order_id);
        }

        public override string PageName
        {
            get
            {
                return "cs_package_specials";
            }
        }

        public override WWWForm MakeWWWForm()
        {
            // Gives null instead of a form when _data is null.
            return _data != null ? _data.ToForm() : null;
        }
    }
}
