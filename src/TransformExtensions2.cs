/*
 * Searches a transform's whole hierarchy for a named descendant: Find checks the direct children
 * first, then each child is searched recursively in order, and null means no match anywhere.
 */
using UnityEngine;

public static class TransformExtensions2 {
	public static Transform FindChildByRecursive(this Transform parent, string childName) 
	{
		Transform transform = parent.Find(childName);
		if (transform != null)
		{
			return transform;
		}
		foreach(object obj in parent)		{
			Transform child = (Transform)obj;
			if ((transform = child.FindChildByRecursive(childName)) != null)
			{
				return transform;
			}
		}
		return null;
	}
}
