using UnityEngine;

public class objectdestroyer : MonoBehaviour {
	float lifetime;
	// Use this for initialization
	void Start () {
		// The object removes itself half a second after Start.
		lifetime = 0.5f;
	}
	
	// Update is called once per frame
	void Update () {
		lifetime -= Time.deltaTime;
		if (lifetime <= 0)
			Destroy (gameObject);
	}
}
