/*
 * Renders a selection by building a drawer from the settings' box style and handing it the
 * selected objects.
 */
using RTEditor;
using System.Collections.Generic;
using UnityEngine;

public class ObjectSelectionBoxRenderer : IObjectSelectionRenderer
{
	public override void RenderObjectSelection(HashSet<GameObject> selectedObjects, ObjectSelectionSettings selectionSettings)
	{
		// A new drawer is made on every call; none is kept between calls.
		ObjectSelectionBoxDrawerFactory.CreateObjectSelectionBoxDrawer(selectionSettings.ObjectSelectionBoxRenderSettings.SelectionBoxStyle).RenderObjectSelectionBoxes(selectedObjects);
	}
}
