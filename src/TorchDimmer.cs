/*
 * Each torch joins a shared static list, and every frame dims its light by how close other torches
 * are on the horizontal plane, never below minIntensity. A torch whose root has a LocalPlayer also
 * turns hard shadows on for nearby torches, up to maxShadowedTorches in a shared list, and off
 * again once they leave range. Destroyed torches leave both lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class TorchDimmer : MonoBehaviour
{
    public Light TorchSource;
    private float baseIntensity;
    private bool isLocalPlayer;

    void Start()
    {
        allTorches.Add(this);
        baseIntensity = TorchSource.intensity;
        // GetComponent returns a Unity object, and its bool conversion is true only when the
        // component exists.
        isLocalPlayer = transform.root.GetComponent<LocalPlayer>();
        if (isLocalPlayer)
            TorchSource.shadows = LightShadows.Hard;
    }
    static List<TorchDimmer> allTorches = new List<TorchDimmer>();
    public float distanceMax = 5;
    public float intensityMultiplier = 1;
    public float minIntensity = 2;
    static int maxShadowedTorches = 7;
    static List<TorchDimmer> shadowedTorches = new List<TorchDimmer>();


    void OnDestroy()
    {
        allTorches.Remove(this);
        shadowedTorches.Remove(this);
    }


    void Update()
    {
        float intensity = baseIntensity;
        foreach (TorchDimmer other in allTorches)
        {
            if (other != this)
            {
                // Heights are projected out, so only horizontal distance counts.
                float distance = Vector3.Distance(Vector3.ProjectOnPlane(other.transform.position, Vector3.up), Vector3.ProjectOnPlane(transform.position, Vector3.up));
                if (distance < distanceMax)
                {
                    // With distanceMax 5 and intensityMultiplier 1, a torch 2 units away subtracts
                    // 3; the losses from several torches add up.
                    intensity = intensity - ((distanceMax - distance) * intensityMultiplier);
                    if (isLocalPlayer && !shadowedTorches.Contains(other) && shadowedTorches.Count < maxShadowedTorches)
                    {
                        shadowedTorches.Add(other);
                        other.TorchSource.shadows = LightShadows.Hard;
                    }
                }
                else if (isLocalPlayer && shadowedTorches.Contains(other))
                {
                    shadowedTorches.Remove(other);
                    other.TorchSource.shadows = LightShadows.None;
                }
            }
        }
        // This floor keeps crowded torches from reaching zero or negative intensity.
        intensity = Mathf.Max(minIntensity, intensity);
        TorchSource.intensity = intensity;
    }
}
