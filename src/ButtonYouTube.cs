/*
 * Opens a fixed YouTube channel page when OpenUrlYouTube is called.
 */
using UnityEngine;

public class ButtonYouTube : MonoBehaviour {

	public void OpenUrlYouTube() {Application.OpenURL("https://www.youtube.com/channel/UC0000000000000000000000?sub_confirmation=1");}
	

}
