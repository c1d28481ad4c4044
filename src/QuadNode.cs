/// <summary>
/// A quadtree node that stores items by their bounding rectangles. Insert pushes each item down to
/// the deepest child quadrant that fully contains it, creating four equal children on first use,
/// and keeps items that straddle a split at the current node. Query collects this node's
/// overlapping items, then either recurses into overlapping children or takes every item under
/// children that the query area fully covers. Move, ForEach, TotalCount and AllItems all walk the
/// same child list recursively.
/// </summary>
public class QuadNode<T> where T : IBoundsProvider {
    private readonly System.Collections.Generic.List<T> items = new System.Collections.Generic.List<T>();
    private readonly System.Collections.Generic.List<QuadNode<T>> subNodes = new System.Collections.Generic.List<QuadNode<T>>(4);
    private UnityEngine.Rect bounds;
    private void CreateSubNodes() {
        // Subdivision stops at an area of 10 or less; a 4x2 node (area 8) gets no children, so
        // every item it accepts stays in its own Items list.
        if (this.bounds.height * this.bounds.width <= 10f) {
            return;
        }
        float halfWidth = this.bounds.width / 2f;
        float halfHeight = this.bounds.height / 2f;
        // For a 100x100 node at the origin, the children are 50x50 at (0,0), (0,50), (50,0) and
        // (50,50), added in that order.
        this.subNodes.Add(new QuadNode<T>(new UnityEngine.Rect(new UnityEngine.Vector2(this.bounds.xMin, this.bounds.yMin), new UnityEngine.Vector2(halfWidth, halfHeight))));
        this.subNodes.Add(new QuadNode<T>(new UnityEngine.Rect(new UnityEngine.Vector2(this.bounds.xMin, this.bounds.yMin + halfHeight), new UnityEngine.Vector2(halfWidth, halfHeight))));
        this.subNodes.Add(new QuadNode<T>(new UnityEngine.Rect(new UnityEngine.Vector2(this.bounds.xMin + halfWidth, this.bounds.yMin), new UnityEngine.Vector2(halfWidth, halfHeight))));
        this.subNodes.Add(new QuadNode<T>(new UnityEngine.Rect(new UnityEngine.Vector2(this.bounds.xMin + halfWidth, this.bounds.yMin + halfHeight), new UnityEngine.Vector2(halfWidth, halfHeight))));
    }
    public bool IsEmpty {
        get {
            // A node with no children and no items of its own is treated as empty, so Query skips it.
            return this.bounds.width == 0f || this.bounds.height == 0f || (this.subNodes.Count == 0 && this.items.Count == 0);
        }
    }
    public System.Collections.Generic.List<T> Query(UnityEngine.Rect queryArea) {
        System.Collections.Generic.List<T> results = new System.Collections.Generic.List<T>();
        foreach (T item in this.Items) {
            if (queryArea.Overlaps(item.Bounds)) {
                results.Add(item);
            }
        }
        foreach (QuadNode<T> node in this.subNodes) {
            if (!node.IsEmpty) {
                // Once one child contains the whole query area, the loop breaks and later siblings
                // are not checked.
                if (RectExtensions.Contains(node.Bounds, queryArea)) {
                    results.AddRange(node.Query(queryArea));
                    break;
                } else if (RectExtensions.Contains(queryArea, node.Bounds)) {
                    // A child lying entirely inside the query area adds its whole subtree without
                    // per-item overlap tests.
                    results.AddRange(node.AllItems);
                } else if (node.Bounds.Overlaps(queryArea)) {
                    results.AddRange(node.Query(queryArea));
                }
            }
        }
        return results;
    }
    public UnityEngine.Rect Bounds {
        get {
            return this.bounds;
        }
    }
    public QuadNode(UnityEngine.Rect bounds) {
        this.bounds = bounds;
    }
    public void Insert(T item) {
        // An item not fully inside this node is ignored, and nothing tells the caller.
        if (!RectExtensions.Contains(this.bounds, item.Bounds)) {
            return;
        }
        if (this.subNodes.Count == 0) {
            CreateSubNodes();
        }
        // The first child that fully contains the item takes it; an item crossing a split line
        // fits no child and is kept in this node's Items.
        foreach (QuadNode<T> node in this.subNodes) {
            if (RectExtensions.Contains(node.Bounds, item.Bounds)) {
                node.Insert(item);
                return;
            }
        }
        this.Items.Add(item);
    }
    public void Move(UnityEngine.Vector2 offset) {
        foreach (QuadNode<T> node in this.subNodes) {
            node.Move(offset);
        }
        // Only node bounds shift; the items and their own bounds are not touched.
        this.bounds = new UnityEngine.Rect(this.bounds.xMin + offset.x, this.bounds.yMin + offset.y, this.bounds.width, this.bounds.height);
    }
    public System.Collections.Generic.List<T> Items {
        get {
            return this.items;
        }
    }
    public void ForEach(QuadTree<T>.NodeAction action) {
        // Pre-order: each node is visited before its children.
        action(this);
        foreach (QuadNode<T> node in this.subNodes) {
            node.ForEach(action);
        }
    }
    public int TotalCount {
        get {
            int count = 0;
            foreach (QuadNode<T> node in this.subNodes) {
                count += node.TotalCount;
            }
            count += this.Items.Count;
            return count;
        }
    }
    public void LogData() {
        UnityEngine.Debug.Log(this.bounds.ToString() + " Count: " + this.AllItems.Count.ToString());
        if (this.subNodes.Count > 0) {
            // Only the chain of first children is logged, each level reporting its full subtree
            // count.
            this.subNodes[0].LogData();
        }
    }
    public System.Collections.Generic.List<T> AllItems {
        get {
            System.Collections.Generic.List<T> result = new System.Collections.Generic.List<T>();
            foreach (QuadNode<T> node in this.subNodes) {
                result.AddRange(node.AllItems);
            }
            // Children's items come first, then this node's own.
            result.AddRange(this.Items);
            return result;
        }
    }
}
