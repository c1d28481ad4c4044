/*
 * Picks the bounds calculator for an apply scope: individual objects, entire hierarchy, or a
 * custom one.
 */
using RTEditor;

public static class ObjectSelectionCalculatorFactory
{
	public static ObjectSelectionCalculator Create(ApplyScope scope)
	{
		switch (scope)
		{
		case ApplyScope.IndividualObjects:
			return new SelectionBoundsCalculator2();
		case ApplyScope.EntireHierarchy:
			return new SelectionBoundsCalculator();
		case ApplyScope.Custom:
			// Returns the calculator held by the editor selection singleton rather than a new
			// instance.
			return MonoSingletonBase<EditorObjectSelection>.Instance.CustomObjectSelectionBoxCalculator;
		// Unknown scopes yield null.
		default:
			return null;
		}
	}
}
