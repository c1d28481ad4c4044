using System.Collections.Generic;
using UnityEngine;

public partial class PathGeometry
{
    /// <summary>
    /// Reduces a shape (< Vector2 >) into a smaller shape with fewer vertexes using Douglas-Peuker method
    ///
    // ReSharper disable once CommentTypo
    //        A---------B------------------F
    //                     \            / |
    //                       \         /   |
    //                         C      D
    //                                  \  |
    //                                   E |
    /// </summary>
    /// <param name="list"></param>
    /// <param name="startIndex"></param>
    /// <param name="lastIndex"></param>
    /// <param name="epsilon"></param>
    /// <returns></returns>
    public static List<Vector2> DouglasPeucker(List<Vector2> list, int startIndex, int lastIndex, float epsilon)
    {
        // Starting at zero means the split point only moves when some distance is positive. A
        // fully collinear span keeps indexFarthest at startIndex and is never split.
        var largestDistance = 0f;
        var indexFarthest = startIndex;

        for (var i = indexFarthest + 1; i < lastIndex; i++)
        {
            var distance = PerpendicularDistance(list[startIndex], list[lastIndex], list[i]);
            if (distance > largestDistance)
            {
                indexFarthest = i;
                largestDistance = distance;
            }
        }

        // The comparison is strict, so a point exactly epsilon away is dropped.
        if (largestDistance > epsilon)
        {
            var firstHalf = DouglasPeucker(list, startIndex, indexFarthest, epsilon);

            var secondHalf = DouglasPeucker(list, indexFarthest, lastIndex, epsilon);


            var result = new List<Vector2>();
            // Skip the last point of the first half because it is the point at indexFarthest,
            // which the second half also starts with; keeping it would duplicate that vertex.
            for (var i = 0; i < firstHalf.Count - 1; i++)
            {
                result.Add(firstHalf[i]);
            }

            foreach (var point in secondHalf)
            {
                result.Add(point);
            }

            return result;
        }

        // Every point between the two ends is within epsilon, so only the endpoints are kept. This
        // also applies when the ends are adjacent and the loop ran zero times.
        return new List<Vector2>(new[] { list[startIndex], list[lastIndex] });
    }

    #region Helper methods

    /// <summary>
    /// Distance between a point and a line
    ///
    //            A---------B------------------F
    //                        \            / |
    //                          \         /   |
    //                            C      D
    //                                     \  |
    //                                      E |
    /// </summary>
    /// <param name="PointA"></param>
    /// <param name="PointB"></param>
    /// <param name="PointC"></param>
    /// <returns></returns>
    public static float PerpendicularDistance(Vector2 PointA, Vector2 PointB, Vector2 PointC)
    {
        // Half the absolute shoelace determinant gives the area of triangle ABC.
        var area = Mathf.Abs(0.5f * (PointA.x * PointB.y + PointB.x * PointC.y + PointC.x * PointA.y -
                                     PointB.x * PointA.y - PointC.x * PointB.y - PointA.x * PointC.y));
        var bottom = Mathf.Sqrt(Mathf.Pow(PointA.x - PointB.x, 2f) + Mathf.Pow(PointA.y - PointB.y, 2f));

        // Twice the area divided by base AB gives C's distance from line AB. For A(0,0), B(4,0),
        // C(1,3): area 6, base 4, result 3. If A equals B the base is zero.
        return area / bottom * 2f;
    }

    #endregion
}
