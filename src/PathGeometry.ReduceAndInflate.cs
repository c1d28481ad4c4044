/*
 * Simplifies 2D polylines with the Douglas-Peucker method and grows or shrinks 3D outlines with
 * PathOffsetter in the XZ plane. The public reduction seeds a list of kept indices with the
 * endpoints. The private recursion adds each farthest point whose distance exceeds the tolerance.
 * The indices are then sorted and mapped back to points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
#pragma warning disable 0219
#pragma warning disable 0169

public partial class PathGeometry
{
	public static List<Vector2> DouglasPeuckerReduction(List<Vector2> points, float tolerance)
	{
		// Null input, or fewer than three points, comes back as the same list, unreduced.
		if (points == null || points.Count < 3)
			return points;

		var FirstPoint = 0;
		var LastPoint = points.Count - 1;
		var pointIndexsToKeep = new List<int>();
		pointIndexsToKeep.Add(FirstPoint);
		pointIndexsToKeep.Add(LastPoint);
		// Walks LastPoint back past copies of the first point so a closed outline gets a real
		// chord to measure against; that last distinct point is kept too.
		while (LastPoint > FirstPoint && points[FirstPoint].Equals(points[LastPoint]))
			LastPoint--;
		if (LastPoint > FirstPoint && LastPoint < points.Count - 1)
			pointIndexsToKeep.Add(LastPoint);
		DouglasPeuckerReduction(points, FirstPoint, LastPoint, tolerance, ref pointIndexsToKeep);
		// The recursion adds each split index before its sub-ranges, so the indices arrive out of
		// order, and sorting restores path order.
		pointIndexsToKeep.Sort();
		return ListExtensions.ToList(pointIndexsToKeep.Select(index => points[index]));
	}

	public static List<Vector3> InflatePolygon(List<Vector3> points, double delta, bool closed)
	{
		List<Vector3> result = new List<Vector3>();
		List<PolygonPoint> subj = new List<PolygonPoint>();
		// Height is dropped: z becomes the offsetter's Y.
		foreach (Vector3 pnt in points) { subj.Add(new PolygonPoint((double)pnt.x, (double)pnt.z)); }

		PathOffsetter co = new PathOffsetter(2d, 0.25);
		co.AddPath(subj, JoinShape.jtRound, closed ? OffsetEndType.etClosedPolygon : OffsetEndType.etOpenRound);
		List<List<PolygonPoint>> solution = new List<List<PolygonPoint>>();
		co.Execute(ref solution, delta);

		// Every solution path is flattened into one list, with coordinates rounded to whole
		// numbers and y set to 0.
		foreach (List<PolygonPoint> polys in solution) { foreach (PolygonPoint pnt in polys) { result.Add(new Vector3(Convert.ToInt32(pnt.X), 0f, Convert.ToInt32(pnt.Y))); } }

		return result;

	}

	private static void DouglasPeuckerReduction(List<Vector2> points, int firstPoint, int lastPoint, float tolerance, ref List<int> pointIndexsToKeep)
	{
		var index = 0;
		var dist = 0f;

		// The point with the greatest distance from the chord becomes the split, and both halves
		// recurse, sharing that index as an endpoint.
		for (int i = firstPoint; i < lastPoint; i++)
		{
			var curDist = PerpendicularDistance(points[firstPoint], points[lastPoint], points[i]);
			if (curDist > dist)
			{
				dist = curDist;
				index = i;
			}
		}

		if (dist > tolerance && index != 0)
		{
			pointIndexsToKeep.Add(index);
			DouglasPeuckerReduction(points, firstPoint, index, tolerance, ref pointIndexsToKeep);
			DouglasPeuckerReduction(points, index, lastPoint, tolerance, ref pointIndexsToKeep);
		}
	}
}
