// Stand-in for Unity IAP (billing, not rebuilt): it answers unpaid. Initialize answers in a later
// frame with a store over the builder's products, each available; InitiatePurchase answers in a
// later frame with OnPurchaseFailed (PaymentDeclined), or with ProcessPurchase only when a test's
// own call has set UnityPurchasing.Pays.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { }
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }
    public interface IStoreExtension { }
    public interface IStoreConfiguration { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public class ProductDefinition { public string id, storeSpecificId; }
    public class Product { public ProductDefinition definition; public bool availableToPurchase; }
    public class ProductCollection
    {
        internal List<Product> m_All = new List<Product>();
        public Product WithID(string id) => m_All.Find(p => p.definition.id == id);
    }
    public interface IStoreController { ProductCollection products { get; } void InitiatePurchase(Product product); }
    public class PurchaseEventArgs { public Product purchasedProduct; }
    public class IDs : Dictionary<string, string> { public void Add(string id, params string[] stores) { foreach (var s in stores) this[s] = id; } }
    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }
    public class StandardPurchasingModule { public static StandardPurchasingModule Instance() => new StandardPurchasingModule(); }
    public class ConfigurationBuilder
    {
        internal List<ProductDefinition> m_Products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
        public T Configure<T>() where T : IStoreConfiguration => (T)(object)new GooglePlayConfiguration();
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeId = storeIDs != null && storeIDs.TryGetValue(GooglePlay.Name, out var s) ? s : id;
            m_Products.Add(new ProductDefinition { id = id, storeSpecificId = storeId });
            return this;
        }
    }
    class GooglePlayConfiguration : IGooglePlayConfiguration
    {
        public void SetPublicKey(string key) { }
    }

    // The store of one Initialize: its products, its listener, and the Apple extension.
    class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal IStoreListener m_Listener;
        public ProductCollection products { get; } = new ProductCollection();
        public void InitiatePurchase(Product product) => Engine.NextFrame(() =>
        {
            if (UnityPurchasing.Pays) m_Listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            else m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        });
        public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default;
        // Nothing was bought before, so a restore finds nothing to give back.
        public void RestoreTransactions(Action<bool> callback) => Engine.NextFrame(() => callback(true));
    }

    public static class UnityPurchasing
    {
        /// <summary>Whether the store takes the payment: false (unpaid) unless a test's own call sets it.</summary>
        public static bool Pays;
        static UnityPurchasing() { Engine.ResetServices += () => Pays = false; }
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { m_Listener = listener };
            foreach (var d in builder.m_Products) store.products.m_All.Add(new Product { definition = d, availableToPurchase = true });
            Engine.NextFrame(() => listener.OnInitialized(store, store));
        }
    }
}
