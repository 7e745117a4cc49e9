using UnityEngine;

public class init : MonoBehaviour {
	public GameObject go;
	// Use this for initialization
	void Start () {
		// Batches a spawned copy of go, so its static children must not move afterwards.
		StaticBatchingUtility.Combine(Instantiate(go));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
