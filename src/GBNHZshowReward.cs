/*
 * Loads and shows a rewarded ad for a button, then removes itself. Awake starts a 3.5 s real-time
 * countdown and fetches the ad; Update checks for an available ad once 1.5 s have passed and gives
 * up when the countdown reaches zero, telling the button's GBNHZbtnReward that loading has ended
 * in either case. When the ad hides, rewardType 0 adds 500 to the saved money and refreshes the
 * menu, while rewardType 1 asks the GameManager to double the money.
 */
using UnityEngine;
using System;

public class GBNHZshowReward : MonoBehaviour
{

		public GameObject btn;
		public int  rewardType;

		// Use this for initialization
		void Awake ()
		{
				loadtime = 3.5f;
				updatetime = 10000f;
				ShowReward ();
		}

		void Start ()
		{
				
				
				// The listener is registered in Start, after Awake's fetch but before Update can
				// show the ad, which waits at least 1.5 s.
				Heyzap.HZIncentivizedAd.AdDisplayListener myFancyListener = delegate (string adState, string adTag) {
						
						if (adState.Equals ("show")) {
								PauseOn ();
						}
						if (adState.Equals ("hide")) {
								PauseOff ();
								if(rewardType==0)
								{
									PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money") + 500);
									MenuManager.Instance.Display();
								}else if(rewardType==1)
								{
									FindObjectOfType<GameManager>().DoubleMoney();
									Debug.Log("!");
								}		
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
				
				Heyzap.HZIncentivizedAd.SetDisplayListener (myFancyListener);
		}
		private bool isPause = false;
		
		void PauseOn ()
		{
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

		private float t;
		private bool showOnEnable = true;
		private float loadtime = 3.5f;
		private float updatetime = 10000f;
		
		public void ShowReward ()
		{
				t = loadtime;
				Heyzap.HZIncentivizedAd.Fetch ();
		}
		
		// Update is called once per frame
		void Update ()
		{
				t -= Time.unscaledDeltaTime;
				if (t < 2) {
						if (t < 0) {
								btn.GetComponent<GBNHZbtnReward> ().EndLoading ();
								Destroy (this.gameObject);
						}
						if (Heyzap.HZIncentivizedAd.IsAvailable ()) {
								t = updatetime;
								Heyzap.HZIncentivizedAd.Show ();
								btn.GetComponent<GBNHZbtnReward> ().EndLoading ();
								Destroy (this.gameObject);

						}
				}

		}

}
