// Stands in for Unity IAP (UnityEngine.Purchasing, UnityEngine.Purchasing.Security and the
// generated GooglePlayTangle / AppleTangle): a billing store that answers unpaid, and a receipt
// validator that refuses every receipt, since the tangles hold no store keys.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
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
        Unknown
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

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
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static StandardPurchasingModule instance;

        public static StandardPurchasingModule Instance()
        {
            if (instance == null)
            {
                instance = new StandardPurchasingModule();
            }
            return instance;
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        internal ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = id;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }

        internal ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        // Null until a paid purchase.
        public string receipt { get; internal set; }
        public bool availableToPurchase { get; private set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            // Every product gets this one fixed price string, whatever its id or type; Unity IAP
            // fills localizedPriceString from the store's own product data.
            this.metadata = new ProductMetadata("$1.99");
            this.availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> list = new List<Product>();

        internal void Add(Product product)
        {
            list.Add(product);
        }

        internal bool Contains(Product product)
        {
            return list.Contains(product);
        }

        // Null for an id that was not added.
        public Product WithID(string id)
        {
            foreach (Product p in list)
            {
                if (p.definition.id == id)
                {
                    return p;
                }
            }
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        /// <summary>
        /// The module argument is ignored and a new, empty builder is returned; in Unity IAP the
        /// module decides which store the builder configures.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // False: the store declines every payment. Only a test sets it, to have purchases paid
        // (the receipt still never passes CrossPlatformValidator).
        public static bool PaysForTests;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStore store = new StandInStore(listener);
            foreach (ProductDefinition d in builder.definitions)
            {
                store.products.Add(new Product(d));
            }
            listener.OnInitialized(store, store);
        }
    }

    internal class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private static int transactions;
        private readonly IStoreListener listener;

        public ProductCollection products { get; private set; }

        public StandInStore(IStoreListener listener)
        {
            this.listener = listener;
            products = new ProductCollection();
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null || !products.Contains(product))
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (!UnityPurchasing.PaysForTests)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            transactions++;
            product.receipt = "{\"Store\":\"StandInStore\",\"TransactionID\":\"standin-" + transactions
                + "\",\"ProductID\":\"" + product.definition.id + "\",\"Payload\":\"unsigned\"}";
            // The result of ProcessPurchase is dropped, so answering Pending leaves nothing
            // pending; Unity IAP keeps such a transaction open and delivers it again.
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            if (this is T)
            {
                return (T)(object)this;
            }
            return default(T);
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            // Restores nothing and always reports false; Unity IAP asks the App Store to restore
            // earlier purchases and reports true when that succeeds.
            callback(false);
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
    }

    public enum GooglePurchaseState
    {
        Purchased,
        Cancelled,
        Refunded
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string productID { get; private set; }
        public GooglePurchaseState purchaseState { get; private set; }

        public GooglePlayReceipt(string productID, GooglePurchaseState purchaseState)
        {
            this.productID = productID;
            this.purchaseState = purchaseState;
        }
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
        }

        // The tangles hold no keys, so no receipt can be verified: this always refuses.
        public IPurchaseReceipt[] Validate(string receipt)
        {
            if (string.IsNullOrEmpty(receipt))
            {
                throw new IAPSecurityException("No receipt to validate");
            }
            throw new IAPSecurityException("Receipt cannot be verified: the stand-in tangles hold no store keys");
        }
    }

    public static class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public static class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }
}
