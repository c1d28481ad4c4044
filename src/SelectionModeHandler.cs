/*
 * Expands the clicked objects to the hierarchies of their roots, then deselects, appends or
 * replaces the editor selection with that list according to the selection's mode flags.
 */
using UnityEngine;
using RTEditor;
using System.Collections.Generic;

/// <summary>
/// Represents an operation which handles object selection for clicked objects and their whole hierarchies.
/// </summary>
public class SelectionModeHandler : ObjectCollectionClickHandler
{
    public override bool Handle(List<GameObject> gameObjects)
    {
        EditorObjectSelection sel = EditorObjectSelection.Instance;
        HashSet<GameObject> roots = GameObjectHierarchyUtility.GetRootObjectsFromObjectCollection(gameObjects); 
        List<GameObject> gameObjectsToOperateOn = new List<GameObject>();

        foreach (GameObject root in roots)
        {
            gameObjectsToOperateOn.AddRange(GameObjectHierarchyUtility.GetAllChildrenIncludingSelf(root)); 
        }

        // Select and deselect
        if (sel.MultiDeselect) return sel.DeselectGameObjectCollection(gameObjectsToOperateOn);
        // MultiDeselect is tested first, so it wins when both flags are set.
        if (sel.AppendOrDeselectOnClick) return sel.SelectGameObjectCollection(gameObjectsToOperateOn);
        // With neither flag set, the previous selection is replaced.
        return sel.ClearAndSelectGameObjectCollection(gameObjectsToOperateOn);
    }
}
