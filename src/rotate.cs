using UnityEngine;

public class rotate : MonoBehaviour {

	public float speed;
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Turns one degree about z per frame, so the spin rate follows the frame rate.
		transform.localEulerAngles += new Vector3 (0, 0, 1);
	}
}
