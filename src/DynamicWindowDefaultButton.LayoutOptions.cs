/*
 * Holds layout settings for a default window button as public fields that Unity serializes: resize
 * and centering toggles, default height, auto-width padding, and size bounds.
 */
using UnityEngine;

public partial class DynamicWindowDefaultButton : MonoBehaviour
{
    public bool ResizeSprite = true;

    public bool ResizeCollider = true;

    public bool CenterText = true;

    public float DefaultHeight = 35f;

    public float AutoWidthPadding = 40f;

    public float MinWidth = 20f;

    public float MaxWidth = 500f;

    public float MinHeight = 20f;

    public float MaxHeight = 500f;

    public bool resizeLabel = true;
}
