/*
 * Snaps each point onto terrain found by a vertical ray, then optionally closes the loop.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class PathGeometry
{
    public static void AlignPointsWithTerrain(List<Vector3> points, bool closeLoop)
    {
        for (int i = 0; i <= points.Count - 1; i++)
        {
            // Reaches terrain up to 10000 units above or below the point; points with no terrain
            // hit stay unchanged.
            RaycastHit[] hits = Physics.RaycastAll(new Ray(points[i] + new Vector3(0f, 10000f, 0f), Vector3.down), 20000f);
            for (int m = 0; m <= hits.Length - 1; m++)
            {
                if (hits[m].collider is TerrainCollider)
                {
                    points[i] = hits[m].point;
                    break;
                }
            }
        }
        // Runs after snapping, so the closing point matches the snapped start.
        if (closeLoop && points.Count > 0)
        {
            points.Add(points[0]);
        }
    }
}
