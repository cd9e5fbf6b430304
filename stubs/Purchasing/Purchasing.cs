// Stand-in for Unity IAP (namespace UnityEngine.Purchasing); not the real billing service.
// Initialize answers at once with a store that holds the products given to the builder. The store
// answers every purchase as unpaid (OnPurchaseFailed, PaymentDeclined) unless a test has set
// StoreStandIn.approvePurchases (internal: only the tests' assembly sees it); restoring finds nothing.
// Nothing else unlocks anything.
using System;
using System.Collections.Generic;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Program.Tests")]

namespace UnityEngine.Purchasing
{
	/// <summary>For tests only: whether the store approves purchases. False after every Host reset.</summary>
	internal static class StoreStandIn
	{
		internal static bool approvePurchases;

		static StoreStandIn()
		{
			Host.onReset += () => approvePurchases = false;
		}
	}

	public enum ProductType
	{
		NonConsumable,
	}

	public enum PurchaseProcessingResult
	{
		Complete,
	}

	public enum PurchaseFailureReason
	{
		PaymentDeclined,
	}

	public enum InitializationFailureReason
	{
	}

	public interface IPurchasingModule
	{
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance()
		{
			return instance;
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first)
		{
			return new ConfigurationBuilder();
		}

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

	public class ProductMetadata
	{
		/// <summary>The stand-in store has no price to report.</summary>
		public string localizedPriceString { get { return string.Empty; } }
	}

	public class Product
	{
		internal Product(ProductDefinition definition, ProductMetadata metadata)
		{
			this.definition = definition;
			this.metadata = metadata;
		}

		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		/// <summary>
		/// Every product counts as available in this stub, whereas in Unity IAP this depends on
		/// what the store reports for the product.
		/// </summary>
		public bool availableToPurchase { get { return true; } }
	}

	public class ProductCollection
	{
		readonly Product[] products;

		internal ProductCollection(Product[] products)
		{
			this.products = products;
		}

		public Product[] all { get { return products; } }

		public Product WithID(string id)
		{
			foreach (Product p in products)
			{
				if (p.definition.id == id)
					return p;
			}
			return null;
		}
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; private set; }
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public abstract class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			List<Product> products = new List<Product>();
			foreach (ProductDefinition d in builder.products)
				products.Add(new Product(d, new ProductMetadata()));
			Store store = new Store(listener, new ProductCollection(products.ToArray()));
			// OnInitialized is called before Initialize returns in this stub, unlike Unity IAP,
			// which initializes asynchronously and calls the listener later.
			listener.OnInitialized(store, store);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			readonly IStoreListener listener;

			internal Store(IStoreListener listener, ProductCollection products)
			{
				this.listener = listener;
				this.products = products;
			}

			public ProductCollection products { get; private set; }

			// Unpaid unless a test approves.
			public void InitiatePurchase(Product product)
			{
				// What ProcessPurchase returns is ignored here, whereas Unity IAP keeps a purchase
				// answered with Pending open until it is confirmed.
				if (StoreStandIn.approvePurchases)
					listener.ProcessPurchase(new PurchaseEventArgs(product));
				else
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}

			public T GetExtension<T>() where T : IStoreExtension
			{
				if (this is T)
					return (T)(object)this;
				return default(T);
			}

			// There is never anything to restore.
			public void RestoreTransactions(Action<bool> callback)
			{
				callback(false);
			}
		}
	}
}
