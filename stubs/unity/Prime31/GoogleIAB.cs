// Stand-in for the Prime31 Google Play in-app billing plug-in (Google's store is not part of this
// project): init binds and reports billing supported; queryInventory lists the asked product ids
// (price "¥120") and the purchases not yet consumed; purchaseProduct answers unpaid
// (purchaseFailedEvent) unless a test set GoogleIAB.testPays = true, then it pays
// (purchaseCompleteAwaitingVerificationEvent, purchaseSucceededEvent); consumeProduct consumes an
// owned purchase. The events come on a later frame (EngineLoop.Later), as from the store.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class GoogleIAB
	{
		/// <summary>
		/// Set by a test: purchases pay. Off, every purchase fails unpaid.
		/// </summary>
		public static bool testPays = false;

		static List<GooglePurchase> owned = new List<GooglePurchase>();
		static int lastOrder = 0;

		public static void init(string publicKey)
		{
			EngineLoop.Later(() => GoogleIABManager.billingSupported());
		}

		public static void unbindService()
		{
		}

		public static void enableLogging(bool shouldEnable)
		{
		}

		public static void setAutoVerifySignatures(bool shouldVerify)
		{
		}

		public static void queryInventory(string[] skus)
		{
			List<GooglePurchase> purchases = new List<GooglePurchase>(owned);
			List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
			foreach (string sku in skus) {
				infos.Add(new GoogleSkuInfo(sku, "¥120"));
			}
			EngineLoop.Later(() => GoogleIABManager.queryInventorySucceeded(purchases, infos));
		}

		public static void purchaseProduct(string sku)
		{
			purchaseProduct(sku, string.Empty);
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			if (!testPays) {
				EngineLoop.Later(() => GoogleIABManager.purchaseFailed("Purchase failed: not paid", 1));
				return;
			}
			GooglePurchase purchase = new GooglePurchase(++lastOrder, sku, developerPayload);
			owned.Add(purchase);
			EngineLoop.Later(() => GoogleIABManager.purchaseSucceeded(purchase));
		}

		public static void consumeProduct(string sku)
		{
			GooglePurchase purchase = owned.Find(p => p.productId == sku);
			if (purchase == null) {
				EngineLoop.Later(() => GoogleIABManager.consumePurchaseFailed("Item not owned: " + sku));
				return;
			}
			owned.Remove(purchase);
			EngineLoop.Later(() => GoogleIABManager.consumePurchaseSucceeded(purchase));
		}

		public static void consumeProducts(string[] skus)
		{
			foreach (string sku in skus) {
				consumeProduct(sku);
			}
		}
	}
}
