using UnityEngine;

/// <summary>
/// A quadtree of items with bounds, made of QuadNode; NodeAction is what QuadNode.ForEach runs on each node.
/// </summary>
public class QuadTree<T> where T : IBoundsProvider
{
    public delegate void NodeAction(QuadNode<T> node);
}

public static class RectExtensions
{
    /// <summary>True when <paramref name="inner"/> lies entirely within <paramref name="outer"/>.</summary>
    public static bool Contains(Rect outer, Rect inner)
    {
        return inner.xMin >= outer.xMin && inner.xMax <= outer.xMax && inner.yMin >= outer.yMin && inner.yMax <= outer.yMax;
    }
}
