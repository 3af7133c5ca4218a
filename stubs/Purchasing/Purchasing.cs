// Billing stand-in for Unity IAP (UnityEngine.Purchasing): it initialises at once with the added
// products and answers every purchase one second later (the store's dialog) as unpaid, unless a
// test's own call to UnityPurchasing.markPaid has marked that product paid for one purchase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum PurchaseProcessingResult { Complete, Pending }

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

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new Product { definition = new ProductDefinition { id = id } });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static readonly List<string> paid = new List<string>();
        static readonly List<KeyValuePair<float, Action>> answers = new List<KeyValuePair<float, Action>>();

        static UnityPurchasing()
        {
            Host.afterScripts += () =>
            {
                foreach (KeyValuePair<float, Action> a in answers.ToArray())
                {
                    if (Time.time < a.Key) continue;
                    answers.Remove(a);
                    a.Value();
                }
            };
            Host.onReset += () =>
            {
                paid.Clear();
                answers.Clear();
            };
        }

        // A test's own call: one purchase of the product is paid.
        public static void markPaid(string productId) { paid.Add(productId); }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            listener.OnInitialized(new Controller(listener, builder.products.ToArray()), null);
        }

        class Controller : IStoreController
        {
            readonly IStoreListener listener;

            public Controller(IStoreListener listener, Product[] all)
            {
                this.listener = listener;
                products = new ProductCollection { all = all };
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(Product product)
            {
                answers.Add(new KeyValuePair<float, Action>(Time.time + 1, () =>
                {
                    if (paid.Remove(product.definition.id)) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                    else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }));
            }
        }
    }
}
