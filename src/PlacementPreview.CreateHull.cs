/*
 * Outlines a box on the ground plane by loading one preview prefab and instantiating it once per
 * side under the parent, each copy placed and stretched to a thin wall.
 */
using UnityEngine;

public partial class PlacementPreview : MonoBehaviour
{
    static void CreateHull(Transform parent, Bounds Generation)
    {
        float thick = 0.1f;
        // Walls are inset by half their thickness so each outer face sits on the box edge; with
        // extents.x 5, the right wall's centre is 4.95.
        float center = thick * 0.5f;

        Bounds[] arr = new Bounds[4];
        arr[0] = new Bounds(Generation.center + new Vector3(Generation.extents.x - center, 0f, 0f), new Vector3(thick, Generation.size.y, Generation.size.z)); // R
        arr[1] = new Bounds(Generation.center + new Vector3(-Generation.extents.x + center, 0f, 0f), new Vector3(thick, Generation.size.y, Generation.size.z)); // L
        arr[2] = new Bounds(Generation.center + new Vector3(0f, 0f, Generation.extents.z - center), new Vector3(Generation.size.x, Generation.size.y, thick)); // U
        arr[3] = new Bounds(Generation.center + new Vector3(0f, 0f, -Generation.extents.z + center), new Vector3(Generation.size.x, Generation.size.y, thick)); // D

        UnityEngine.Object original = Resources.Load("Prefabs/WorldObjects/Buildings/PlotBoundPreview");
        for (int i = 0; i < 4; i++)
        {
            GameObject go = Instantiate(original, parent) as GameObject;
            // Bounds centres are used as local coordinates, with y dropped to zero.
            go.transform.localPosition = new Vector3(arr[i].center.x, 0f, arr[i].center.z);
            // Height is fixed at 2 whatever the box height.
            go.transform.localScale = new Vector3(arr[i].size.x, 2f, arr[i].size.z);
        }
    }
}
