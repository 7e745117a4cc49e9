// Stand-in for the Flurry analytics plug-in (an outside service): it logs each event.
using UnityEngine;

public class LANRIDORFlurry : MonoBehaviour
{
    public void pSetEventStr(string eventName)
    {
        Debug.Log("Flurry event: " + eventName);
    }
}
