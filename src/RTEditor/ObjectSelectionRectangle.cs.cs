using System;
using UnityEngine;
using System.Collections.Generic;

namespace RTEditor
{
    /// <summary>
    /// Objects of this class represent an object selection rectangle - a graphical object that the Runtime Editor renders in order to visualize the area of screen space that the user selects when
    /// he/she performs a multiple object selection. For more information look up 'ObjectSelectionRectangleRenderSettings'. - you can modify the appearance of
    /// the selection rectangle by making changes to the appearance settings of the selection rectangle.
    /// </summary>
    [Serializable]
    public class ObjectSelectionRectangle : SelectionShape
    {
        [SerializeField]
        private ObjectSelectionRectangleRenderSettings _renderSettings = new ObjectSelectionRectangleRenderSettings();


        /// <summary>
        /// For information about what this property represents please look-up 'ObjectSelectionRectangleRenderSettings'.
        /// </summary>
        public ObjectSelectionRectangleRenderSettings RenderSettings
        {
            get { return _renderSettings; }
        }

        public override void Render()
        {
            // Nothing is drawn while the rectangle is hidden.
            if (IsVisible)
            {
                RenderUtility.Draw2DFilledRectangle(EnclosingRectangle, _renderSettings.FillColor, Width);
                RenderUtility.Draw2DRectangleBorderLines(EnclosingRectangle, _renderSettings.BorderLineColor, Height);
            }
        }

        public override List<GameObject> GetIntersectingGameObjects(List<GameObject> objects, Camera screenCamera)
        {
            // A drag too small to count as a selection picks nothing, so a plain click is not also
            // read as a rectangle selection.
            if (IsEnclosingRectangleBigEnoughForSelection() == false)
            {
                return new List<GameObject>();
            }

            // A new list is returned on every call, never null, and it is empty when the input
            // list is empty.
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject obj in objects)
            {
                // Passing true lets Rect.Overlaps handle rectangles with negative width or height,
                // so dragging up or to the left still selects the objects it covers.
                if (EnclosingRectangle.Overlaps(GameObjectHierarchyUtility.GetScreenRectangle(obj, screenCamera), true))
                {
                    result.Add(obj);
                }
            }

            return result;
        }
    }
}
