using UnityEngine;

public class GBNHZinit : MonoBehaviour
{
		public bool testAds = false;
	
		void Start ()
		{
				#if UNITY_ANDROID
				Heyzap.HeyzapAds.start ("YOUR_HEYZAP_ANDROID_PUBLISHER_ID", 1);
				#endif
				#if UNITY_IPHONE
				Heyzap.HeyzapAds.start ("YOUR_HEYZAP_IOS_PUBLISHER_ID", 1);
		#endif
				Debug.Log ("HEYZAP IS LOADED");
				if (testAds) {
						Heyzap.HeyzapAds.ShowMediationTestSuite ();
				}

				Heyzap.HZInterstitialAd.Fetch ();
		}
}
