/*
 * Gives a Unity object its inventory pose and scale on entry, saving its own rotation and local
 * scale first and putting them back on exit.
 */
using UnityEngine;

public class InventoryObject : MonoBehaviour
{
    public Vector3 InventoryRotation;

    public float InventoryScale = 1f;

    private bool hasStoredTransform;

    private Quaternion originalRotation;

    private Vector3 originalScale;

    public void OnExitInventory()
    {
        if (hasStoredTransform)
        {
            transform.rotation = originalRotation;
            transform.localScale = originalScale;
            hasStoredTransform = false;
        }
    }

    public void OnEnterInventory(ContainerScene scene)
    {
        // Saving only when nothing is already stored keeps a second entry before any exit from
        // overwriting the originals with inventory values.
        if (!hasStoredTransform)
        {
            originalRotation = transform.rotation;
            originalScale = transform.localScale;
            hasStoredTransform = true;
        }
        if (scene != null && scene.ApplyInventoryRotation)
        {
            transform.rotation = Quaternion.Euler(InventoryRotation);
        }
        // Scale is applied whether or not rotation is, and is uniform: InventoryScale 2 gives (2,
        // 2, 2) regardless of the original proportions.
        transform.localScale = new Vector3(InventoryScale, InventoryScale, InventoryScale);
    }
}
