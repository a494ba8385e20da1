// Stand-in for the OpenIAB billing plug-in, not the store. It answers unpaid: a purchase fails unless a
// test's own call has set paidForTests (internal: only tests/ see it). A paid purchase stays owned until consumed.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Tests")]

namespace OnePF
{
	public class Options
	{
		public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
	}

	public class Purchase
	{
		public string Sku;
		public override string ToString() => "purchase of " + Sku;
	}

	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}

	public static class OpenIABEventManager
	{
		public static Action billingSupportedEvent;
		public static Action<string> billingNotSupportedEvent;
		public static Action<string> queryInventoryFailedEvent;
		public static Action<Purchase> purchaseSucceededEvent;
		public static Action<int, string> purchaseFailedEvent;
		public static Action<Purchase> consumePurchaseSucceededEvent;
		public static Action<string> consumePurchaseFailedEvent;
		public static Action<string> transactionRestoredEvent;
		public static Action restoreSucceededEvent;
		public static Action<string> restoreFailedEvent;
	}

	public static class OpenIAB
	{
		static readonly HashSet<string> mapped = new HashSet<string>();
		static readonly HashSet<string> owned = new HashSet<string>();

		// stand-in only: set by a test's own call, by no start, setting or host command
		internal static bool paidForTests;

		public static void mapSku(string sku, string storeName, string storeSku) => mapped.Add(sku);

		public static void init(Options options) => OpenIABEventManager.billingSupportedEvent?.Invoke();

		public static void queryInventory(string[] skus)
		{
			Debug.Log("OpenIAB inventory: " + (owned.Count == 0 ? "nothing owned" : string.Join(", ", owned)));
		}

		public static void purchaseProduct(string sku)
		{
			if (!mapped.Contains(sku)) {
				OpenIABEventManager.purchaseFailedEvent?.Invoke(1, "unknown product " + sku);
			} else if (!paidForTests) {
				OpenIABEventManager.purchaseFailedEvent?.Invoke(1, "not paid");
			} else {
				owned.Add(sku);
				OpenIABEventManager.purchaseSucceededEvent?.Invoke(new Purchase { Sku = sku });
			}
		}

		public static void consumeProduct(Purchase purchase)
		{
			if (owned.Remove(purchase.Sku)) {
				OpenIABEventManager.consumePurchaseSucceededEvent?.Invoke(purchase);
			} else {
				OpenIABEventManager.consumePurchaseFailedEvent?.Invoke(purchase.Sku + " is not owned");
			}
		}
	}
}
