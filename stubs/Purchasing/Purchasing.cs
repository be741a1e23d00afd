// Stands in for Unity IAP (UnityEngine.Purchasing): a store stand-in, playing the Google Play store
// (storeSpecificId = the product's GooglePlay id, receipts shaped as Google Play receipts).
// - UnityPurchasing.Initialize makes every product the game registered available and calls OnInitialized
//   (OnInitializeFailed(NoProductsAvailable) when none was registered). Prices are 0, with no currency.
// - InitiatePurchase answers UNPAID: the listener's OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled),
//   always, unless a test's own call switched the store to pay for the next purchase:
//       UnityEngine.Purchasing.StandInStore.PayNextPurchase(true);
//   Then the product gets a receipt and goes to ProcessPurchase; ConfirmPendingPurchase records the confirmation
//   in StandInStore.Confirmed and consumes the receipt (a Complete answer consumes it at once).
// - Every answer comes inline, on the caller's thread.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { UserCancelled, Unknown }
    public enum InitializationFailureReason { NoProductsAvailable }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product, string payload);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IExtensionProvider { }

    public static class GooglePlay { public const string Name = "GooglePlay"; }
    public static class AppleAppStore { public const string Name = "AppleAppStore"; }

    // A product's id in each store (store name -> id).
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> mIds = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores)
            {
                mIds[store] = id;
            }
        }

        internal string For(string store)
        {
            string id;
            return mIds.TryGetValue(store, out id) ? id : null;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return mIds.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule sInstance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return sInstance; }
    }

    public class ConfigurationBuilder
    {
        public List<ProductDefinition> products { get; } = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        // A second product with the same id is ignored, as in a set keyed by id.
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            if (!products.Exists(d => d.id == id))
            {
                products.Add(new ProductDefinition(id, (storeIDs == null ? null : storeIDs.For(GooglePlay.Name)) ?? id));
            }
            return this;
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
    }

    public class ProductMetadata
    {
        public decimal localizedPrice { get; internal set; }
        public string localizedPriceString { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get { return true; } }
        public string receipt { get; internal set; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all)
        {
            this.all = all;
        }

        public Product[] all { get; private set; }

        public Product WithID(string id)
        {
            return Array.Find(all, p => p.definition.id == id || p.definition.storeSpecificId == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var store = new StandInStore(listener, builder.products);
            listener.OnInitialized(store, store);
        }
    }

    // The store itself (stand-in only): the switches a test may use are its public static members.
    public class StandInStore : IStoreController, IExtensionProvider
    {
        static bool sPayNext;

        // Confirmed purchases (ConfirmPendingPurchase), oldest first.
        public static readonly List<Product> Confirmed = new List<Product>();

        // true: the next InitiatePurchase is paid; false (the default): purchases fail unpaid.
        public static void PayNextPurchase(bool pay)
        {
            sPayNext = pay;
        }

        readonly IStoreListener mListener;

        internal StandInStore(IStoreListener listener, List<ProductDefinition> definitions)
        {
            mListener = listener;
            products = new ProductCollection(definitions.ConvertAll(d => new Product(d, new ProductMetadata
            {
                localizedPrice = 0,
                localizedPriceString = "0",
                isoCurrencyCode = string.Empty,
            })).ToArray());
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product, string payload)
        {
            if (!sPayNext)
            {
                mListener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                return;
            }
            sPayNext = false;
            product.receipt = Receipt(product, payload);
            if (mListener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Complete)
            {
                product.receipt = null;
            }
        }

        public void ConfirmPendingPurchase(Product product)
        {
            Confirmed.Add(product);
            product.receipt = null;
        }

        // A Google Play receipt: {"Store","TransactionID","Payload":"{\"json\":\"{purchase}\",\"signature\"}"}.
        static string Receipt(Product product, string payload)
        {
            string token = Guid.NewGuid().ToString("N");
            var purchase = new Dictionary<string, object>
            {
                { "orderId", "GPA." + token.Substring(0, 20) },
                { "productId", product.definition.storeSpecificId },
                { "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
                { "purchaseState", 0 },
                { "developerPayload", payload },
                { "purchaseToken", token },
            };
            var google = new Dictionary<string, object> { { "json", MiniJson.Serialize(purchase) }, { "signature", string.Empty } };
            return MiniJson.Serialize(new Dictionary<string, object>
            {
                { "Store", GooglePlay.Name },
                { "TransactionID", token },
                { "Payload", MiniJson.Serialize(google) },
            });
        }
    }
}
