// Stand-in for the Unity IAP configuration types (Unity IAP): the purchasing module, the builder that lists the products to offer, and their store ids.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule
	{
	}
}

namespace UnityEngine.Purchasing
{
	public class StandardPurchasingModule : IPurchasingModule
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

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		// An id added twice is offered once.
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			if (!products.Exists(p => p.id == id))
			{
				products.Add(new ProductDefinition(id, type));
			}
			return this;
		}
	}

	// Store name -> the product's id in that store.
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		private readonly Dictionary<string, string> ids = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores)
			{
				ids[store] = id;
			}
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
		{
			return ids.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
