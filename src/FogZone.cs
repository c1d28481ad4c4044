/*
 * Drives the GlobalFog image effect on the active camera from a shared list of zones, given the
 * player position. Each enabled zone adds itself to a static list. UpdateFog asks every zone for
 * its weight at that position and keeps the two highest-priority zones whose weight is above zero.
 * It then either copies one zone's fog settings onto the active GlobalFog or blends the two.
 * Fallback settings come from the main camera's GlobalFog the first time it is found. Zones
 * flagged for time of day take their settings from curves evaluated at the day-night cycle's
 * current time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class FogZone : EffectZone
{
    /// <summary>
    /// Filled in OnEnable, which skips a zone already in the list.
    /// </summary>
    public static List<FogZone> FogZones = new List<FogZone>();
    /// <summary>
    /// Rebuilt on each UpdateZoneWeights call. It holds only zones with a weight above zero, in
    /// FogZones order, and that order settles ties in priority.
    /// </summary>
    public static List<ZoneWeight> CurZoneWeights = new List<ZoneWeight>();
    /// <summary>
    /// Shared by all zones. It stays null until the main camera has a GlobalFog, and while it is
    /// null UpdateFog returns without changing anything.
    /// </summary>
    protected static FogSettings defaultSettings = null;

    /// <summary>
    /// Built once in OnEnable from the day, sunset and night settings, so later edits to those
    /// settings take effect only after the zone is enabled again.
    /// </summary>
    private FogBlendCurves _timeOfDaySettings;
    /// <summary>
    /// Null until a time-of-day update runs while a cycle exists. After that the same instance is
    /// overwritten in place on each update.
    /// </summary>
    private FogSettings _timeOfDayFogSettings;

    public FogSettings FogSettings;

    /// <summary>
    /// Decides which two zones are picked; weight plays no part in the choice. Higher priority
    /// wins, and on a tie the zone earlier in CurZoneWeights is kept.
    /// </summary>
    public int Priority = 0;
    /// <summary>
    /// When true, the zone's fog comes from the day, sunset and night curves and FogSettings is
    /// ignored.
    /// </summary>
    [SerializeField]
    private bool UseTimeOfDay = false;
    
    public FogSettings DayFogSettings;

    public FogSettings SunsetFogSettings;

    public FogSettings NightFogSettings;

    public FogBlendCurves CurveSettings
    {
        get { return _timeOfDaySettings; }
    }

    public FogSettings CurrentSettings
    {
        get { return _timeOfDayFogSettings; }
    }

    protected void OnEnable()
    {
        base.Start();
        _timeOfDaySettings = new FogBlendCurves(DayFogSettings, SunsetFogSettings, NightFogSettings);
        if (!FogZones.Contains(this))
            FogZones.Add(this);
    }

    #region FogShit

    public static void UpdateZoneWeights(Vector3 playerPos)
    {
        CurZoneWeights.Clear();
        foreach (FogZone zone in FogZones)
        {
            float weight = zone.GetZoneWeight(playerPos);
            if (weight > 0)
                CurZoneWeights.Add(new ZoneWeight { Zone = zone, Weight = weight });
        }
    }

    /// <summary>
    /// While flying, this is the fly camera's fog. If that fog was never found it is null, and
    /// UpdateFog then skips applying settings.
    /// </summary>
    protected static GlobalFog ActiveGlobalFog
    {
        get { return !FlyCameraToggle.IsFlying ? cachedCameraFog : cachedFlyCameraFog; }
    }

    protected static GlobalFog cachedCameraFog;

    protected static GlobalFog cachedFlyCameraFog;

    public static void UpdateFog(Vector3 playerPos)
    {
        if (cachedCameraFog == null)
        {
            cachedCameraFog = Camera.main.GetComponent<GlobalFog>();
        }

        if (defaultSettings == null)
        {
            if (cachedCameraFog != null)
            {
                defaultSettings = new FogSettings
                {
                    FogColor = cachedCameraFog.globalFogColor,
                    GlobalDensity = cachedCameraFog.globalDensity,
                    Height = cachedCameraFog.height,
                    HeightScale = cachedCameraFog.heightScale,
                    StartDistance = cachedCameraFog.startDistance
                };
            }

            // The fly camera is looked up only in calls made before the defaults exist.
            if (FlyCamera.Instance != null)
            {
                cachedFlyCameraFog = FlyCamera.Instance.GetComponent<GlobalFog>();
            }
        }

        if (defaultSettings == null)
            return;

        UpdateZoneWeights(playerPos);

        ZoneWeight maxWeight1 = null;
        ZoneWeight maxWeight2 = null;

        // Example with priorities 1, 3, 2 in list order: 1 becomes first, 3 replaces it and pushes
        // 1 to second, and 2 does not beat 3 but does beat 1. The result is 3 first and 2 second.
        foreach (ZoneWeight weight in CurZoneWeights)
        {
            if (maxWeight1 == null || weight.Zone.Priority > maxWeight1.Zone.Priority)
            {
                if (maxWeight1 != null)
                    maxWeight2 = maxWeight1;

                maxWeight1 = weight;
            }
            else if (maxWeight2 == null || weight.Zone.Priority > maxWeight2.Zone.Priority)
            {
                maxWeight2 = weight;
            }
        }

        GlobalFog globalFog = ActiveGlobalFog;
        if (globalFog != null)
        {
            // A missing zone counts as the defaults with weight 0. With no zones at all, both
            // weights are 0, so the equal-weight branch applies the defaults.
            FogSettings zoneTarget1 = defaultSettings;
            float zone1Weight = 0f;
            if (maxWeight1 != null)
            {
                // Time-of-day settings are refreshed right before use, so they follow the cycle
                // only while the zone is one of the two chosen. Until a cycle has set them, the
                // zone counts as the defaults.
                if (maxWeight1.Zone.UseTimeOfDay)
                {
                    maxWeight1.Zone.UpdateTimeOfDayFogSettings();
                    zoneTarget1 = maxWeight1.Zone.CurrentSettings ?? defaultSettings;
                }
                else
                {
                    zoneTarget1 = maxWeight1.Zone.FogSettings;
                }
                zone1Weight = maxWeight1.Weight;
            }

            FogSettings zoneTarget2 = defaultSettings;
            float zone2Weight = 0;
            if (maxWeight2 != null)
            {
                if (maxWeight2.Zone.UseTimeOfDay)
                {
                    maxWeight2.Zone.UpdateTimeOfDayFogSettings();
                    zoneTarget2 = maxWeight2.Zone.CurrentSettings ?? defaultSettings;
                }
                else
                {
                    zoneTarget2 = maxWeight2.Zone.FogSettings;
                }
                zone2Weight = maxWeight2.Weight;
            }

            FogSettings overrideSettings = null;
            // Equal weights pick the first target outright. For example, 0.5 and 0.5 apply zone
            // 1's settings with no blend.
            if (zone1Weight == zone2Weight || zoneTarget1.Equals(zoneTarget2) || (zone1Weight == 1f && zone2Weight == 0f))
            {
                overrideSettings = zoneTarget1;
            }
            else if (zone1Weight == 0f && zone2Weight == 1f)
            {
                overrideSettings = zoneTarget2;
            }

            if (overrideSettings == null)
            {
                // Each value moves from the second target toward the first by zone1Weight alone,
                // clamped to 0..1, and zone2Weight is not used. For example, with zone1Weight 0.25
                // each value is 75% second target and 25% first.
                globalFog.startDistance = Mathf.Lerp(zoneTarget2.StartDistance, zoneTarget1.StartDistance, zone1Weight);
                globalFog.globalDensity = Mathf.Lerp(zoneTarget2.GlobalDensity, zoneTarget1.GlobalDensity, zone1Weight);
                globalFog.heightScale = Mathf.Lerp(zoneTarget2.HeightScale, zoneTarget1.HeightScale, zone1Weight);
                globalFog.height = Mathf.Lerp(zoneTarget2.Height, zoneTarget1.Height, zone1Weight);
                globalFog.globalFogColor = Color.Lerp(zoneTarget2.FogColor, zoneTarget1.FogColor, zone1Weight);

                // While blending, the render path follows the first, higher-priority target.
                UpdateRenderPath(zoneTarget1);
            }
            else
            {
                globalFog.startDistance = overrideSettings.StartDistance;
                globalFog.globalDensity = overrideSettings.GlobalDensity;
                globalFog.heightScale = overrideSettings.HeightScale;
                globalFog.height = overrideSettings.Height;
                globalFog.globalFogColor = overrideSettings.FogColor;

                UpdateRenderPath(overrideSettings);
            }
        }
    }

    /// <summary>
    /// With no cycle present this returns and leaves the previous values in place. If no update has
    /// run yet, the values stay null and UpdateFog falls back to the defaults.
    /// </summary>
    public void UpdateTimeOfDayFogSettings()
    {
        if (DayNightCycle.Instance == null)
            return;

        if (_timeOfDayFogSettings == null)
            _timeOfDayFogSettings = new FogSettings();

        _timeOfDayFogSettings.StartDistance = _timeOfDaySettings.StartDistanceCurve.Evaluate(DayNightCycle.Instance.Time);
        _timeOfDayFogSettings.GlobalDensity = _timeOfDaySettings.GlobalDensityCurve.Evaluate(DayNightCycle.Instance.Time);
        _timeOfDayFogSettings.HeightScale = _timeOfDaySettings.HeightScaleCurve.Evaluate(DayNightCycle.Instance.Time);
        _timeOfDayFogSettings.Height = _timeOfDaySettings.HeightCurve.Evaluate(DayNightCycle.Instance.Time);
        float cr = _timeOfDaySettings.FogColorRedCurve.Evaluate(DayNightCycle.Instance.Time);
        float cg = _timeOfDaySettings.FogColorGreenCurve.Evaluate(DayNightCycle.Instance.Time);
        float cb = _timeOfDaySettings.FogColorBlueCurve.Evaluate(DayNightCycle.Instance.Time);
        // The three-argument Color constructor sets alpha to 1.
        _timeOfDayFogSettings.FogColor = new Color(cr, cg, cb);
    }

    /// <summary>
    /// Always changes the main camera, even while the fly camera's fog is the active one.
    /// </summary>
    private static void UpdateRenderPath(FogSettings settings)
    {
        Camera.main.renderingPath = settings.UseForwardRendering ? RenderingPath.Forward : RenderingPath.DeferredShading;
    }
    #endregion

    /// <summary>
    /// Pairs a zone with its weight at the position last passed to UpdateZoneWeights.
    /// </summary>
    public class ZoneWeight
    {
        public FogZone Zone;
        public float Weight;
    }
}
