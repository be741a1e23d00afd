/*
 * Fetches a purchase payload from the server for a product code and id, then hands it to a
 * per-purchase continuation. RequestPayload wraps the caller's callback in a delegate set and
 * skips the callback when it is null, so every purchase path starts with that same request.
 * PurchaseSpecialPrice chains a second request. That request sends the buy check id with the
 * payload's developerpayload, and on completion it merges the returned mailbox entries into the
 * user's mail info.
 */
namespace EveryPang.OutGame
{
    using UnityEngine;

    public class FakePurchaseManager : MonoBehaviour
    {
		private static FakePurchaseManager instance_ = null;
		public static FakePurchaseManager Instance { get { return instance_; } }

        public int buy_check_id_;
        public int product_code_;
        public int product_id_;
        public bool startPurchaseRuby_;
        public bool startPurchasePackageItem_;
        public bool startPurchaseSpecialPrice_;

        void Awake()
        {
        }

        /// <summary>
        /// The callback runs only when the payload request completes, so anything that needs the
        /// payload must live inside it.
        /// </summary>
        void RequestPayload(int _product_code, int _product_id, System.Action<cs_payload_c> _onComplete)
        {
            var delegateSet = DelegateSet<cs_payload_c>.None;
            delegateSet.AddCompleteDataDel((__data) =>
            {
                if (_onComplete != null)
                {
                    _onComplete(__data);
                }
            });

            WWWRequest.Requestpayload(delegateSet, _product_code, _product_id);
        }

        public void PurchaseRuby(int _product_code, int _product_id)
        {
            RequestPayload(_product_code, _product_id, (__payload) =>
            {
                var ErrorFunc = DelegateSet<cs_buy_ruby_c>.ErrorNDataDel(UserInfoManager.Instance.UpdateBuyRuby);
            });
        }

        public void PurchasePackageItem(int _product_code, int _product_id)
        {
            RequestPayload(_product_code, _product_id, (__payload) =>
            {
                var func = DelegateSet<cs_package_buy_c>.DefaultErrorParsing;
                func.AddCompleteDataDel((data) =>
                {
                    UserInfoManager.Instance.UserInfo.mailInfo.AddOrUpdateMailInfo(data.mail_box_info);
                });
            });
        }

        public void PurchaseSpecialPrice(int _buy_check_id, int _product_code, int _product_id)
        {
            RequestPayload(_product_code, _product_id, (__payload) =>
            {
                var delegateSet = DelegateSet<cs_package_specials_c>.None;
                delegateSet.AddCompleteDataDel((__data) =>
                {
                    UserInfoManager.Instance.UserInfo.mailInfo.AddOrUpdateMailInfo(__data.mail_box_info);
                });

                // This call is made inside the payload callback because it needs
                // __payload.developerpayload from the first response.
                WWWRequest.Requestpackage_specials(delegateSet, _buy_check_id, __payload.developerpayload, "t", 22, "t", null);
            });
        }
    }
}
