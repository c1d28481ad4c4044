/*
 * Maps a bounds display style to a new box drawer; corner lines and wire box each get their own
 * drawer.
 */
using RTEditor;

public static class ObjectSelectionBoxDrawerFactory
{
	public static ObjectSelectionBoxDrawer CreateObjectSelectionBoxDrawer(BoundsDisplay style)
	{
		switch (style)
		{
		case BoundsDisplay.CornerLines:
			return new CornerLinesSelectionBoxDrawer();
		case BoundsDisplay.WireBox:
			return new WireBoxSelectionBoxDrawer();
		// Any other style yields null.
		default:
			return null;
		}
	}
}
