// Plain stand-ins for Unity's ad service (UnityEngine.Advertisements) and in-app store
// (UnityEngine.Purchasing). The ad service is always ready and reports every ad watched to the
// end. The store starts at once and answers unpaid: a purchase fails unless a test sets paid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }
	public class ShowOptions { public Action<ShowResult> resultCallback; }
	public static class Advertisement
	{
		public static bool IsReady () { return true; }
		public static void Show (ShowOptions options) { options.resultCallback (ShowResult.Finished); }
	}
}

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
	public interface IPurchasingModule { }
	public interface IExtensionProvider { }
	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance () { return new StandardPurchasingModule (); }
	}
	public class ProductDefinition { public string id; }
	public class ProductMetadata { public string localizedPriceString; }
	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata;
	}
	public class ProductCollection
	{
		internal List<Product> all = new List<Product> ();
		public Product WithID (string id) { return all.FirstOrDefault (p => p.definition.id == id); }
	}
	public class PurchaseEventArgs { public Product purchasedProduct; }
	public class ConfigurationBuilder
	{
		internal List<string> ids = new List<string> ();
		public static ConfigurationBuilder Instance (IPurchasingModule first) { return new ConfigurationBuilder (); }
		public ConfigurationBuilder AddProduct (string id, ProductType type)
		{
			ids.Add (id);
			return this;
		}
	}
	public interface IStoreListener
	{
		void OnInitialized (IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed (InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e);
		void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason);
	}
	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase (Product product);
	}
	public static class UnityPurchasing
	{
		// Only a test's own call sets it: then the store takes the payment.
		public static bool paid;
		public static void Initialize (IStoreListener listener, ConfigurationBuilder builder)
		{
			listener.OnInitialized (new Store (listener, builder), null);
		}
		class Store : IStoreController
		{
			IStoreListener listener;
			public ProductCollection products { get; } = new ProductCollection ();
			public Store (IStoreListener listener, ConfigurationBuilder builder)
			{
				this.listener = listener;
				foreach (string id in builder.ids) {
					// Every product gets the fixed price $0.99, where Unity's store gives the
					// store's own localized price.
					products.all.Add (new Product { definition = new ProductDefinition { id = id }, metadata = new ProductMetadata { localizedPriceString = "$0.99" } });
				}
			}
			public void InitiatePurchase (Product product)
			{
				if (paid) {
					// The result is dropped, so a Pending answer is never handed over again here,
					// while Unity's store keeps such a purchase and calls ProcessPurchase again
					// later.
					listener.ProcessPurchase (new PurchaseEventArgs { purchasedProduct = product });
				} else {
					listener.OnPurchaseFailed (product, PurchaseFailureReason.PaymentDeclined);
				}
			}
		}
	}
}
