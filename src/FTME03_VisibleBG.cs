/*
 * Clicking this object hides or shows backgroundObject, alternating on each click.
 */
using UnityEngine;

public class FTME03_VisibleBG : MonoBehaviour
{
	public GameObject backgroundObject;

	// Use this for initialization
	private void Start()
	{
	}

	/// <summary>
	/// Assumes the background starts active, so the first click hides it.
	/// </summary>
	public bool myCheck = true;

	private void OnMouseDown()
	{
		if (myCheck)
		{
			backgroundObject.SetActive(false);
			myCheck = false;
		}
		else if (!myCheck)
		{
			backgroundObject.SetActive(true);
			myCheck = true;
		}
	}
}
