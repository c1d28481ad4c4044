/*
 * When this component is destroyed, it unparents the target object and, if the delay is nonzero,
 * messages it and adds a DestroyAfterTime component with that lifetime.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class DetachChildOnDestroy : MonoBehaviour
{
	public GameObject targetObject;

	public float destroyDelay;

	private void OnDestroy()
	{
		if (targetObject != null)
		{
			targetObject.transform.parent = null;
			// With a zero delay the target is only detached.
			if (destroyDelay != 0f)
			{
				targetObject.SendMessage("OnDestroyDetach", SendMessageOptions.DontRequireReceiver);
				targetObject.AddComponent<DestroyAfterTime>().lifetime = destroyDelay;
			}
		}
	}
}
