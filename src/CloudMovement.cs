/*
 * Drifts the object along its local x axis at one unit per second.
 */
using UnityEngine;

public class CloudMovement : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		base.gameObject.transform.Translate(Vector3.right * Time.deltaTime);
	}
}
