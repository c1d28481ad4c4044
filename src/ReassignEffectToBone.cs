/*
 * At start, moves ObjToReassign under the transform named EffectPointName below this object's
 * grandparent and resets its local pose; destroying this component destroys that object too.
 */
using System;
using UnityEngine;

public class ReassignEffectToBone : MonoBehaviour
{
    public string EffectPointName;

    public Transform ObjToReassign;

    private void OnDestroy()
    {
        // Destroyed explicitly because after Start it may sit under another hierarchy.
        if (ObjToReassign != null)
        {
            UnityEngine.Object.Destroy(ObjToReassign.gameObject);
        }
    }

    private void Start()
    {
        if (base.transform.parent == null)
        {
            return;
        }
        Debug.Log("Attempting to attach effect to parent");
        Transform transform = PositionConverter.SearchHierarchyForTransform(base.transform.parent.parent, EffectPointName);
        // If no match is found, ObjToReassign keeps its current parent and pose.
        if (transform != null)
        {
            ObjToReassign.parent = transform;
            ObjToReassign.localPosition = Vector3.zero;
            ObjToReassign.localRotation = Quaternion.identity;
        }
    }
}
