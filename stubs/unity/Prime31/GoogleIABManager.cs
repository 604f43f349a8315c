// Stand-in for the Prime31 Google Play in-app billing plug-in (Google's store is not part of this
// project): the plug-in's store events; GoogleIAB raises them at the next frame (EngineLoop.Later).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class GoogleIABManager : MonoBehaviour
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void billingSupported()
		{
			if (billingSupportedEvent != null) {
				billingSupportedEvent();
			}
		}

		/// <summary>
		/// In this stub, GoogleIAB calls these methods with ready-made objects; the Prime31 manager
		/// instead gets each store answer as one string from native code through UnitySendMessage
		/// and parses it.
		/// </summary>
		internal static void queryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
		{
			if (queryInventorySucceededEvent != null) {
				queryInventorySucceededEvent(purchases, skus);
			}
		}

		internal static void purchaseSucceeded(GooglePurchase purchase)
		{
			if (purchaseCompleteAwaitingVerificationEvent != null) {
				purchaseCompleteAwaitingVerificationEvent(purchase.originalJson, purchase.signature);
			}
			if (purchaseSucceededEvent != null) {
				purchaseSucceededEvent(purchase);
			}
		}

		internal static void purchaseFailed(string error, int response)
		{
			if (purchaseFailedEvent != null) {
				purchaseFailedEvent(error, response);
			}
		}

		internal static void consumePurchaseSucceeded(GooglePurchase purchase)
		{
			if (consumePurchaseSucceededEvent != null) {
				consumePurchaseSucceededEvent(purchase);
			}
		}

		internal static void consumePurchaseFailed(string error)
		{
			if (consumePurchaseFailedEvent != null) {
				consumePurchaseFailedEvent(error);
			}
		}
	}
}
