// Stand-in for UnityEngine.Purchasing.UnityPurchasing (Unity IAP): a billing service that offers the products of stubs/Purchasing/catalogue.json and answers on a later frame; every purchase answers unpaid unless a test's own call approves the next one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
	public static class UnityPurchasing
	{
		// Answers with a product for each added id that the catalogue prices, or with
		// NoProductsAvailable when it prices none of them.
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			BillingService.Later(() => {
				Dictionary<string, ProductMetadata> catalogue = JsonSerializer.Deserialize<Dictionary<string, ProductMetadata>>(
					File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Purchasing", "catalogue.json")),
					new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip });
				Product[] products = builder.products
					.Where(d => catalogue.ContainsKey(d.id))
					.Select(d => new Product(d, catalogue[d.id]))
					.ToArray();
				if (products.Length == 0)
				{
					listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
					return;
				}
				listener.OnInitialized(new StoreController(listener, new ProductCollection(products)), new ExtensionProvider());
			});
		}

		// Test hook: the next purchase is paid for. Nothing else ever approves one.
		public static void ApproveNextPurchase()
		{
			BillingService.Instance.approveNextPurchase = true;
		}
	}

	internal class StoreController : IStoreController
	{
		private readonly IStoreListener listener;

		public ProductCollection products { get; private set; }

		internal StoreController(IStoreListener listener, ProductCollection products)
		{
			this.listener = listener;
			this.products = products;
		}

		public void InitiatePurchase(Product product)
		{
			bool paid = BillingService.Instance.approveNextPurchase;
			BillingService.Instance.approveNextPurchase = false;
			BillingService.Later(() => {
				if (paid)
				{
					product.hasReceipt = true;
					listener.ProcessPurchase(new PurchaseEventArgs(product));
				}
				else
				{
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				}
			});
		}
	}

	internal class ExtensionProvider : IExtensionProvider
	{
	}

	// The billing service's hidden object: holds the approval and answers calls on a later frame.
	internal class BillingService : Stubs.ServiceObject<BillingService>
	{
		internal bool approveNextPurchase;
	}
}
