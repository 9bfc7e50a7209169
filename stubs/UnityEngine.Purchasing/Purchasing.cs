// Stand-in for Unity IAP (billing). It answers unpaid: Initialize hands the builder's products,
// all available to buy, to the listener; every purchase ends in OnPurchaseFailed (payment
// declined); the Apple extension's RestoreTransactions answers true with nothing restored.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing {
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }

	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule {
		public static StandardPurchasingModule Instance () { return new StandardPurchasingModule(); }
	}

	public class IDs : IEnumerable<KeyValuePair<string, string>> {
		readonly Dictionary<string, string> ids = new Dictionary<string, string>();
		public void Add (string id, params string[] stores) { foreach (string s in stores) { ids[s] = id; } }
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator () { return ids.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator () { return GetEnumerator(); }
	}

	public class ProductDefinition {
		public string id, storeSpecificId;
		public ProductType type;
		public ProductDefinition (string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
	}

	public class Product {
		public ProductDefinition definition;
		public bool availableToPurchase;
		public Product (ProductDefinition definition, bool availableToPurchase) { this.definition = definition; this.availableToPurchase = availableToPurchase; }
	}

	public class ProductCollection {
		internal readonly List<Product> all = new List<Product>();
		public Product WithID (string id) { return all.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs {
		public Product purchasedProduct;
		public PurchaseEventArgs (Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
	}

	public class ConfigurationBuilder {
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance (IPurchasingModule module) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct (string id, ProductType type, IDs storeIDs) {
			products.Add(new ProductDefinition(id, id, type));
			return this;
		}
	}

	public interface IStoreController {
		ProductCollection products { get; }
		void InitiatePurchase (Product product);
	}

	public interface IExtensionProvider {
		T GetExtension<T> () where T : IStoreExtension;
	}

	public interface IStoreExtension { }

	public interface IAppleExtensions : IStoreExtension {
		void RestoreTransactions (Action<bool> callback);
	}

	public interface IStoreListener {
		void OnInitialized (IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed (InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e);
		void OnPurchaseFailed (Product product, PurchaseFailureReason reason);
	}

	public static class UnityPurchasing {
		public static void Initialize (IStoreListener listener, ConfigurationBuilder builder) {
			var store = new UnpaidStore(listener);
			store.products.all.AddRange(builder.products.Select(d => new Product(d, true)));
			listener.OnInitialized(store, store);
		}

		class UnpaidStore : IStoreController, IExtensionProvider, IAppleExtensions {
			readonly IStoreListener listener;
			public ProductCollection products { get; } = new ProductCollection();
			public UnpaidStore (IStoreListener listener) { this.listener = listener; }
			public void InitiatePurchase (Product product) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); }
			public T GetExtension<T> () where T : IStoreExtension { return (T)(object)this; }
			public void RestoreTransactions (Action<bool> callback) { callback(true); }
		}
	}
}
