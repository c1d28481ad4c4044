using UnityEngine;

public class UnstableLight : MonoBehaviour
{
    public float instability;
    public float circlingRange;

	Light light;
	float originalIntensity;
	float originalRange;
	Vector3 originalPosition;
	float angle;

	// Use this for initialization
	void Start()
	{
		light = GetComponent<Light>();
		originalIntensity = light.intensity;
		originalRange = light.range;
		originalPosition = transform.localPosition;
		angle = Random.Range (0, Mathf.PI * 2);
	}
	
	// Update is called once per frame
	void Update()
	{
		if (instability > 0) {
			// Intensity varies by up to ±instability as a fraction; e.g. 0.2 on 2.0 gives 1.6-2.4.
			light.intensity = originalIntensity + Random.Range (-instability, instability) * originalIntensity;
			light.range = originalRange + Random.Range (-instability, instability) * originalRange;
			if (circlingRange > 0) {
				// Each frame advances the angle by up to instability*128 radians, capped at 1;
				// e.g. instability 0.005 gives steps up to 0.64.
				angle += Random.Range (0, Mathf.Min (instability * 128, 1));
				while (angle >= Mathf.PI * 2) {
					angle -= Mathf.PI * 2; // keep the angle from getting too large.
				}
				// The vertical offset is scaled by circlingRange twice plus a random 0-1 factor,
				// so it can exceed the horizontal circle.
				transform.localPosition = originalPosition + new Vector3 (-Mathf.Cos (angle), Random.Range (-5f, 5f) * circlingRange, Mathf.Sin (angle)) * circlingRange * Random.Range (0f, 1f); // we use cos and sin to circle around their original position.
			}
		}
	}
	public UnstableLight()
	{
	}
}
