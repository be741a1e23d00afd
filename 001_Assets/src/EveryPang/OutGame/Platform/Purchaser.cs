/*
 * Registers every product, product set and package from the data tables with Unity IAP as
 * consumables, then buys one product at a time and routes the store's answers.
 * InitializePurchasing saves a completion callback, which OnInitialized or OnInitializeFailed
 * later calls. A purchase attempted before initialization starts it on demand and arms a
 * five-second timeout that Update watches. ProcessPurchase hands each purchase to the cached
 * InappProductSettingInfo, or to the server confirm when none is cached, and leaves the
 * transaction pending until ComfirmProduct confirms it. CustomReceipt unpacks a receipt stored as
 * JSON nested inside JSON strings.
 */
namespace EveryPang.OutGame
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Networking;
    using UnityEngine.Purchasing;

    public class Purchaser : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// BuySubscription overwrites this with the store ID of each product it buys, so after a
        /// purchase it holds the last requested ID.
        /// </summary>
        public static  string kProductIDConsumable = "consumable";

        /// <summary>
        /// These are static, so the store connection is shared across instances. IsInitialized
        /// requires both of them to be set.
        /// </summary>
        private static IStoreController m_StoreController;          
        private static IExtensionProvider m_StoreExtensionProvider; 

        /// <summary>
        /// The won sign used as a prefix when prices are reformatted for the "kr" country code.
        /// </summary>
        private string krCurency = "₩";

        /// <summary>
        /// The timeout is armed only when a purchase has to wait for initialization. For example, a
        /// purchase at 12.0s arms a deadline of 17.0s, and Update shows the failure popup once
        /// after that unless the initialization answer clears the flag first.
        /// </summary>
        private bool IsCheckTimeOut;
        private float timeOutEnd;
        private float timeOutInterval = 5;

        /// <summary>
        /// True from the start of initialization until the store answers. While it is set, Update
        /// shows the network error popup if connectivity drops.
        /// </summary>
        bool IsInitStart;

        /// <summary>
        /// Awake assigns this, so the last instance to wake is the one that the static paths use.
        /// </summary>
        public static Purchaser Instance { get; private set; }

        public string PayLoad { get; private set; }

        /// <summary>
        /// Replaced on every BuySubscription, even when the payload check then stops the purchase.
        /// No shown code clears it, so a later ProcessPurchase or OnPurchaseFailed sees the most
        /// recent product.
        /// </summary>
        public InappProductSettingInfo cachedInappData { get; private set; }

        /// <summary>
        /// Replaced on each InitializePurchasing call, so only the latest caller is told the
        /// outcome.
        /// </summary>
        public Action<bool> cachedInittialized { get; private set; }

        public InitializationFailureReason lastInitError { get; private set; }

        public int productCountForReviewDebuging;
        public string productIDForReviewDebuging = string.Empty;

        #region Monobehaviour

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// The timeout popup does not cancel the initialization. If the store answers late, the
        /// saved callback still runs and can still start the purchase.
        /// </summary>
        private void Update()
        {
            if (IsCheckTimeOut && Time.time > timeOutEnd)
            {
                Debug.Log("End Time out");
                OutGameUIManager.Instance.ShowIndicator(false);
                OutGameUIManager.Instance.SimpleOneBtnPopUp(
                    StringLocalUtil.GetStrTable("store_buy_failed_title"),
                    StringLocalUtil.GetStrTable("store_buy_failed"));

                IsCheckTimeOut = false;
            }

            // Clearing IsInitStart after the popup means it appears at most once for each
            // initialization attempt.
            if (IsInitStart && Application.internetReachability == NetworkReachability.NotReachable)
            {
                OutGameUIManager.Instance.SimpleOneBtnPopUp(
                    StringLocalUtil.GetStrTable("popup_title01"),
                    StringLocalUtil.GetStrTable("error01")).onClosed_ = () =>
                    {
                        OutGameUIManager.Instance.CloseSubUI();
                    };

                IsInitStart = false;
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// When the store is already initialized, the callback gets true at once and the catalog is
        /// not rebuilt.
        /// </summary>
        public void InitializePurchasing(Action<bool> initend)
        {
            cachedInittialized = initend;

            if (IsInitialized())
            {
                if (cachedInittialized != null)
                    cachedInittialized(true);

                return;
            }

            IsInitStart = true;

            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            productCountForReviewDebuging = builder.products.Count;

            string applestr = string.Empty;

            MyData.Data.mst_product_price[] prices = MyData.Data.DataManager.Getmst_product_prices();

            // Each row is registered under product_name_id with separate Google Play and App Store
            // IDs. InappProductSettingInfo.inapp_id holds the same name ID, so WithID finds it at
            // purchase time.
            for (int i = 0; i < prices.Length; i++)
            {
                var p = prices[i];
                builder.AddProduct(p.product_name_id, ProductType.Consumable,
                    new IDs { { p.google_id, GooglePlay.Name },
                              { p.apple_id + applestr, AppleAppStore.Name } });
            }

            productCountForReviewDebuging = builder.products.Count;
            // Reading the first price row requires the price table to have at least one entry,
            // otherwise this throws.
            productIDForReviewDebuging = prices[0].apple_id;

            var builds = MyData.Data.DataManager.Getmst_product_sets();
            for (int i = 0; i < builds.Length; i++)
            {
                var p = builds[i];

                builder.AddProduct(p.product_name_id, ProductType.Consumable,
                    new IDs { { p.google_id, GooglePlay.Name },
                              { p.apple_id + applestr, AppleAppStore.Name} });
            }

            productCountForReviewDebuging = builder.products.Count;

            var packages = MyData.Data.DataManager.Getmst_package_prices();
            for (int i = 0; i < packages.Length; i++)
            {
                var p = packages[i];

                // Packages are registered under package_name_id, matching the inapp_id of the
                // package constructor of InappProductSettingInfo.
                builder.AddProduct(p.package_name_id, ProductType.Consumable,
                    new IDs { { p.google_id, GooglePlay.Name },
                              { p.apple_id + applestr, AppleAppStore.Name} });
            }

            productCountForReviewDebuging = builder.products.Count;

            // Initialization is asynchronous. The outcome arrives through OnInitialized or
            // OnInitializeFailed, which call the saved callback.
            UnityPurchasing.Initialize(this, builder);

            Debug.Log("Init Purchase");
        }

        public bool IsInitialized()
        {
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        /// <summary>
        /// Clearing IsInitStart stops Update from showing the offline popup for an initialization
        /// that has already finished.
        /// </summary>
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            IsInitStart = false;
            //Purchasing has succeeded initializing. Collect our Purchasing references.
            Debug.Log("OnInitialized: PASS");

            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;

            if (cachedInittialized != null)
                cachedInittialized(true);
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            IsInitStart = false;
            //Purchasing set-up has not succeeded. Check error for reason.Consider sharing this reason with the user.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);

            lastInitError = error;

            if (cachedInittialized != null)
                cachedInittialized(false);
        }

        /// <summary>
        /// An empty payload stops the purchase after the table has been cached. No callback runs in
        /// that case.
        /// </summary>
        public void BuySubscription(InappProductSettingInfo table, string payload)
        {
            PayLoad = payload;

            Debug.Log("PayLoad : " + PayLoad);

            cachedInappData = table;


            if (string.IsNullOrEmpty(PayLoad))
            {
                Debug.Log("Pay Load Is Null");
                return;
            }

            kProductIDConsumable = table.inapp_id;
            BuyProductID(kProductIDConsumable);
        }

        /// <summary>
        /// Buys at once when the store is ready. Otherwise it shows the indicator, arms the timeout
        /// and initializes first, then repeats the same lookup. A missing or unavailable product is
        /// only logged on either path, so no BuyFail callback runs for it.
        /// </summary>
        private void BuyProductID(string productId)
        {
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);

                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

                    m_StoreController.InitiatePurchase(product, PayLoad);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                OutGameUIManager.Instance.ShowIndicator(true);

                Instance.IsCheckTimeOut = true;
                Instance.timeOutEnd = Time.time + Instance.timeOutInterval;

                InitializePurchasing((state) =>
                    {
                        Debug.Log("Inapp buy Start");
                        OutGameUIManager.Instance.ShowIndicator(false);
                        Instance.IsCheckTimeOut = false;

                        // On initialization failure the popup quits the application when it is
                        // closed.
                        if (!state)
                        {
                            Debug.Log("Init Failed");
                            OutGameUIManager.Instance.SimpleOneBtnPopUp(
                                StringLocalUtil.GetStrTable("popup_title01"),
                                StringLocalUtil.GetStrTable("error03"))
                                .onClosed_ = () =>
                            {
                                Application.Quit();
                            };
                        }
                        else
                        {
                            Product product = m_StoreController.products.WithID(productId);

                            if (product != null && product.availableToPurchase)
                            {
                                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

                                m_StoreController.InitiatePurchase(product, PayLoad);
                            }
                            else
                            {
                                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                            }
                        }
                    });
            }
        }

        /// <summary>
        /// Confirming is the step that completes a purchase which ProcessPurchase left pending. It
        /// needs an initialized store controller.
        /// </summary>
        public void ComfirmProduct(Product product, string from_where)
        {
            Debug.Log("ComfirmProduct : " + product.definition.storeSpecificId + " where " + from_where);

            m_StoreController.ConfirmPendingPurchase(product);
        }

        /// <summary>
        /// Both branches return Pending, so Unity IAP keeps the transaction open and can deliver it
        /// again until ConfirmPendingPurchase is called for it.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            Debug.Log("ProcessPurchase : " + args.purchasedProduct.definition.id);

            if (Instance.cachedInappData != null)
            {
                Instance.cachedInappData.BuyEnd(args, Instance.cachedInappData);
            }
            else
            {
                // With nothing cached, the server confirm handles the product. On success, if the
                // ruby shop popup is on top, a completion popup reopens that shop with its current
                // options when it is closed.
                NetworkManager.Instance.BuyInappConfirm(args.purchasedProduct, (state) =>
                {
                    if (state && OutGameUIManager.Instance.CurPopUpUI_.GetUIType() == eOutGamePopUpUIType.POP_RubyShop)
                    {
                        var rubyshop = (suRubyShop)OutGameUIManager.Instance.CurPopUpUI_;

                        OutGameUIManager.Instance.SimpleOneBtnPopUp(
                            StringLocalUtil.GetStrTable("store_buy_complete_title"),
                            StringLocalUtil.GetStrTable("store_buy_complete_ingame")).onClosed_ = () =>
                            {
                                rubyshop.OnOpened(rubyshop.OpenOption);
                            };
                    }
                });
            }

            return PurchaseProcessingResult.Pending;
        }

        /// <summary>
        /// The failure is reported to the server with the cached product_id and the reason as an
        /// int. BuyFail runs whether that request completes or errors.
        /// </summary>
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                product.definition.storeSpecificId, failureReason));

            if (Instance.cachedInappData != null)
            {
                var callback = DelegateSet<cs_buy_error_c>.None;

                callback.SetCompleteDel(() =>
                {
                    if (Instance.cachedInappData.BuyFail != null)
                        Instance.cachedInappData.BuyFail(product, failureReason);
                });

                callback.AddErrorClassDel((error) =>
                {
                    if (Instance.cachedInappData.BuyFail != null)
                        Instance.cachedInappData.BuyFail(product, failureReason);
                });

                WWWRequest.Requestbuy_error(
                callback,
                Instance.cachedInappData.product_id, (int)failureReason);
            }
            else
            {
                Debug.Log("cachedInappData is null");
                OutGameUIManager.Instance.ShowIndicator(false);
            }
        }

        #endregion

        #region Util
        /// <summary>
        /// For the "kr" country code the store's decimal price is converted to an int and formatted
        /// with group separators after the won sign, so 1200 becomes "₩1,200". Any other case uses
        /// the store's own localized string. An unknown ID returns the ID itself. The store must
        /// already be initialized.
        /// </summary>
        public string InappPriceWithID(string id)
        {
            if (Singleton<DeviceInfoManager>.Instance.cachedCountryCode == "kr"
                && m_StoreController.products.WithID(id) != null)
            {
                int newprice = Convert.ToInt32(m_StoreController.products.WithID(id).metadata.localizedPrice);
                return krCurency + newprice.ToString("N0");
            }

            var prod = m_StoreController.products.WithID(id);

            if (prod == null)
                return id;
            else return prod.metadata.localizedPriceString;
        }

        /// <summary>
        /// Returns null until the store has initialized.
        /// </summary>
        public Product[] InappAllProduct()
        {
            if (m_StoreController != null && m_StoreController.products != null)
                return m_StoreController.products.all;

            return null;
        }
        #endregion
    }

    #region Extras

    /// <summary>
    /// The three constructors map the product, package and product-set tables onto the same three
    /// fields. inapp_id always takes the name ID under which InitializePurchasing registered that
    /// row.
    /// </summary>
    public class InappProductSettingInfo
    {
        public InappProductSettingInfo(MyData.Data.mst_product_price _table,
            Action<PurchaseEventArgs, InappProductSettingInfo> buyend,
            Action<Product, PurchaseFailureReason> buyfail)
        {
            this.product_code = _table.product_code;
            this.product_id = _table.product_id;
            this.inapp_id = _table.product_name_id;
            this.BuyEnd = buyend;
            this.BuyFail = buyfail;
        }

        public InappProductSettingInfo(MyData.Data.mst_package_price _table,
            Action<PurchaseEventArgs, InappProductSettingInfo> buyend,
            Action<Product, PurchaseFailureReason> buyfail)
        {
            this.product_code = _table.package_code;
            this.product_id = _table.package_id;
            this.inapp_id = _table.package_name_id;
            this.BuyEnd = buyend;
            this.BuyFail = buyfail;
        }

        public InappProductSettingInfo(MyData.Data.mst_product_set _table,
            Action<PurchaseEventArgs, InappProductSettingInfo> buyend,
            Action<Product, PurchaseFailureReason> buyfail)
        {
            this.product_code = _table.product_code;
            this.product_id = _table.product_id;
            this.inapp_id = _table.product_name_id;
            this.BuyEnd = buyend;
            this.BuyFail = buyfail;
        }

        public int product_code { get; private set; }


        public int product_id { get; private set; }

        public string inapp_id { get; private set; }

        public Action<PurchaseEventArgs, InappProductSettingInfo> BuyEnd { get; private set; }

        public Action<Product, PurchaseFailureReason> BuyFail { get; private set; }
    }

    public class CustomReceipt
    {
        public CustomReceipt(string product_id, int purchase_time, string developer_payload, int purchase_state, string purchase_token, string order_id)
        {
            cachedJson = string.Empty;
            
            this.productId = product_id;
            this.purchaseTime = purchase_time;
            this.developerPayload = developer_payload;
            this.purchaseState = purchase_state;
            this.purchaseToken = purchase_token;
            this.orderID = order_id;
        }

        /// <summary>
        /// Unwraps three layers: the outer JSON's Payload is a JSON string, and that string's
        /// "json" entry is another JSON string that holds the receipt fields. Without Payload or
        /// "json", every receipt field stays at its default and orderID stays empty. Inside the
        /// receipt, productId, purchaseTime, developerPayload, purchaseState and purchaseToken must
        /// all be present, because the indexer throws on a missing key.
        /// </summary>
        public CustomReceipt(string jsonstr)
        {            
            cachedJson = jsonstr;
            orderID = string.Empty;
            Dictionary<string, object> dic;
            dic = (Dictionary<string, object>)MiniJson.Deserialize(jsonstr);

            object empty;

            if (dic.TryGetValue("Payload", out empty))
            {
                if (empty != null)
                {
                    var json2 = (string)empty;

                    var dic2 = (Dictionary<string, object>)MiniJson.Deserialize(json2);

                    empty = null; // 초기화

                    if (dic2.TryGetValue("json", out empty))
                    {
                        var json3 = (string)empty;

                        var receiptData = (Dictionary<string, object>)MiniJson.Deserialize(json3);

                        productId = (string)receiptData["productId"];

                        // purchaseTime arrives in milliseconds since the Unix epoch and is stored
                        // in seconds. For example, 1500000000000 ms becomes 1500000000.
                        long ptime = (long)receiptData["purchaseTime"];
                        DateTime pDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
                        pDateTime = pDateTime.AddMilliseconds(ptime);
                        purchaseTime = (int)(pDateTime - new System.DateTime(1970, 1, 1)).TotalSeconds;

                        developerPayload = (string)receiptData["developerPayload"];
                        // Convert is used rather than a cast, so any numeric type the JSON parser
                        // produces is accepted.
                        purchaseState = Convert.ToInt32(receiptData["purchaseState"]);
                        purchaseToken = (string)receiptData["purchaseToken"];

                        object tempobj = null;
                        // orderId is optional and stays empty when the receipt has none.
                        if (receiptData.TryGetValue("orderId", out tempobj) == true)
                        {
                            orderID = (string)tempobj;
                        }
                    }
                    else
                        Debug.Log("Not Find Json");
                }
                else
                    Debug.Log("Payload Not Find");
            }
        }

        public string cachedJson { get; private set; }
        public string productId { get; private set; }
        public int purchaseTime { get; private set; }
        public string developerPayload { get; private set; }
        public int purchaseState { get; private set; }
        public string purchaseToken { get; private set; }
        public string orderID { get; private set; }
    }

    #endregion
}
