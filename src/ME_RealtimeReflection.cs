/*
 * Each frame, places the attached reflection probe at the main camera's position mirrored across
 * y=0, and re-renders it while CanUpdate is set.
 */
using UnityEngine;

public class ME_RealtimeReflection : MonoBehaviour
{
	private ReflectionProbe reflectionProbe;
	private Transform cameraTransform;

	public bool CanUpdate = true;

	void Awake()
	{
		reflectionProbe = GetComponent<ReflectionProbe>();
		cameraTransform = Camera.main.transform;
	}

	void Update()
	{
		Vector3 cameraPosition = cameraTransform.position;
		// Negating y mirrors the camera; for example, a camera at y=3 puts the probe at y=-3.
		reflectionProbe.transform.position = new Vector3(cameraPosition.x, cameraPosition.y * -1, cameraPosition.z);
		// When false, the probe keeps moving but holds its last rendered reflection.
		if (CanUpdate)
		{
			reflectionProbe.RenderProbe();
		}
	}
}
