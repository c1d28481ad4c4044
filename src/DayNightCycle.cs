using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the time of day. TimeOfDay goes 0..1 over DayLength seconds of game time (0 = midnight, 0.5 = noon);
/// Time is the daylight level 0 (night) .. 1 (noon) that fog zones blend by. The cycle's object (sky dome
/// and sun) follows GameCenter; DayNightObjects are shown at night and hidden by day.
/// </summary>
public class DayNightCycle : MonoBehaviour
{
    public static DayNightCycle Instance;

    public float DayLength = 1440f;

    [Range(0f, 1f)]
    public float TimeOfDay = 0.5f;

    public Light Sun;

    public GameObject SkyDome;

    public Transform GameCenter { get; set; }

    public float Time => 0.5f - 0.5f * Mathf.Cos(TimeOfDay * 2f * Mathf.PI);

    public bool IsNight => Time < 0.5f;

    public IEnumerable<DayNightObject> DayNightObjects => DayNightObject.All;

    private bool? wasNight;

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    private void Update()
    {
        if (DayLength > 0f)
        {
            TimeOfDay = Mathf.Repeat(TimeOfDay + UnityEngine.Time.deltaTime / DayLength, 1f);
        }
        if (Sun != null)
        {
            Sun.transform.rotation = Quaternion.Euler(TimeOfDay * 360f - 90f, 170f, 0f);
            Sun.intensity = Time;
        }
        UpdateDayNightObjects(true);
    }

    private void LateUpdate()
    {
        if (GameCenter != null)
        {
            transform.position = GameCenter.position;
        }
    }

    public void ToggleSkybox()
    {
        if (SkyDome != null)
        {
            SkyDome.SetActive(!SkyDome.activeSelf);
        }
    }

    /// <summary>
    /// Shows the day/night objects at night and hides them by day, or as a DayNightObjectForceToggle forces them;
    /// with <paramref name="onlyOnChange"/> nothing is done until night begins or ends.
    /// </summary>
    public void UpdateDayNightObjects(bool onlyOnChange)
    {
        if (onlyOnChange && wasNight == IsNight)
        {
            return;
        }
        wasNight = IsNight;
        bool visible = DayNightObjectForceToggle.Instance != null ? DayNightObjectForceToggle.Instance.ForceVisible : IsNight;
        foreach (DayNightObject dayNightObject in DayNightObjects)
        {
            dayNightObject.SetActive(visible);
        }
    }
}
