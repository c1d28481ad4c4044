/*
 * Tells an unequipped item's components to detach from this character, passing them this
 * controller's transform: mesh replacements on skinned renderers first, then bone maps on the item
 * root, then mesh replacements on static renderers.
 */
using UnityEngine;

public partial class EquipmentController : MonoBehaviour
{
	public void OnUnequip(GameObject item)
	{
		// Searches the item and its active descendants.
		SkinnedMeshRenderer[] componentsInChildren = item.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach (SkinnedMeshRenderer skinnedMeshRenderer in componentsInChildren)
		{
			MeshReplacement component = skinnedMeshRenderer.GetComponent<MeshReplacement>();
			// Casting to Object uses Unity's equality, which also treats destroyed components as
			// null.
			if ((Object)component != (Object)null)
			{
				component.OnUnequip(base.transform);
			}
		}
		// Only the item root is searched here, not its children.
		ManualBoneMap[] components = item.GetComponents<ManualBoneMap>();
		if (components != null && components.Length != 0)
		{
			foreach (ManualBoneMap manualBoneMap in components)
			{
				manualBoneMap.OnUnequip(base.transform);
			}
		}
		MeshRenderer[] componentsInChildren2 = item.transform.GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer meshRenderer in componentsInChildren2)
		{
			MeshReplacement component2 = meshRenderer.GetComponent<MeshReplacement>();
			if ((Object)component2 != (Object)null)
			{
				component2.OnUnequip(base.transform);
			}
		}
	}
}
