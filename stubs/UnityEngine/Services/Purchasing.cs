// Stand-in for Unity IAP (billing, not rebuilt): it answers unpaid.
// SKELETON: the shop issue works out and writes its behaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }
    public interface IStoreExtension { }
    public interface IStoreConfiguration { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public class ProductDefinition { public string id, storeSpecificId; public ProductType type; }
    public class Product { public ProductDefinition definition; public bool availableToPurchase; }
    public class ProductCollection { public Product WithID(string id) { throw new NotImplementedException(); } }
    public interface IStoreController { ProductCollection products { get; } void InitiatePurchase(Product product); }
    public class PurchaseEventArgs { public Product purchasedProduct; }
    public class IDs : Dictionary<string, string> { public void Add(string id, params string[] stores) { foreach (var s in stores) this[s] = id; } }
    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }
    public class StandardPurchasingModule { public static StandardPurchasingModule Instance() => new StandardPurchasingModule(); }
    public class ConfigurationBuilder
    {
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { throw new NotImplementedException(); }
        public T Configure<T>() where T : IStoreConfiguration { throw new NotImplementedException(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs) { throw new NotImplementedException(); }
    }
    public static class UnityPurchasing { public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) { throw new NotImplementedException(); } }
}
