// Stand-in for the Prime31 Google Play in-app billing plug-in (Google's store is not part of this
// project): a product as queryInventory lists it, with its price.
namespace Prime31
{
	public class GoogleSkuInfo
	{
		internal GoogleSkuInfo(string sku, string price)
		{
			productId = sku;
			this.price = price;
		}

		public string productId { get; private set; }

		public string price { get; private set; }
	}
}
