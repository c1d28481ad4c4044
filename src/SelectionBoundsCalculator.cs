/*
 * Builds one selection box for each object returned from the selection's root lookup, sized to its
 * hierarchy's model-space bounds and placed by that object's local-to-world matrix; invalid bounds
 * are skipped.
 */
using System.Collections.Generic;
using UnityEngine;
public class SelectionBoundsCalculator : ObjectSelectionCalculator { 
	/// <summary>
	/// The list is presized to the selection count, and the matrix is taken from the root, so the
	/// hierarchy bounds are expressed in that root's model space.
	/// </summary>
	public override List<SelectionBoxData> CalculateForObjectSelection(HashSet<GameObject> selectedObjects) { List<SelectionBoxData> boxes = new List<SelectionBoxData>(selectedObjects.Count); foreach (GameObject root in GameObjectHierarchyUtility.GetRootObjectsFromObjectCollection(selectedObjects)) { Bounds hierarchyBounds = GameObjectHierarchyUtility.GetHierarchyModelSpaceAABB(root); if (BoundsValidator.IsValid(hierarchyBounds)) { boxes.Add(new SelectionBoxData(hierarchyBounds, root.transform.localToWorldMatrix)); } } return boxes; }
}
