// Stand-in for Unity IAP (namespaces UnityEngine.Purchasing and UnityEngine.Purchasing.Security).
// The store initializes with the products the code configures, each with its own price, and
// answers every purchase unpaid (OnPurchaseFailed). Only a test may make it answer paid, through
// UnityPurchasing.AnswerPaidForTest. The receipt validator has no store key: it refuses every
// receipt, and the tangle classes hold no data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending
	}

	public enum InitializationFailureReason
	{
	}

	public enum PurchaseFailureReason
	{
		PaymentDeclined
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void ConfirmPendingPurchase(Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}

	public interface IAppleExtensions
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IGooglePlayConfiguration
	{
		void SetPublicKey(string key);
	}

	public class AppleAppStore
	{
		public const string Name = "AppleAppStore";
	}

	public class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	/// <summary>A product's ids in the stores; the first id is the one the store sells.</summary>
	public class IDs : IEnumerable
	{
		private List<string> ids = new List<string>();

		public void Add(string id, params string[] stores)
		{
			ids.Add(id);
		}

		public IEnumerator GetEnumerator()
		{
			return ids.GetEnumerator();
		}
	}

	public class ProductDefinition
	{
		internal ProductDefinition(string id, string storeSpecificId)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
		}

		internal string id { get; }
		public string storeSpecificId { get; }
	}

	public class ProductMetadata
	{
		internal ProductMetadata(decimal localizedPrice)
		{
			this.localizedPrice = localizedPrice;
		}

		public decimal localizedPrice { get; }
		public string localizedPriceString { get { return "¥" + localizedPrice; } }
		public string isoCurrencyCode { get { return "JPY"; } }
	}

	public class Product
	{
		internal Product(ProductDefinition definition, ProductMetadata metadata, string receipt, string transactionID)
		{
			this.definition = definition;
			this.metadata = metadata;
			this.receipt = receipt;
			this.transactionID = transactionID;
		}

		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; }
		public bool availableToPurchase { get { return true; } }
		public string receipt { get; }
		public string transactionID { get; }
		public bool hasReceipt { get { return receipt != null; } }
	}

	public class ProductCollection
	{
		internal List<Product> list = new List<Product>();

		public Product[] all
		{
			get { return list.ToArray(); }
		}

		public Product WithID(string id)
		{
			return list.FirstOrDefault(p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; }
	}

	public class ConfigurationBuilder
	{
		internal Store store = new Store();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public T Configure<T>()
		{
			return (T)(object)store;
		}

		public void AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// Each product is priced by its place in the configuration: ¥100, ¥200, ...
			string storeSpecificId = storeIDs.Cast<string>().First();
			ProductMetadata metadata = new ProductMetadata(100m * (store.products.list.Count + 1));
			store.products.list.Add(new Product(new ProductDefinition(id, storeSpecificId), metadata, null, null));
		}
	}

	public class UnityPurchasing
	{
		/// <summary>
		/// Test-only switch, off by default: while it is on, a purchase answers paid (ProcessPurchase
		/// with a product that has a receipt and a transaction id) instead of OnPurchaseFailed.
		/// </summary>
		public static bool AnswerPaidForTest;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			builder.store.listener = listener;
			Debug.Log("Store initialized with " + builder.store.products.list.Count + " products");
			listener.OnInitialized(builder.store, builder.store);
		}
	}

	/// <summary>The store, its Apple extensions and its Google Play configuration in one.</summary>
	internal class Store : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayConfiguration
	{
		private static int transactions;

		internal IStoreListener listener;

		public ProductCollection products { get; } = new ProductCollection();

		public void InitiatePurchase(Product product)
		{
			if (!UnityPurchasing.AnswerPaidForTest)
			{
				Debug.Log("Purchase declined: " + product.definition.id);
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			transactions++;
			string transactionID = "test-transaction-" + transactions;
			Debug.Log("Purchase paid (test): " + product.definition.id + " " + transactionID);
			Product paid = new Product(product.definition, product.metadata, "test receipt " + transactionID, transactionID);
			listener.ProcessPurchase(new PurchaseEventArgs(paid));
		}

		public void ConfirmPendingPurchase(Product product)
		{
			Debug.Log("Purchase confirmed: " + product.definition.id + " " + product.transactionID);
		}

		public T GetExtension<T>()
		{
			return (T)(object)this;
		}

		public void RestoreTransactions(Action<bool> callback)
		{
			Debug.Log("Restore: nothing to restore");
			callback(false);
		}

		public void SetPublicKey(string key)
		{
		}
	}
}

namespace UnityEngine.Purchasing.Security
{
	public interface IPurchaseReceipt
	{
		string productID { get; }
		DateTime purchaseDate { get; }
		string transactionID { get; }
	}

	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string message) : base(message)
		{
		}
	}

	/// <summary>Checks receipts against the store keys, which it does not have: it refuses.</summary>
	public class CrossPlatformValidator
	{
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
		{
		}

		public IPurchaseReceipt[] Validate(string receipt)
		{
			throw new IAPSecurityException("No store key to verify the receipt");
		}
	}

	public class GooglePlayTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}

	public class AppleTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}
}
