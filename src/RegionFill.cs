/*
 * Draws this object's box collider as a filled gizmo cube, in edit mode too, coloured with the
 * colour RegionFiller last picked.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RegionFill : MonoBehaviour
{
    public int childCount;
    public Color col = new Color(1, 1, 1, 0.5f);
    public BoxCollider box;

    void OnEnable()
    {
        if (!box || col.a < 1f)
        {
            box = GetComponent<BoxCollider>();
        }
        col = RegionFiller.staticCol;
    }

    void OnDrawGizmos()
    {
        if (box)
        {
            // This lets the box's center and size apply in the object's local space.
            Gizmos.matrix = transform.localToWorldMatrix;
            Gizmos.color = col;
            Gizmos.DrawCube(box.center, box.size);
        }
    }
}
