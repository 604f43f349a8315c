// Stand-in for the unity-admob plug-in (Google's ad service is not part of this project): the event
// names passed to the handlers.
namespace admob
{
	public class AdmobEvent
	{
		public const string onAdLoaded = "onAdLoaded";
		public const string onAdFailedToLoad = "onAdFailedToLoad";
		public const string onAdOpened = "onAdOpened";
		public const string onAdClosed = "onAdClosed";
		public const string onAdLeftApplication = "onAdLeftApplication";
		public const string adViewWillDismissScreen = "adViewWillDismissScreen";
	}
}
