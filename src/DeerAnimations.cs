/*
 * Starts the legacy Animation clip named Walk once, when the object starts.
 */
using UnityEngine;

public class DeerAnimations : MonoBehaviour
{
	private void Start()
	{
		GetComponent<Animation>().Play("Walk");
	}
}
