// Stand-in for Unity IAP (UnityEngine.Purchasing): the billing service. Initialize answers at once
// with the declared products, none owned and no prices; a purchase is never paid here, so
// InitiatePurchase answers OnPurchaseFailed. Only StandInStore.Approve (a test's call) completes one.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason
    {
        // The stand-in always initializes; the game only names the type in its listener.
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        UserCancelled
    }

    public enum PurchaseProcessingResult
    {
        Complete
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

    public class ProductMetadata
    {
        // The stand-in has no store prices: the string stays empty.
        public string localizedPriceString { get; internal set; } = "";
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        public string receipt { get; internal set; }

        public bool hasReceipt
        {
            get { return !string.IsNullOrEmpty(receipt); }
        }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata();
            availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> all = new List<Product>();

        internal ProductCollection(IEnumerable<ProductDefinition> definitions)
        {
            foreach (ProductDefinition d in definitions)
            {
                all.Add(new Product(d));
            }
        }

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStore.Initialize(listener, builder);
        }
    }

    // The billing stand-in itself: its controller and extensions, and the test-only approval.
    public static class StandInStore
    {
        private static IStoreListener listener;
        private static Controller controller;

        internal static void Initialize(IStoreListener storeListener, ConfigurationBuilder builder)
        {
            listener = storeListener;
            controller = new Controller(storeListener, new ProductCollection(builder.products));
            Debug.Log("[Store] initialized with " + builder.products.Count + " products, none owned");
            listener.OnInitialized(controller, new Extensions());
        }

        // Test-only: the store approves a purchase of productId (as if paid): the product gets a
        // receipt and the listener's ProcessPurchase runs at once. Nothing in the stand-in calls it.
        public static PurchaseProcessingResult Approve(string productId)
        {
            if (controller == null)
            {
                throw new InvalidOperationException("The store is not initialized.");
            }
            Product product = controller.products.WithID(productId);
            if (product == null)
            {
                throw new ArgumentException("No product " + productId + " in the store.", "productId");
            }
            product.receipt = "stand-in-receipt:" + productId + ":" + Guid.NewGuid().ToString("N");
            Debug.Log("[Store] purchase approved: " + productId);
            PurchaseProcessingResult result = listener.ProcessPurchase(new PurchaseEventArgs(product));
            Debug.Log("[Store] " + productId + " processed: " + result);
            return result;
        }

        private class Controller : IStoreController
        {
            private readonly IStoreListener owner;

            public ProductCollection products { get; private set; }

            public Controller(IStoreListener owner, ProductCollection products)
            {
                this.owner = owner;
                this.products = products;
            }

            // Nobody pays here: the purchase fails.
            public void InitiatePurchase(Product product)
            {
                Debug.Log("[Store] purchase of " + product.definition.id + " declined: no billing here");
                owner.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
            }
        }

        private class Extensions : IExtensionProvider, IAppleExtensions
        {
            public T GetExtension<T>() where T : IStoreExtension
            {
                return this is T ? (T)(object)this : default(T);
            }

            // There are no past transactions to restore.
            public void RestoreTransactions(Action<bool> callback)
            {
                Debug.Log("[Store] restore transactions: nothing to restore");
                callback(false);
            }
        }
    }
}
