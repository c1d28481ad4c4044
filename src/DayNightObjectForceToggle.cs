/*
 * On Awake, sets every object in DayNightCycle's list active or inactive per ForceVisible;
 * OnDestroy clears the static instance and has DayNightCycle update them again.
 */
using UnityEngine;

public class DayNightObjectForceToggle : MonoBehaviour
{
	public bool ForceVisible;

	private static DayNightObjectForceToggle instance;

	public static DayNightObjectForceToggle Instance
	{
		get
		{
			return instance;
		}
	}

	private void OnDestroy()
	{
		instance = null;
		DayNightCycle.Instance.UpdateDayNightObjects(false);
	}

	private void ToggleDayNightObjects()
	{
		foreach (DayNightObject dayNightObject in DayNightCycle.Instance.DayNightObjects)
		{
			dayNightObject.SetActive(ForceVisible);
		}
	}

	private void Awake()
	{
		// The most recently awakened component replaces any earlier one.
		instance = this;
		ToggleDayNightObjects();
	}
}
