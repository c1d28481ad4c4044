/*
 * Equips a copied item on this object: its skinned meshes are bound to this object's bones through
 * BoneMap, MeshReplacement components on its skinned and plain renderers act on this transform,
 * its skinned renderers that any replacement hides are switched off, and ManualBoneMap components
 * then run last.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class EquipmentController : MonoBehaviour
{
	public void OnEquip(GameObject copy)
	{
		SkinnedMeshRenderer[] skinned = copy.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach (SkinnedMeshRenderer smpr in skinned)
		{
			var boneMap = smpr.GetComponent<BoneMap>();
			if (boneMap != null)
			{
				boneMap.Load(transform, smpr);
			}
			var skinnedReplacement = smpr.GetComponent<MeshReplacement>();
			if (skinnedReplacement != null)
			{
				skinnedReplacement.OnEquip(transform);
			}
		}
		MeshRenderer[] meshRenderers = copy.transform.GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer meshRenderer in meshRenderers)
		{
			var mr = meshRenderer.GetComponent<MeshReplacement>();
			if (mr != null)
			{
				mr.OnEquip(transform);
			}
		}
		// The search starts at the parent, so replacements already equipped under siblings can
		// hide parts of the new copy too.
		var mr2 = transform.parent.GetComponentsInChildren<MeshReplacement>();
		foreach (var meshReplacement in mr2)
		{
			var filter = new RendererFilter();
			filter.Replacement = meshReplacement;
			// The replacement's own renderer is skipped so it never hides itself.
			foreach (var item in skinned.Where(filter.DiffersAndHides))
			{
				item.gameObject.SetActive(false);
			}
		}
		// Only components on the copy's root are used, not those on its children.
		var manualBoneMap = copy.GetComponents<ManualBoneMap>();
		if (manualBoneMap != null && manualBoneMap.Length > 0)
		{
			foreach (var mB in manualBoneMap)
			{
				mB.OnEquip(transform);
			}
		}
	}

	partial class RendererFilter
	{
		public MeshReplacement Replacement;

		/// <summary>
		/// A renderer other than the replacement's own whose mesh the replacement hides.
		/// </summary>
		public bool DiffersAndHides(SkinnedMeshRenderer renderer)
		{
			return renderer.transform != Replacement.transform && Replacement.Hides(renderer.transform);
		}
	}
}
