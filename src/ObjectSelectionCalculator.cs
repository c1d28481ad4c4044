/*
 * Base for turning selected objects into a list of box data to draw.
 */
using RTEditor;
using System.Collections.Generic;
using UnityEngine;

public abstract class ObjectSelectionCalculator
{
	public abstract List<SelectionBoxData> CalculateForObjectSelection(HashSet<GameObject> selectedObjects);
}
