using UnityEngine;

public partial class PlacementPreview : MonoBehaviour {
    // Combines all our colliders into 1 object and builds a hull around it
    private void EncapInBounds(BoxCollider[] SoundColliders, Transform parent)
    {
        //checks
        if (SoundColliders == null || SoundColliders.Length < 1)
            return;
        // The first collider's bounds seed Volume. Encapsulating into the default Bounds would
        // also pull the world origin into the combined box.
        bool a = true;
        Bounds Volume = default;
        // Encapsulate all the colliders
        for (int i = 0; i < SoundColliders.Length; i++)
        {
            if (a)
            {
                Volume = SoundColliders[i].bounds;
                a = false;
                continue;
            }
            Volume.Encapsulate(SoundColliders[i].bounds);
        }

        // Create a new GameObject under the given parent
        GameObject TotalBoundsNewObject = new GameObject("TotalBounds");
        TotalBoundsNewObject.transform.SetParent(parent);
        // Only the local y changes, fixed at -0.95 under the parent. x and z stay wherever
        // SetParent left them.
        TotalBoundsNewObject.transform.localPosition = new Vector3(TotalBoundsNewObject.transform.localPosition.x, -0.95f, TotalBoundsNewObject.transform.localPosition.z);
        var ObjectHeight = TotalBoundsNewObject.AddComponent<BoxCollider>();
        // Volume is in world space, but size and center are read in this object's local space. The
        // parent's scale, rotation and position therefore move the final box.
        ObjectHeight.size =Volume.size;
        ObjectHeight.center =Volume.center;
        // Build the hull around the combined bounds
        CreateHull(TotalBoundsNewObject.transform, ObjectHeight.bounds);
    }
}
