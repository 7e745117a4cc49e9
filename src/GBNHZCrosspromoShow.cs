/*
 * After loadTimer seconds of real time, unaffected by time scale, shows the crosspromo
 * interstitial, fetches the next one and removes itself.
 */
using UnityEngine;

public class GBNHZCrosspromoShow : MonoBehaviour
{
	public float loadTimer = 1f;
	
	void Start ()
	{
		
	}
	
	void Update()
	{
		loadTimer -= Time.unscaledDeltaTime;
		if (loadTimer < 0f)
		{
			Heyzap.HZInterstitialAd.ShowWithOptions(new Heyzap.HZShowOptions { Tag = "crosspromo" });
			Heyzap.HZInterstitialAd.Fetch ("crosspromo");
			Destroy(gameObject);	
		}
	}	
}
