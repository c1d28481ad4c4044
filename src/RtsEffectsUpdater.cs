/*
 * Finds an RtsCamera on the same object at start, disabling itself if none exists, then reads its
 * NGAJEHKNGEP each frame.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/RtsCamera-RtsEffectsUpdater")]
public class RtsEffectsUpdater : MonoBehaviour
{
	private RtsCamera rtsCamera;

	private void Start()
	{
		rtsCamera = GetComponent<RtsCamera>();
		if (rtsCamera == null)
		{
			base.enabled = false;
		}
	}

	private void Update()
	{
		if (!(rtsCamera == null))
		{
			var nGAJEHKNGEP = rtsCamera.NGAJEHKNGEP;
		}
	}
}
