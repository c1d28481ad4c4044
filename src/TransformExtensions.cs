/*
 * Gives the matrix that maps a transform's local space into another transform's local space.
 */
using UnityEngine;

public static class TransformExtensions
{
    public static Matrix4x4 GetRelativeTransform(this Transform transform, Transform relativeTo)
    {
        return relativeTo.localToWorldMatrix.inverse * transform.localToWorldMatrix;
    }
}
