/*
 * Spins its object about the Z axis at RotationSpeed degrees per second.
 */
using UnityEngine;

public class RotateSprite : MonoBehaviour 
{
    public float RotationSpeed = 200.0f;

	void Update ()
	{
		transform.Rotate (Vector3.forward * (RotationSpeed * Time.deltaTime));
	}
}
