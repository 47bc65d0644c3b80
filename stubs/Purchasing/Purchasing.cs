// Stand-in for Unity IAP: the store lists the configured products; a purchase is declined unless a test approved it.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Purchasing
{
	/// <summary>
	/// Unlike Unity IAP's IStoreListener, this one has no OnInitializeFailed, since the stub's
	/// Initialize never fails.
	/// </summary>
	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}

	public interface IAppleExtensions
	{
		void RegisterPurchaseDeferredListener(Action<Product> callback);
	}

	public enum ProductType
	{
		Consumable,
		NonConsumable
	}

	/// <summary>
	/// Unity IAP also has Pending; with only Complete here, a purchase can never be left waiting
	/// for confirmation.
	/// </summary>
	public enum PurchaseProcessingResult
	{
		Complete
	}

	public enum InitializationFailureReason
	{
	}

	public enum PurchaseFailureReason
	{
		ProductUnavailable,
		PaymentDeclined
	}

	public class StandardPurchasingModule
	{
		private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance()
		{
			return instance;
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		/// <summary>
		/// The product type is dropped: Unity IAP keeps it on the ProductDefinition, while this
		/// stub stores only the id.
		/// </summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition(id));
			return this;
		}
	}

	public class ProductDefinition
	{
		internal ProductDefinition(string id)
		{
			this.id = id;
		}

		public string id { get; private set; }
	}

	// The store knows no prices: a listed product is priced 0 USD and titled with its id.
	public class ProductMetadata
	{
		public string localizedTitle { get; internal set; } = string.Empty;
		public string localizedDescription { get; internal set; } = string.Empty;
		public string isoCurrencyCode { get; internal set; } = "USD";
		public decimal localizedPrice { get; internal set; }
		public string localizedPriceString { get; internal set; } = "0.00";
	}

	public class Product
	{
		internal Product(ProductDefinition definition, bool availableToPurchase)
		{
			this.definition = definition;
			this.availableToPurchase = availableToPurchase;
			metadata = new ProductMetadata { localizedTitle = definition.id };
		}

		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get; private set; }
		public string transactionID { get; internal set; }
		public string receipt { get; internal set; }
	}

	public class ProductCollection
	{
		internal ProductCollection(Product[] all)
		{
			this.all = all;
		}

		public Product[] all { get; private set; }
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; private set; }
	}

	public static class UnityPurchasing
	{
		private static bool approveNext;
		private static int transactions;

		// Test switch, the only way to approve: the next purchase of a listed product is paid.
		internal static void ApproveNextPurchaseForTest()
		{
			approveNext = true;
		}

		internal static void Reset()
		{
			approveNext = false;
		}

		// Answers at once with the configured products.
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Controller controller = new Controller(listener, builder.products);
			listener.OnInitialized(controller, controller);
		}

		// Receipt format: "<store>|<product id>|<transaction id>|<purchase date, UTC, ISO 8601>",
		// store "GooglePlay" or "AppleAppStore"; Security.CrossPlatformValidator reads it back.
		internal static string Receipt(string store, string productId, string transactionId, DateTime date)
		{
			return store + "|" + productId + "|" + transactionId + "|" + date.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
		}

		private class Controller : IStoreController, IExtensionProvider, IAppleExtensions
		{
			private readonly IStoreListener listener;

			public Controller(IStoreListener listener, List<ProductDefinition> definitions)
			{
				this.listener = listener;
				List<Product> list = new List<Product>();
				foreach (ProductDefinition d in definitions) {
					list.Add(new Product(d, true));
				}
				products = new ProductCollection(list.ToArray());
			}

			public ProductCollection products { get; private set; }

			public void InitiatePurchase(string productId)
			{
				Host.Report("billing", "purchase " + productId);
				Product product = Array.Find(products.all, p => p.definition.id == productId);
				if (product == null) {
					listener.OnPurchaseFailed(new Product(new ProductDefinition(productId), false), PurchaseFailureReason.ProductUnavailable);
					return;
				}
				if (!approveNext) {
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					return;
				}
				approveNext = false;
				string store = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer ? "AppleAppStore" : "GooglePlay";
				// Transaction IDs run T1, T2, and so on for the whole process, because Reset
				// leaves the counter alone; a real store issues its own IDs.
				product.transactionID = "T" + (++transactions);
				product.receipt = Receipt(store, productId, product.transactionID, DateTime.UtcNow);
				// The result the listener returns is not read, unlike Unity IAP, which acts on it.
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			}

			public T GetExtension<T>()
			{
				return this is T ? (T)(object)this : default(T);
			}

			// Nothing is ever deferred.
			public void RegisterPurchaseDeferredListener(Action<Product> callback)
			{
			}
		}
	}
}
