/*
 * Each frame, shows btn1 and btn2 while any object in menu is active and hides them when none is.
 * SetActive is called only when a state must change.
 */
using UnityEngine;

public class ShowHide : MonoBehaviour {

	public GameObject[] menu;
	public GameObject btn1, btn2;
	bool anyShown;
	int i;
	// Update is called once per frame
	void Update () {
		anyShown = false;
		foreach(GameObject g in menu){
			if(g.activeSelf){
				anyShown = true;
			}
		}
		if(anyShown){
			if(!btn1.activeSelf){
				btn1.SetActive(true);
			}
			if(!btn2.activeSelf){
				btn2.SetActive(true);
			}
		}
		else{
			if(btn1.activeSelf){
				btn1.SetActive(false);
			}
			if(btn2.activeSelf){
				btn2.SetActive(false);
			}
		}
	}
}
