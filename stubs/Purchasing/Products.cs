// Stand-in for the Unity IAP product and listener types (Unity IAP): what the billing service offers and how it answers.
using System;
using System.Text.Json.Serialization;

namespace UnityEngine.Purchasing
{
	/// <summary>
	/// Only Consumable exists in this stub; Unity IAP also defines NonConsumable and Subscription.
	/// </summary>
	public enum ProductType
	{
		Consumable
	}

	public enum InitializationFailureReason
	{
		AppNotKnown,
		NoProductsAvailable
	}

	public enum PurchaseFailureReason
	{
		PaymentDeclined,
		UserCancelled
	}

	/// <summary>
	/// Only Complete exists here; Unity IAP also has Pending, for purchases that are finished
	/// later.
	/// </summary>
	public enum PurchaseProcessingResult
	{
		Complete
	}

	public interface IExtensionProvider
	{
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public ProductType type { get; private set; }

		internal ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
		}
	}

	// One catalogue entry: stubs/Purchasing/catalogue.json maps each product id to one of these.
	public class ProductMetadata
	{
		[JsonInclude] public string localizedTitle { get; private set; }
		[JsonInclude] public decimal localizedPrice { get; private set; }
		[JsonInclude] public string isoCurrencyCode { get; private set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool hasReceipt { get; internal set; }

		internal Product(ProductDefinition definition, ProductMetadata metadata)
		{
			this.definition = definition;
			this.metadata = metadata;
		}
	}

	public class ProductCollection
	{
		public Product[] all { get; private set; }

		internal ProductCollection(Product[] all)
		{
			this.all = all;
		}

		public Product WithID(string id)
		{
			return Array.Find(all, p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}
	}
}
