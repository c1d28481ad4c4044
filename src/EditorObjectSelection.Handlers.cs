using UnityEngine;
using System.Collections.Generic;
using RTEditor;

/// <summary>
/// Handles a collection of objects by treating each object individually.
/// </summary>
public class IndividualObjectsClickHandler : ObjectCollectionClickHandler
{
    /// <summary>
    /// Deselects the objects when multi-deselect is active, appends them to the selection when
    /// append mode is active and otherwise replaces the current selection with them.
    /// </summary>
    public override bool Handle(List<GameObject> selectableObjects)
    {
        // Multi-deselect is checked before append mode, so when both are on the objects are
        // deselected rather than added. Only when neither is on is the current selection cleared
        // and replaced.
        return EditorObjectSelection.Instance.MultiDeselect ? EditorObjectSelection.Instance.DeselectGameObjectCollection(selectableObjects) :
               EditorObjectSelection.Instance.AppendOrDeselectOnClick ? EditorObjectSelection.Instance.SelectGameObjectCollection(selectableObjects) :
               EditorObjectSelection.Instance.ClearAndSelectGameObjectCollection(selectableObjects);
    }
}
