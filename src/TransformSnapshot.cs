/*
 * Captures a game object's world position, rotation and lossy scale, then writes those values back
 * to the same object when ApplySnapshot is called.
 */
using UnityEngine;

// Stores a position/rotation/scale snapshot of a game object and restores it on request.
public class TransformSnapshot
{
    private GameObject snapshotObject;
    private Vector3 position;
    private Quaternion rotation;
    private Vector3 scale;

    public void ApplySnapshot()
    {
        // Does nothing until TakeSnapshot has stored a target.
        if (snapshotObject != null)
        {
            Transform boss = snapshotObject.transform;
            boss.position = position;
            boss.rotation = rotation;
            GameObjectHierarchyUtility.SetAbsoluteScale(snapshotObject, scale);
        }
    }

    public void TakeSnapshot(GameObject target)
    {
        snapshotObject = target;
        Transform value = target.transform;
        position = value.position;
        rotation = value.rotation;
        // lossyScale is world-space, so it cannot be assigned back to localScale directly.
        scale = value.lossyScale;
    }
}
