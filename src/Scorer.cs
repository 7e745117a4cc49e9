/*
 * Shows this map's best distance and the next target when GameRegime is 2 and the map is bought;
 * otherwise it hides the text. The text refreshes each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scorer : MonoBehaviour {
	public int MapNumber;
	void OnEnable(){
		Activator ();
}
	public void Activator(){
		if (PlayerPrefs.GetInt ("GameRegime") == 2) {
			if (PlayerPrefs.GetInt ("BoughtMap" + MapNumber) == 1) {
				GetComponent<Text> ().enabled = true;
				// The first target is 1000; after that it is 100 past the best distance, so 1500
				// gives 1600.
				if (PlayerPrefs.GetInt ("maxdistance"+MapNumber)==0)
				GetComponent<Text> ().text = "Covered Distacne: " + PlayerPrefs.GetInt("maxdistance"+MapNumber).ToString() + "\n" + "Next Distance: " + (PlayerPrefs.GetInt ("maxdistance"+MapNumber) + 1000).ToString ();
				else
				GetComponent<Text> ().text = "Covered Distacne: " + PlayerPrefs.GetInt("maxdistance"+MapNumber).ToString() + "\n" + "Next Distance: " + (PlayerPrefs.GetInt ("maxdistance"+MapNumber) + 100).ToString ();

			} else {
				GetComponent<Text> ().enabled = false;
			}   
		} else {
			GetComponent<Text> ().enabled = false;
		}
		

	}
	
}
