/*
 * Each late frame, points this object at the shield singleton and shows its children, or hides
 * them while no shield exists.
 */
using UnityEngine;

public class ReaperRayParent : MonoBehaviour
{
	public Transform ShieldTransform
	{
		get
		{
			return (ReaperForceShieldParent.Instance == null) ? null : ReaperForceShieldParent.Instance.transform;
		}
	}

	private void Start()
	{
	}

	private void LateUpdate()
	{
		if (this.ShieldTransform == null)
		{
			foreach (object obj in base.transform)
			{
				((Transform)obj).gameObject.SetActive(false);
			}
		}
		else
		{
			foreach (object obj2 in base.transform)
			{
				((Transform)obj2).gameObject.SetActive(true);
			}
			Vector3 vector = this.ShieldTransform.position - base.transform.position;
			// Doing this in LateUpdate uses the shield's position after this frame's Update calls
			// have moved it.
			base.transform.rotation = Quaternion.LookRotation(vector);
		}
	}
}
