/*
 * Static wrappers returning Unity's clock and frame delta, both ignoring Time.timeScale.
 */
using UnityEngine;

public class RealTime : MonoBehaviour
{
	public static float UnscaledTime
	{
		get
		{
			return Time.unscaledTime;
		}
	}

	public static float UnscaledDeltaTime
	{
		get
		{
			return Time.unscaledDeltaTime;
		}
	}
}
