using UnityEngine;

public class startGame : MonoBehaviour {

	public GameObject map;
	// Use this for initialization
	void Awake () {

	}


	void Start () {
	}

	// Update is called once per frame
	void Update () {
	
	}
	public void START(){
		// Replaces the current scene with the one at build index 1.
		Application.LoadLevel (1);

	}
}
