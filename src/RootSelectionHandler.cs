/*
 * Expands a click on any object to its whole root hierarchy, then toggles that hierarchy in append
 * mode or replaces the selection with it.
 */
using MessageCore;
using UnityEngine;
using RTEditor;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
public class RootSelectionHandler : SingleObjectClickHandler
{
	public RootSelectionHandler()
	{
	}
	
	public override Boolean Handle(GameObject clickedObject)
	{
		EditorObjectSelection selection = MonoSingletonBase<EditorObjectSelection>.Instance;
		List<GameObject> hierarchyObjects = GameObjectHierarchyUtility.GetAllChildrenIncludingSelf(clickedObject.transform.root.gameObject);
		if (selection.AppendOrDeselectOnClick)
		{
			// The clicked object alone decides the toggle, even if other hierarchy members differ.
			if (selection.IsGameObjectSelected(clickedObject))
			{
				return selection.DeselectGameObjectCollection(hierarchyObjects);
			}
			return selection.SelectGameObjectCollection(hierarchyObjects);
		}
		return selection.ClearAndSelectGameObjectCollection(hierarchyObjects);
	}
}
