/*
 * Hides and restores named meshes under a character root when an item is equipped or unequipped.
 * OnEquip deactivates every matching transform except this component's own; OnUnequip reactivates
 * just one match per name, preferring one whose parent name contains "Equipment", else the first
 * found.
 */
using UnityEngine;
using System.Linq;

public class MeshReplacement : MonoBehaviour
{
    public string[] ReplaceMeshes;

	public bool Hides(Transform meshTransform) {
		foreach (string meshName in ReplaceMeshes) {
			if(meshTransform.name == meshName) { return true; }
		}
		return false;
	}

	public void OnEquip(Transform root) {
		DoReplacement(root, false);
	}

	public void OnUnequip(Transform root) {
		DoReplacement(root, true);
	}

	private void DoReplacement(Transform root, bool restore) {
		if (ReplaceMeshes != null) {
			foreach (string meshName in ReplaceMeshes) {
				var Transforms = PositionConverter.SearchHierarchyForTransforms(root, meshName).Where(IsOtherTransform);
				if (!restore) {	//short circuit with single loop.
					foreach (var toDisable in Transforms) {
						toDisable.gameObject.SetActive(false);
					}
				}
				else {
					var PlayerMesh = Transforms.FirstOrDefault(candidate => candidate.parent.name.Contains("Equipment"));
					if (PlayerMesh != null) {
						PlayerMesh.gameObject.SetActive(true);
					}
					else {
						//search any transform for basic gear mesh.
						var firstOrDefault = Transforms.FirstOrDefault();
						if (firstOrDefault != null) {
							firstOrDefault.gameObject.SetActive(true);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Skips null results and this component's own object, so an item whose own name is listed
	/// never disables itself.
	/// </summary>
	private bool IsOtherTransform(Transform candidate) {
		return candidate != null && candidate != transform;
	}
}
