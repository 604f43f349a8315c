// Stand-in for the unity-admob plug-in (Google's ad service is not part of this project): an
// interstitial loads at once (onAdLoaded) and, when shown, closes at once (onAdClosed); both are logged.
// Banners are never shown.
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
			UnityEngine.Debug.Log("Admob: interstitial loaded");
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
			UnityEngine.Debug.Log("Admob: interstitial shown");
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
