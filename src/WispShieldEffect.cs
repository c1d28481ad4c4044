using UnityEngine;

public class WispShieldEffect : MonoBehaviour
{
	private Transform ownerTransform;

	private void Update()
	{
		// Skips the update when no owner has been found, since Start assigns the owner and only
		// runs before the first Update.
		if (!(ownerTransform == null))
		{
			// Faces the effect horizontally away from the owner; projecting onto the ground plane
			// drops the height difference so it never tilts.
			base.transform.rotation = Quaternion.LookRotation(Vector3.ProjectOnPlane(base.transform.position - ownerTransform.position, Vector3.up), Vector3.up);
		}
	}

	private void Start()
	{
		// Requires a DynamicObject on this object or one of its ancestors.
		ownerTransform = base.transform.GetComponentInParent<DynamicObject>().transform;
	}
}
