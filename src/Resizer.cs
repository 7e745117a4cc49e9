/*
 * Keeps buttons in place relative to screen width by scaling each stored x by the screen aspect
 * over the design aspect w:h.
 */
using UnityEngine;

public class Resizer : MonoBehaviour {

	public GameObject[] btn;
	private Vector3[] vbtn;
	private float cw, ch, ck;
	public float w = 4, h = 3;
	private float k = 1;
	public void ResizeGUI(){
		
		k = w / h;

		cw = Screen.width;
		ch = Screen.height;
		ck = cw / ch;
		//кнопки

		for (int i = 0; i < btn.Length; i++) {
		// Scaling always starts from the Awake positions, so pressing U again doesn't compound. A
		// 4:3 design on a 16:9 screen scales x = 3 to 4.
		btn[i].transform.position = new Vector3 (vbtn[i].x*ck/k, vbtn[i].y, vbtn[i].z);
		}

	}

	public void Awake(){
		vbtn = new Vector3[btn.Length];
		for (int i = 0; i < btn.Length; i++) {
		vbtn[i] = btn[i].transform.position;
		}

		ResizeGUI ();
	}

	public void Update(){
		if (Input.GetKeyDown (KeyCode.U)) {
			ResizeGUI ();
		}

	}
}
