/*
 * Scrolls a backdrop toward negative z at 1000 units per second; past -2150 it wraps to +2150 with
 * a random rotation and a random uniform scale from 200 to below 800.
 */
using System;
using UnityEngine;

public class F3DNebula : MonoBehaviour
{
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        transform.position -= Vector3.forward * Time.deltaTime * 1000;

        if (transform.position.z < -2150)
        {
            Vector3 pos = transform.position;
            pos.z = 2150;
            transform.position = pos;
            transform.rotation = UnityEngine.Random.rotation;
            transform.localScale = new Vector3(1,1,1) * UnityEngine.Random.Range(200, 800);
        }
	}
}
