/*
 * Ties spawned props to an animation's lifetime: Start caches the parent's MobileInstance and this
 * object's Animator, Update checks whether animationId still plays, and ClearProps unequips and
 * destroys every entry in spawnedProps.
 */
using UnityEngine;

public partial class AnimationPropsController : MonoBehaviour
{
	private void Start()
	{
		this.mobileInstance = base.transform.parent.GetComponent<MobileInstance>();
		this.animator = base.transform.GetComponent<Animator>();
	}

	
	public void ClearProps()
	{
		foreach (GameObject gameObject in this.spawnedProps)
		{
			// Each prop must have a ManualBoneMap, while HideEquipSlot is optional and is only
			// unequipped when present.
			ManualBoneMap component = gameObject.GetComponent<ManualBoneMap>();
			component.OnUnequip(base.transform);
			HideEquipSlot component2 = gameObject.GetComponent<HideEquipSlot>();
			if (component2 != null)
			{
				component2.OnUnequip(this.mobileInstance);
			}
			Object.Destroy(gameObject);
		}
		this.spawnedProps.Clear();
	}

	
	public void ShowTransform(string transformName)
	{
		Debug.Log("ShowTransform: " + transformName);
		Transform transform = PositionConverter.SearchHierarchyForTransform(base.transform, transformName);
		if (transform && !transform.gameObject.activeInHierarchy)
		{
			transform.gameObject.SetActive(true);
		}
	}

	
	private void Update()
	{
		// ClearProps empties spawnedProps, so this check stops further cleanup until props are
		// added again.
		if (this.spawnedProps.Count > 0 && !this.mobileInstance.IsPlayingAnimation(this.animationId))
		{
			this.ClearProps();
		}
	}
}
