/*
 * Once at start, scales this object to the world-space bounds size of its nearest ancestor
 * collider; if no ancestor has one, the scale stays unchanged.
 */
using UnityEngine;

public class ScaleParticlesFromBound : MonoBehaviour
{
	private void Start()
	{
		this.GetMeshFilterParent(base.transform);
		if (this.parentCollider == null)
		{
			return;
		}
		Vector3 size = this.parentCollider.bounds.size;
		base.transform.localScale = size;
	}

	private void Update()
	{
	}

	/// <summary>
	/// Recurses up the parent chain, stopping at the first ancestor with a collider or at the root.
	/// </summary>
	private void GetMeshFilterParent(Transform target)
	{
		if (target.parent == null)
		{
			return;
		}
		Collider component = target.parent.GetComponent<Collider>();
		if (component == null)
		{
			this.GetMeshFilterParent(target.parent);
			return;
		}
		this.parentCollider = component;
	}

	private Collider parentCollider;
}
