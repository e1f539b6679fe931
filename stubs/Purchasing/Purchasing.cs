// Stand-in of Unity IAP (billing): a store that holds the configured products, declines every
// payment unless a test switches it to paying, and has nothing to restore.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> _storeIds = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
                _storeIds[store] = id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return _storeIds.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase = true;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        /// <summary>
        /// The store IDs are ignored in this stub, unlike Unity IAP, which uses them to map the
        /// product to each store's own ID.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.all.Add(new Product { definition = new ProductDefinition { id = id, type = type } });
            return this;
        }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public static class UnityPurchasing
    {
        // Not Unity's: false, the store declines every payment; only a test's own call sets it.
        public static bool StandInPays;

        /// <summary>
        /// OnInitialized is called at once and initialization never fails here, whereas Unity IAP
        /// finishes initializing later and can report OnInitializeFailed.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStore store = new StandInStore(listener, builder.products);
            listener.OnInitialized(store, store);
        }
    }

    internal class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener _listener;

        public ProductCollection products { get; private set; }

        public StandInStore(IStoreListener listener, ProductCollection products)
        {
            _listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(Product product)
        {
            if (!UnityPurchasing.StandInPays)
            {
                Console.WriteLine("Store: purchase of " + product.definition.id + " declined (payment declined)");
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            Console.WriteLine("Store: " + product.definition.id + " paid");
            // The returned PurchaseProcessingResult is ignored, so a Pending answer does not keep
            // the purchase open, as it does in Unity IAP.
            _listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }

        /// <summary>
        /// Nothing is replayed through ProcessPurchase here, whereas Unity IAP sends each restored
        /// purchase to it.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            Console.WriteLine("Store: nothing to restore");
            callback(true);
        }
    }
}
