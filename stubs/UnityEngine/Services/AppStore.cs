// Stand-in for the app store (Unity IAP): prices come from the game's own product list; every purchase
// answers unpaid unless a test's own call sets it paid; restore finds nothing.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public class Product
	{
		public string id;
		public ProductType type;
		public string localizedPriceString;
	}

	public static class AppStore
	{
		static readonly Dictionary<string, Product> products = new Dictionary<string, Product>();
		static readonly HashSet<string> receipts = new HashSet<string>();
		static bool answerPaid;

		public static void Initialize(IEnumerable<(string id, ProductType type, decimal price)> productList)
		{
			products.Clear();
			foreach ((string id, ProductType type, decimal price) in productList)
				products[id] = new Product { id = id, type = type, localizedPriceString = "$" + price.ToString("0.00", CultureInfo.InvariantCulture) };
		}

		public static Product GetProduct(string id)
		{
			return products[id];
		}

		public static bool HasReceipt(string id)
		{
			return receipts.Contains(id);
		}

		// onResult gets whether the purchase was paid.
		public static void Purchase(string id, Action<Product, bool> onResult)
		{
			Product product = products[id];
			Debug.Log("AppStore purchase " + id + ": " + (answerPaid ? "paid" : "unpaid"));
			if (answerPaid && product.type != ProductType.Consumable)
				receipts.Add(id);
			onResult(product, answerPaid);
		}

		public static void RestoreTransactions(Action<List<Product>> onRestored)
		{
			Debug.Log("AppStore restore: nothing to restore");
			onRestored(new List<Product>());
		}

		// For tests only: the next purchases answer paid (or unpaid again); false also forgets the receipts.
		public static void SetPaidForTests(bool paid)
		{
			answerPaid = paid;
			if (!paid)
				receipts.Clear();
		}
	}
}
