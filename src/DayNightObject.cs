using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An object that DayNightCycle shows at night and hides by day (lamps, night effects): its children are
/// switched, so the component itself stays registered.
/// </summary>
public class DayNightObject : MonoBehaviour
{
    internal static readonly List<DayNightObject> All = new List<DayNightObject>();

    private void Awake()
    {
        All.Add(this);
        if (DayNightCycle.Instance != null)
        {
            SetActive(DayNightObjectForceToggle.Instance != null ? DayNightObjectForceToggle.Instance.ForceVisible : DayNightCycle.Instance.IsNight);
        }
    }

    private void OnDestroy()
    {
        All.Remove(this);
    }

    public void SetActive(bool active)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(active);
        }
    }
}
