// Stand-in for the unity-admob plug-in (Google's ad service is not part of this project): an
// interstitial loads at once (onAdLoaded) and, when shown, closes at once (onAdClosed). Banners are
// never shown.
namespace admob
{
	public delegate void AdmobEventHandler(string eventName, string msg);

	public class Admob
	{
		static Admob instance;
		bool interstitialReady = false;

		public event AdmobEventHandler bannerEventHandler;
		public event AdmobEventHandler interstitialEventHandler;

		public static Admob Instance()
		{
			if (instance == null) {
				instance = new Admob();
			}
			return instance;
		}

		public void initAdmob(string bannerID, string fullID)
		{
		}

		public void loadInterstitial()
		{
			interstitialReady = true;
			fire(AdmobEvent.onAdLoaded);
		}

		public bool isInterstitialReady()
		{
			return interstitialReady;
		}

		public void showInterstitial()
		{
			if (!interstitialReady) {
				return;
			}
			interstitialReady = false;
			fire(AdmobEvent.onAdClosed);
		}

		void fire(string eventName)
		{
			if (interstitialEventHandler != null) {
				interstitialEventHandler(eventName, string.Empty);
			}
		}
	}
}
