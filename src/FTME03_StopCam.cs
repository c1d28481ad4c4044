/*
 * Clicking this object toggles the Animator on camObject between paused and normal speed.
 */
using UnityEngine;

public class FTME03_StopCam : MonoBehaviour
{
	public GameObject camObject;
	private Animator animator;

	private void OnMouseDown()
	{
		if (myCheck)
		{
			animator.speed = 0f;
			myCheck = false;
		}
		else if (!myCheck)
		{
			animator.speed = 1f;
			myCheck = true;
		}
	}

	public bool myCheck = true;

	private void Start()
	{
		// Cached once at start; camObject needs an Animator.
		animator = camObject.GetComponent<Animator>();
	}
}
