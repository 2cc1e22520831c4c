// Stand-in for Unity IAP, the billing service, which cannot be reached here. It answers unpaid: a
// purchase never completes and no product has a receipt, unless a test's own call marks it owned.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public class Product
    {
        internal string id;
        public bool hasReceipt => UnityPurchasing.owned.Contains(id);
    }

    public class ProductCollection
    {
        internal readonly List<string> ids = new List<string>();
        public Product WithID(string id) => ids.Contains(id) ? new Product { id = id } : null;
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance() => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.ids.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Only a test's own call adds to this (the tests see the stand-in's internals).
        internal static readonly HashSet<string> owned = new HashSet<string>();

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) => listener.OnInitialized(new Store(builder.products));

        class Store : IStoreController
        {
            public Store(ProductCollection products) => this.products = products;
            public ProductCollection products { get; }
            public void InitiatePurchase(string productId) => Debug.Log("Store: the purchase of " + productId + " is not paid");
        }
    }
}
