// Stand-in for Unity IAP (UnityEngine.Purchasing and UnityEngine.Purchasing.Security): a billing service
// that can't be had here. The store initialises with the products it is given and answers every purchase
// as not paid (PurchaseFailed). Only a test's own call to StandInStore.PayNextPurchase makes the next
// purchase paid; nothing else can.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    // The reason of a failed initialisation, which the stand-in store never gives.
    public enum InitializationFailureReason
    {
    }

    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        PaymentDeclined
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public static class MacAppStore
    {
        public const string Name = "MacAppStore";
    }

    public static class AmazonApps
    {
        public const string Name = "AmazonApps";
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    // A product's id in each store.
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> storeIds = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores) storeIds[store] = id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return storeIds.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    // What a store tells of a product. The stand-in store knows only its id: no text or price.
    public class ProductMetadata
    {
        public string localizedTitle;
        public string localizedDescription;
        public string localizedPriceString = "";
        public decimal localizedPrice;
        public string isoCurrencyCode = "";
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public string transactionID;
        public string receipt;
    }

    public class ProductCollection
    {
        public Product[] all;

        public Product WithID(string id)
        {
            return all.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStore store = new StandInStore(listener, builder.products);
            listener.OnInitialized(store, store);
        }
    }

    // The store itself, answering at once.
    public class StandInStore : IStoreController, IExtensionProvider
    {
        private static string paidPurchaseToken;
        private static int transactions;
        private readonly IStoreListener listener;

        public ProductCollection products { get; private set; }

        internal StandInStore(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            products = new ProductCollection { all = definitions.Select(d => new Product { definition = d, metadata = new ProductMetadata { localizedTitle = d.id, localizedDescription = d.id } }).ToArray() };
        }

        // For tests only: the next purchase is paid, with a receipt that carries this purchase token.
        public static void PayNextPurchase(string purchaseToken)
        {
            paidPurchaseToken = purchaseToken;
        }

        public void InitiatePurchase(string productId)
        {
            Product product = products.WithID(productId);
            if (product == null)
            {
                listener.OnPurchaseFailed(new Product { definition = new ProductDefinition { id = productId } }, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            string token = paidPurchaseToken;
            paidPurchaseToken = null;
            if (token == null)
            {
                Console.WriteLine("Store: " + productId + " was not paid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            product.transactionID = "stand-in-" + (++transactions);
            string payload = Newtonsoft.Json.JsonConvert.SerializeObject(new { json = new { purchaseToken = token } });
            product.receipt = Newtonsoft.Json.JsonConvert.SerializeObject(new { Store = GooglePlay.Name, TransactionID = product.transactionID, Payload = payload });
            listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    // The game imports this namespace and validates no receipt on the device.
    public interface IPurchaseReceipt
    {
    }
}
