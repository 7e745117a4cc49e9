/*
 * Pulses a burn-out shader value on every child mesh renderer each frame.
 */
using UnityEngine;

public class F3DBurnoutExample : MonoBehaviour
{
    private MeshRenderer[] turretParts;
    private int BurnoutID;

    void Start()
    {
        BurnoutID = Shader.PropertyToID("_BurnOut");

        turretParts = GetComponentsInChildren<MeshRenderer>();
    }

    void Update()
    {
        for (int i = 0; i < turretParts.Length; ++i)
        {
            // Lerp clamps its factor, so the value runs from 0 to 1 and stays at 0 while the sine
            // is negative.
            turretParts[i].material.SetFloat(BurnoutID, Mathf.Lerp(0.0f, 2.0f, Mathf.Sin(Time.time) / 2));
        }
    }
}
