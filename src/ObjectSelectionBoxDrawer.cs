/*
 * Base for drawing boxes around a set of selected objects.
 */
using RTEditor;
using System.Collections.Generic;
using UnityEngine;

public abstract class ObjectSelectionBoxDrawer
{
	public abstract void RenderObjectSelectionBoxes(HashSet<GameObject> selectedObjects);
}
