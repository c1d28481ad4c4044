/*
 * Every half second, once the ApplicationController singleton exists and reports no loading
 * streamers, the component checks each registered FMODAudioZone whose BFEJACONCLA is set against
 * this object's transform. Zones entered are started and added to audioZonePlaying; zones left are
 * stopped and removed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayerAudioController : MonoBehaviour
{
    // --- Private variables ---------------------------------------------------

    private readonly float checkInterval = 0.5f;

    private DateTime lastCheckDate = DateTime.MaxValue;

    private static DayNightCycle dayNightCycle;

    private float nextCheckTime;


    // --- Public variables ---------------------------------------------------

    public List<FMODAudioZone> audioZonePlaying = new List<FMODAudioZone>();


    // --- Other variables ---------------------------------------------------

    private bool isFirstCheck = true;


    // --- Methods ---------------------------------------------------

    void Start()
    {

    }


    void Update()
    {
        // nextCheckTime starts at zero, so the first check runs on the first frame that passes the
        // loading test. While streamers load, the timer is not advanced, so checking resumes as
        // soon as loading ends.
        if (Time.time >= nextCheckTime && GameObjectSingleton<ApplicationController>.Instance != null && GameObjectSingleton<ApplicationController>.Instance.CountLoadingStreamers() == 0)
        {
            if (dayNightCycle == null)
            {
                dayNightCycle = FindObjectOfType<DayNightCycle>();
            }
            foreach (var zone in FMODAudioZone.MapFMODAudioZones)
            {
                if (zone.BFEJACONCLA)
                {
                    // HIJCNDDLEDH decides between start and stop, so staying inside a zone across
                    // checks neither restarts it nor adds it to the list twice.
                    if (zone.IsInside(this.transform) && !zone.HIJCNDDLEDH)
                    {
                        zone.StartPlaying();
                        audioZonePlaying.Add(zone);
                    }
                    else if (!zone.IsInside(this.transform) && zone.HIJCNDDLEDH)
                    {
                        zone.StopPlaying();
                        audioZonePlaying.Remove(zone);
                    }
                }
            }
            // For example, a check at 3.2 seconds schedules the next one at 3.7.
            nextCheckTime = Time.time + checkInterval;
        }
    }
}
