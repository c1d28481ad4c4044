// Stand-ins for Runtime Transform Gizmos' selection drawing: shape and renderer bases, box drawers, 2D helpers; nothing drawn.
using System.Collections.Generic;
using UnityEngine;

namespace RTEditor
{
    public abstract class SelectionShape
    {
        // Smallest width and height, in pixels, that counts as a selection drag.
        private const float MinimumSize = 2f;

        public bool IsVisible { get; set; }

        public Rect EnclosingRectangle { get; set; }

        public float Width
        {
            get { return EnclosingRectangle.width; }
        }

        public float Height
        {
            get { return EnclosingRectangle.height; }
        }

        public bool IsEnclosingRectangleBigEnoughForSelection()
        {
            return Mathf.Abs(Width) >= MinimumSize && Mathf.Abs(Height) >= MinimumSize;
        }

        public abstract void Render();

        public abstract List<GameObject> GetIntersectingGameObjects(List<GameObject> objects, Camera screenCamera);
    }

    public abstract class IObjectSelectionRenderer
    {
        public abstract void RenderObjectSelection(HashSet<GameObject> selectedObjects, ObjectSelectionSettings selectionSettings);
    }

    public class CornerLinesSelectionBoxDrawer : ObjectSelectionBoxDrawer
    {
        public override void RenderObjectSelectionBoxes(HashSet<GameObject> selectedObjects)
        {
        }
    }

    public class WireBoxSelectionBoxDrawer : ObjectSelectionBoxDrawer
    {
        public override void RenderObjectSelectionBoxes(HashSet<GameObject> selectedObjects)
        {
        }
    }

    public static class RenderUtility
    {
        public static void Draw2DFilledRectangle(Rect rectangle, Color color, float size)
        {
        }

        public static void Draw2DRectangleBorderLines(Rect rectangle, Color color, float size)
        {
        }
    }
}
