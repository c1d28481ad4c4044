using System.Collections.Generic;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;

/// <summary>
/// An ambience zone of the map: its FMOD event plays while the player is inside the zone's box (its collider's
/// bounds, or the object's position and scale without one). PlayerAudioController starts and stops it.
/// </summary>
public class FMODAudioZone : MonoBehaviour
{
    private static readonly List<FMODAudioZone> zones = new List<FMODAudioZone>();

    public static IEnumerable<FMODAudioZone> MapFMODAudioZones => zones;

    public string EventPath;

    private EventInstance eventInstance;

    /// <summary>The zone takes part: active, enabled and with an event to play.</summary>
    public bool BFEJACONCLA => isActiveAndEnabled && !string.IsNullOrEmpty(EventPath);

    /// <summary>The zone's event is playing.</summary>
    public bool HIJCNDDLEDH { get; private set; }

    private void Awake()
    {
        zones.Add(this);
    }

    public bool IsInside(Transform target)
    {
        Collider zoneCollider = GetComponent<Collider>();
        Bounds zone = zoneCollider != null ? zoneCollider.bounds : new Bounds(transform.position, transform.lossyScale);
        return zone.Contains(target.position);
    }

    public void StartPlaying()
    {
        eventInstance = RuntimeManager.CreateInstance(EventPath);
        RuntimeManager.AttachInstanceToGameObject(eventInstance, transform, null);
        eventInstance.start();
        HIJCNDDLEDH = true;
    }

    public void StopPlaying()
    {
        if (eventInstance.isValid())
        {
            eventInstance.stop(STOP_MODE.ALLOWFADEOUT);
            RuntimeManager.DetachInstanceFromGameObject(eventInstance);
            eventInstance.release();
        }
        HIJCNDDLEDH = false;
    }

    /// <summary>Stops the zone and drops it from the map's zones; ClientObjectManager calls it before a deferred destroy.</summary>
    public void OnDestroy()
    {
        StopPlaying();
        zones.Remove(this);
    }
}
