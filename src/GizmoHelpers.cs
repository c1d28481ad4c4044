/*
 * Draws line-based gizmo shapes: a circle built from equal chord segments around a normal, and an
 * arrow with a two-stroke head.
 */
using UnityEngine;
using MeltaRa.Utillities;

public static class GizmoHelpers {
    public static void GizmosDrawCircle(Vector3 center, Vector3 normal, float radius, int segments) {
        //starting point on our circle
        Vector3 startDir = Vector3.Cross(normal, Vector3.up);
        // A normal parallel to up gives a near-zero cross product, so right supplies the
        // perpendicular start direction instead.
        if (startDir.sqrMagnitude < 1e-6f) startDir = Vector3.Cross(normal, Vector3.right);
        Vector3 lastPoint = startDir.normalized * radius;
        for (int i = 0; i < segments; i++) {
            //get the next point on our circle
            Vector3 nextPoint = (Quaternion.AngleAxis(360f / segments, normal) * lastPoint);
            //draw circle segment
            Gizmos.DrawLine(center + lastPoint, center + nextPoint);
            //link last
            lastPoint = nextPoint;
        }
    }

    public static void GizmosDrawArrow(Vector3 from, Vector3 to, float headLength) {
        Gizmos.DrawLine(from, to);
        Vector3 direction = (to - from);
        direction = direction.normalized * headLength;
        // Each head stroke turns the scaled direction 45 degrees either way about world Z and
        // traces back from the tip.
        Gizmos.DrawLine(to, to - Quaternion.Euler(0, 0, 45f) * direction);
        Gizmos.DrawLine(to, to - Quaternion.Euler(0, 0, -45f) * direction);
    }

}
