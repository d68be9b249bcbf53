// Stand-in for Unity IAP (UnityEngine.Purchasing), the app store: initialising answers a frame later
// with the products added (available, no store prices), and every purchase is answered unpaid
// (PaymentDeclined) a frame later. Nothing here approves a purchase; only a test may, by calling
// the listener's ProcessPurchase itself.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	/// <summary>
	/// Initialize hands the builder's products to one Store that acts as both controller and
	/// extension provider, and calls the listener back through a handler that unhooks itself from
	/// Engine.FrameUpdate after one run.
	/// </summary>
	public enum ProductType { Consumable, NonConsumable }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PaymentDeclined, DuplicateTransaction }
	public enum InitializationFailureReason { PurchasingUnavailable }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider
	{
	}

	public class ProductDefinition
	{
		public string id { get; internal set; }
		public string storeSpecificId { get { return id; } }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get { return null; } }
		public decimal localizedPrice { get { return 0; } }
		public string isoCurrencyCode { get { return null; } }
	}

	public class Product
	{
		public Product(string id)
		{
			definition = new ProductDefinition { id = id };
		}

		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; } = new ProductMetadata();
		public bool availableToPurchase { get { return true; } }
	}

	public class ProductCollection
	{
		internal readonly List<Product> m_Products = new List<Product>();

		public Product WithID(string id)
		{
			return m_Products.Find(p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; private set; }
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> m_Products = new List<Product>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			// The product type is dropped here; in Unity IAP a product's definition keeps it.
			m_Products.Add(new Product(id));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		class Store : IStoreController, IExtensionProvider
		{
			internal IStoreListener m_Listener;
			public ProductCollection products { get; } = new ProductCollection();

			public void InitiatePurchase(Product product)
			{
				NextFrame(() => m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
			}
		}

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store { m_Listener = listener };
			store.products.m_Products.AddRange(builder.m_Products);
			NextFrame(() => listener.OnInitialized(store, store));
		}

		static void NextFrame(System.Action action)
		{
			System.Action once = null;
			once = () =>
			{
				Engine.FrameUpdate -= once;
				action();
			};
			Engine.FrameUpdate += once;
		}
	}
}
