/*
 * Looks up the bone names stored on this component under a given root transform and assigns the
 * found transforms to a skinned mesh renderer; if any name can't be found, the game object is
 * deactivated.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoneMap : MonoBehaviour
{
	public void Load(Transform root, SkinnedMeshRenderer skinnedMeshRenderer)
	{
		if (this.RootBone != null && this.RootBone != "")
		{
			Transform transform = PositionConverter.SearchHierarchyForTransform(root, this.RootBone);
			if (transform != null)
			{
				skinnedMeshRenderer.rootBone = transform;
			}
			else
			{
				base.gameObject.SetActive(false);
			}
		}
		if (this.Bones != null)
		{
			List<Transform> list = new List<Transform>();
			foreach (string text in this.Bones)
			{
				Transform transform2 = PositionConverter.SearchHierarchyForTransform(root, text);
				if (transform2 != null)
				{
					list.Add(transform2);
				}
				else
				{
					base.gameObject.SetActive(false);
				}
			}
			// Names that can't be found are left out, so each later bone moves down one index. The
			// array is still assigned even when the object was deactivated.
			skinnedMeshRenderer.bones = list.ToArray();
		}
	}

	public string RootBone;

	public string[] Bones;
}
