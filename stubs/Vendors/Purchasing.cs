// Stand-in for the engine's store (UnityEngine.Purchasing): a billing stand-in. It initialises with
// the products it is given and answers unpaid: a purchase is declined and a restore finds nothing.
// Only a test can set Paid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum PurchaseProcessingResult { Complete }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
    }

    public class ProductCollection
    {
        public Product[] all { get; internal set; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new Product { definition = new ProductDefinition { id = id } });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Whether the player's account pays; only a test sets it.</summary>
        internal static bool Paid;

        private class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            public IStoreListener Listener;

            public ProductCollection products { get; set; }

            public T GetExtension<T>() => (T)(object)this;

            /// <summary>
            /// The listener is called at once, before InitiatePurchase returns, while Unity IAP
            /// answers later, after the store replies.
            /// </summary>
            public void InitiatePurchase(string productId)
            {
                Product product = products.all.First(p => p.definition.id == productId);
                Console.WriteLine("Store: purchase of " + productId + (Paid ? " paid" : " declined"));
                if (Paid)
                    Listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else
                    Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                Console.WriteLine("Store: restore found " + (Paid ? products.all.Length : 0) + " purchases");
                foreach (Product product in Paid ? products.all : new Product[0])
                    Listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                callback(true);
            }
        }

        /// <summary>
        /// OnInitialized is called at once with every added product, and initialisation never
        /// fails, while Unity IAP asks the store first and can report a failure instead.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Console.WriteLine("Store: initialised with " + builder.products.Count + " products");
            Store store = new Store { Listener = listener, products = new ProductCollection { all = builder.products.ToArray() } };
            listener.OnInitialized(store, store);
        }
    }
}
