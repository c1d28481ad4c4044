/*
 * Keeps a private copy of a set of points and computes their axis-aligned bounding box once, at
 * construction.
 */
using System.Collections.Generic;
using UnityEngine;

public class PointGroup
{
    private List<Vector3> points = new List<Vector3>();
    private Bounds groupBounds;

    public List<Vector3> PointsCopy
    {
        get { return new List<Vector3>(points); }
    }

    public PointGroup(List<Vector3> sourcePoints)
    {
        // Copying the input means later edits to sourcePoints cannot make the stored points and
        // bounds disagree.
        points = new List<Vector3>(sourcePoints);
        CalculateGroupAABB();
    }

    private void CalculateGroupAABB()
    {
        Vector3 minVec = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector3 maxVec = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        foreach (Vector3 v in points)
        {
            minVec = Vector3.Min(minVec, v);
            maxVec = Vector3.Max(maxVec, v);
        }
        groupBounds = new Bounds();
        groupBounds.SetMinMax(minVec, maxVec);
        // A single point or coincident points give zero size; setting size keeps the center, so
        // one point at (1,2,3) yields a 0.3 cube around it.
        if (groupBounds.size.magnitude < 0.00001f)
        {
            groupBounds.size = Vector3.one * 0.3f;
        }
    }

    public Bounds GroupBounds
    {
        get { return groupBounds; }
    }
}
