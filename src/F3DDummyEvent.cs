/*
 * On start, sends OnSpawned to this object and its children without requiring a receiver.
 */
using UnityEngine;

public class F3DDummyEvent : MonoBehaviour
{
    void Start()
    {
        BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
    }
}
