// Stand-in for Unity's in-app billing (UnityEngine.Purchasing): a store that is always unpaid. It holds the
// products asked for, none with a receipt, and every purchase fails.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing {
	public interface IStoreListener {
		void OnInitialized (IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed (InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e);
		void OnPurchaseFailed (Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController {
		ProductCollection products { get; }
		void InitiatePurchase (string productId);
	}

	public interface IExtensionProvider { }

	public interface IPurchasingModule { }

	public enum InitializationFailureReason { PurchasingUnavailable }

	public enum PurchaseFailureReason { PaymentDeclined }

	public enum PurchaseProcessingResult { Complete, Pending }

	public enum ProductType { Consumable, NonConsumable }

	public class ProductDefinition {
		public string id;
	}

	public class Product {
		public ProductDefinition definition;
		public bool hasReceipt;
		public Product (string id, bool hasReceipt) { definition = new ProductDefinition { id = id }; this.hasReceipt = hasReceipt; }
	}

	public class ProductCollection {
		Product[] all;
		public ProductCollection (Product[] products) { all = products; }
		public Product WithID (string id) { return all.FirstOrDefault (p => p.definition.id == id); }
	}

	public class PurchaseEventArgs {
		public Product purchasedProduct;
		public PurchaseEventArgs (Product product) { purchasedProduct = product; }
	}

	public class StandardPurchasingModule : IPurchasingModule {
		public static StandardPurchasingModule Instance () { return new StandardPurchasingModule (); }
	}

	public class ConfigurationBuilder {
		internal List<string> ids = new List<string> ();
		public static ConfigurationBuilder Instance (IPurchasingModule module) { return new ConfigurationBuilder (); }
		public ConfigurationBuilder AddProduct (string id, ProductType type) { ids.Add (id); return this; }
	}

	public static class UnityPurchasing {
		public static void Initialize (IStoreListener listener, ConfigurationBuilder builder) {
			listener.OnInitialized (new UnpaidStore { listener = listener, products = new ProductCollection (builder.ids.Select (id => new Product (id, false)).ToArray ()) }, null);
		}
	}

	class UnpaidStore : IStoreController {
		internal IStoreListener listener;
		public ProductCollection products { get; set; }
		public void InitiatePurchase (string productId) { listener.OnPurchaseFailed (products.WithID (productId), PurchaseFailureReason.PaymentDeclined); }
	}
}
