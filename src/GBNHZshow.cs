/*
 * Shows interstitial ads on a real-time countdown t: when t runs out and an ad is available, the
 * ad is shown and t restarts at updatetime, 120 s by default. A display listener pauses time and
 * mutes audio while an ad is up, then restores both and fetches the next ad when it hides. Show
 * only schedules an ad after loadtime, while ShowNow shows one at once if it is available.
 */
using UnityEngine;
using System;

public class GBNHZshow : MonoBehaviour
{

		private static GBNHZshow _instance;
		public static GBNHZshow Instance { get { if (_instance == null) { _instance = FindObjectOfType<GBNHZshow> (); } return _instance; } }
		public float t;
		private bool isPause = false;
		public bool showOnEnable = true;
		public float loadtime = 1f;
		public float updatetime = 120f;

		// Use this for initialization
		void Awake ()
		{
				Heyzap.HZInterstitialAd.AdDisplayListener myFancyListener = delegate (string adState, string adTag) {
						if (adState.Equals ("show")) {
								PauseOn ();
						}
						if (adState.Equals ("hide")) {
								PauseOff ();
								Heyzap.HZInterstitialAd.Fetch ();
						}
						if (adState.Equals ("click")) {
						}
						if (adState.Equals ("failed")) {
						}
						if (adState.Equals ("available")) {
						}
						if (adState.Equals ("fetch_failed")) {
						}
						if (adState.Equals ("audio_starting")) {
						}
						if (adState.Equals ("audio_finished")) {
						}
				};

				Heyzap.HZInterstitialAd.SetDisplayListener (myFancyListener);
		}


		void OnEnable ()
		{
				t = updatetime;
				if (showOnEnable) {
						Show ();
				}
				Heyzap.HZInterstitialAd.Fetch ();
		}
		void PauseOn ()
		{
				// Remembers that the game was already paused, so PauseOff can leave it paused
				// instead of resuming it.
				if (Time.timeScale == 0) {
						isPause = true;
				}
				Time.timeScale = 0;
				AudioListener.volume = 0;
		}
		void PauseOff ()
		{
				Time.timeScale = 1;
				if (isPause) {
						Time.timeScale = 0;
						isPause = false;
				}
				AudioListener.volume = 1;
		}

		public void Show ()
		{

				Debug.Log ("Show ADS");
				t = loadtime;

		}

		public void ShowNow ()
		{

				Debug.Log ("Show ADS");

				if (Heyzap.HZInterstitialAd.IsAvailable()) {
					t = updatetime;
					Heyzap.HZInterstitialAd.Show();
				}

		}

		// Update is called once per frame
		void Update ()
		{
				t -= Time.unscaledDeltaTime;
				if (t < 0) {
						if (Heyzap.HZInterstitialAd.IsAvailable ()) {
							t = updatetime;
							Heyzap.HZInterstitialAd.Show ();
						}
						// If no ad arrives within 1.2 × loadtime past zero, the wait restarts at
						// updatetime; with loadtime 1 that happens once t drops below -1.2.
						if (t < -loadtime * 1.2f) {
								t = updatetime;
						}
				}

		}
}
