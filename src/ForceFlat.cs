/*
 * Each frame, resets local rotation so the object stays unrotated relative to its parent.
 */
using UnityEngine;

public class ForceFlat : MonoBehaviour
{
	private void Update()
	{
		base.gameObject.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
	}

	private void Start()
	{
	}
}
