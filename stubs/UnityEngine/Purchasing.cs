// Stand-in for Unity IAP (UnityEngine.Purchasing, UnityEngine.Purchasing.Extension): a billing
// stand-in for a Google Play device. Initialize hands the listener the products it was configured
// with; a purchase is always unpaid (the user cancels) unless a test's own call has set
// StandardPurchasingModule.TestPaid, in which case the product gets a receipt and the purchase goes
// to ProcessPurchase.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
    }

    public interface IStoreConfiguration
    {
    }
}

namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule : IPurchasingModule
    {
        /// <summary>Whether the store takes payment. Only tests set it; otherwise every purchase is unpaid.</summary>
        public static bool TestPaid;

        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public interface IExtensionProvider
    {
    }

    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription,
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown,
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending,
    }

    /// <summary>A product's id in each store.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> idByStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                idByStore[store] = id;
            }
        }

        internal string For(string store) => idByStore.TryGetValue(store, out string id) ? id : null;

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => idByStore.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        readonly GooglePlayConfiguration googlePlay = new GooglePlayConfiguration();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new ProductDefinition(id, storeIDs?.For(GooglePlay.Name) ?? id, type));
            return this;
        }

        /// <summary>The store's configuration; the stand-in store is Google Play.</summary>
        public T Configure<T>() where T : IStoreConfiguration => (T)(object)googlePlay;

        class GooglePlayConfiguration : IGooglePlayConfiguration
        {
            /// <summary>No signature is checked by the stand-in.</summary>
            public void SetPublicKey(string key)
            {
            }
        }
    }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }

        internal ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }
    }

    /// <summary>What the store tells of a product: it has no catalogue, so the title is the id and the price 0.</summary>
    public class ProductMetadata
    {
        public decimal localizedPrice { get; }
        public string isoCurrencyCode { get; } = "JPY";
        public string localizedTitle { get; }
        public string localizedDescription { get; } = "";

        internal ProductMetadata(string title)
        {
            localizedTitle = title;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase => true;
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
        public bool hasReceipt => !string.IsNullOrEmpty(receipt);

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata(definition.id);
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; }

        internal ProductCollection(Product[] all)
        {
            this.all = all;
        }

        /// <summary>The product with that id (or store-specific id), or null.</summary>
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id || p.definition.storeSpecificId == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public static class UnityPurchasing
    {
        /// <summary>Answers at once: OnInitialized with the configured products, or OnInitializeFailed when there are none.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var products = new ProductCollection(builder.products.Select(d => new Product(d)).ToArray());
            listener.OnInitialized(new StoreController(listener, products), new ExtensionProvider());
        }

        class ExtensionProvider : IExtensionProvider
        {
        }

        class StoreController : IStoreController
        {
            static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

            readonly IStoreListener listener;

            public ProductCollection products { get; }

            public StoreController(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            /// <summary>
            /// Unpaid: the listener hears the user cancelled. Paid (TestPaid): the product gets a
            /// transaction id and a unified receipt ({"Store","TransactionID","Payload"}, the payload
            /// holding the Google Play purchase data as "json" and its "signature", a digest of it, as the stand-in holds no key) and goes to
            /// ProcessPurchase; it stays pending until confirmed unless that returns Complete.
            /// </summary>
            public void InitiatePurchase(Product product)
            {
                if (!StandardPurchasingModule.TestPaid)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                    return;
                }
                string transactionID = "GPA." + Guid.NewGuid().ToString("N");
                string purchaseData = JsonSerializer.Serialize(new
                {
                    orderId = transactionID,
                    packageName = "com.example.redLotus",
                    productId = product.definition.storeSpecificId,
                    purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                    purchaseState = 0,
                    purchaseToken = transactionID,
                }, json);
                string signature = Convert.ToBase64String(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(purchaseData)));
                string payload = JsonSerializer.Serialize(new { json = purchaseData, signature }, json);
                product.transactionID = transactionID;
                product.receipt = JsonSerializer.Serialize(new { Store = GooglePlay.Name, TransactionID = transactionID, Payload = payload }, json);
                if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Complete)
                {
                    ConfirmPendingPurchase(product);
                }
            }

            /// <summary>Ends the pending purchase: the consumable's receipt is spent.</summary>
            public void ConfirmPendingPurchase(Product product)
            {
                product.receipt = null;
                product.transactionID = null;
            }
        }
    }
}
