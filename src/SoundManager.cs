/*
 * Starts the engine clip and, every frame, sets its pitch from the player car's speed against the
 * current car's stored top speed. Sound(2) stops the engine, plays the crash clip once and
 * restarts the engine.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	private static SoundManager _instance;

	public static SoundManager Instance
	{
		get{
			if (_instance == null)
			{
				_instance = FindObjectOfType <SoundManager> ();
			}
			return _instance;
		}
	}
	
	public AudioClip carSound;
	public AudioClip ccrashSound;
	public AudioClip Boom;
	AudioSource aud;
	float maxSpeed;
	void Start () {
		aud = GetComponent<AudioSource> ();
		aud.clip = carSound;
		aud.Play ();
		maxSpeed = PlayerPrefs.GetInt("MaxSpeedCar"+PlayerPrefs.GetInt ("currCar"));
	}

	public void Sound(int i){
		if (i == 2) {
			aud.Stop ();
			aud.PlayOneShot(ccrashSound);
			aud.Play ();
		}
		if (i == 3) {
			aud.Stop ();
			aud.Play (3);
		}
	}
	void Motor(){
		// Pitch updates only below top speed and rises from 0.5. At half of top speed it is 0.5 +
		// 25/30 ≈ 1.33.
		if(PlayerCarController.Instance.speed*50/maxSpeed <50)
		aud.pitch = 0.5f + PlayerCarController.Instance.speed * 50 / maxSpeed/30;
	}

	public void StopSound(){
		aud.Stop ();
	}
	// Update is called once per frame
	void Update () {
		Motor ();
			
	}
}
