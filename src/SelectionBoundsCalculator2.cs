/*
 * Turns a set of selected objects into selection boxes, pairing each object's model-space bounds
 * with its local-to-world matrix.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class SelectionBoundsCalculator2 : ObjectSelectionCalculator
{
	public override List<SelectionBoxData> CalculateForObjectSelection( HashSet<GameObject>  selectedObjects )
	{
		List<SelectionBoxData> boxDataList = new List<SelectionBoxData>(selectedObjects.Count);
		foreach (GameObject g in selectedObjects)
		{
			Bounds modelSpaceAABB = GameObjectHierarchyUtility.GetModelSpaceAABB(g);
			// Invalid bounds add no entry, so the result can hold fewer boxes than objects.
			if (BoundsValidator.IsValid(modelSpaceAABB))
			{
				boxDataList.Add(new SelectionBoxData(modelSpaceAABB, g.transform.localToWorldMatrix));
			}
		}
		return boxDataList;
	}

	public SelectionBoundsCalculator2()
	{
	}
}
