// Stand-in for the Unity engine: Unity IAP (UnityEngine.Purchasing). No store exists: initialization lists the
// products added, and every purchase ends unpaid (PaymentDeclined) unless a test sets TestAnswersPaid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public partial class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
    }

    public partial class ProductMetadata
    {
        public string localizedPriceString { get; internal set; } = "";
        public string localizedTitle { get; internal set; } = "";
        public string localizedDescription { get; internal set; } = "";
        public string isoCurrencyCode { get; internal set; } = "";
        public decimal localizedPrice { get; internal set; }
    }

    public partial class Product
    {
        /// <summary>
        /// No store fills the metadata here. The title is the product id and the price fields stay
        /// empty or zero, where Unity takes them from the store.
        /// </summary>
        internal Product(ProductDefinition d) { definition = d; metadata = new ProductMetadata { localizedTitle = d.id }; }
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        /// <summary>
        /// Always true here; in Unity it is false for a product the store does not offer.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
    }

    public partial class ProductCollection
    {
        internal ProductCollection(Product[] all) { this.all = all; }
        public Product[] all { get; private set; }
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public partial class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product p) { purchasedProduct = p; }
        public Product purchasedProduct { get; private set; }
    }

    public interface IExtensionProvider { }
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
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreConfiguration { }
    public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }

    public partial class StandardPurchasingModule
    {
        // Only a test's own code may set this; with it a purchase is paid and handed to ProcessPurchase.
        public static bool TestAnswersPaid;
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return instance; }
    }

    public partial class ConfigurationBuilder
    {
        class GooglePlay : IGooglePlayConfiguration { public string key; public void SetPublicKey(string key) { this.key = key; } }
        readonly GooglePlay googlePlay = new GooglePlay();
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        ConfigurationBuilder() { }
        public static ConfigurationBuilder Instance(StandardPurchasingModule first) { return new ConfigurationBuilder(); }
        /// <summary>
        /// Every store type gets the same Google Play object, so asking for any other configuration
        /// interface throws InvalidCastException. Unity returns the requested store's own
        /// configuration.
        /// </summary>
        public T Configure<T>() where T : IStoreConfiguration { return (T)(object)googlePlay; }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (!products.Any(p => p.id == id)) products.Add(new ProductDefinition(id, id, type));
            return this;
        }
    }

    public static partial class UnityPurchasing
    {
        class Controller : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;
            int serial;
            public Controller(IStoreListener l, ConfigurationBuilder b) { listener = l; products = new ProductCollection(b.products.Select(d => new Product(d)).ToArray()); }
            public ProductCollection products { get; private set; }
            public void InitiatePurchase(Product product)
            {
                // Both outcomes call the listener before InitiatePurchase returns, unlike Unity,
                // where the answer comes later from the store.
                if (!StandardPurchasingModule.TestAnswersPaid) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
                product.transactionID = "standin-" + (++serial);
                product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"" + product.definition.storeSpecificId + "\"}";
                if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Complete) ConfirmPendingPurchase(product);
            }
            public void ConfirmPendingPurchase(Product product) { product.receipt = null; }
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0) { listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable); return; }
            var c = new Controller(listener, builder);
            // OnInitialized runs inside Initialize here; in Unity it comes after the store
            // answers.
            listener.OnInitialized(c, c);
        }
    }
}
