/*
 * Keeps the object directly above its parent at a fixed height every frame, bobbing it up and down
 * when both wave settings are nonzero.
 */
using UnityEngine;

public class VerticalDisplacement : MonoBehaviour
{
	public float waveAmplitude;

	public float waveFrequency;

	public float displacement = 1f;

	private void LateUpdate()
	{
		if (waveAmplitude != 0f && waveFrequency != 0f)
		{
			// waveFrequency counts cycles per second: 0.5 gives one full bob every 2 seconds,
			// swinging the height between displacement minus and plus waveAmplitude.
			base.transform.position = base.transform.parent.position + new Vector3(0f, displacement + waveAmplitude * Mathf.Sin(waveFrequency * 3.1415927f * 2f * Time.time), 0f);
		}
		else
		{
			base.transform.position = base.transform.parent.position + new Vector3(0f, displacement, 0f);
		}
	}
}
