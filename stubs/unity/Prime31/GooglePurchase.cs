// Stand-in for the Prime31 Google Play in-app billing plug-in (Google's store is not part of this
// project): a purchase as the store reports it (the receipt JSON in Google's fields, and a signature
// that only the game server stand-in checks).
using System.Collections.Generic;
using LitJson;

namespace Prime31
{
	public class GooglePurchase
	{
		internal GooglePurchase(int order, string sku, string developerPayload)
		{
			productId = sku;
			originalJson = JsonMapper.ToJson(new Dictionary<string, object> {
				{ "orderId", "GPA.0000-0000-0000-" + order.ToString("D5") },
				{ "productId", sku },
				{ "purchaseTime", (long)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalMilliseconds },
				{ "purchaseState", 0 },
				{ "developerPayload", developerPayload ?? string.Empty },
				{ "purchaseToken", "standin-purchase-token-" + order },
			});
			signature = "STANDIN-SIGNATURE";
		}

		public string productId { get; private set; }

		public string originalJson { get; private set; }

		public string signature { get; private set; }
	}
}
