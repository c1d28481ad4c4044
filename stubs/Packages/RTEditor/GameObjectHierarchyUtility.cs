// Stand-in for Runtime Transform Gizmos' hierarchy helpers: children, roots, layers, scale and object boxes.
using System.Collections.Generic;
using UnityEngine;

public static class GameObjectHierarchyUtility
{
    public static List<GameObject> GetAllChildrenIncludingSelf(GameObject root)
    {
        List<GameObject> result = new List<GameObject>();
        foreach (Transform child in root.GetComponentsInChildren<Transform>(true)) result.Add(child.gameObject);
        return result;
    }

    // The objects none of whose ancestors is in the collection.
    public static HashSet<GameObject> GetRootObjectsFromObjectCollection(IEnumerable<GameObject> gameObjects)
    {
        HashSet<GameObject> all = new HashSet<GameObject>(gameObjects);
        HashSet<GameObject> roots = new HashSet<GameObject>();
        foreach (GameObject gameObject in all)
        {
            Transform parent = gameObject.transform.parent;
            while (parent != null && !all.Contains(parent.gameObject)) parent = parent.parent;
            if (parent == null) roots.Add(gameObject);
        }
        return roots;
    }

    public static void SetLayerForEntireHierarchy(GameObject root, int layer)
    {
        foreach (Transform child in root.GetComponentsInChildren<Transform>(true)) child.gameObject.layer = layer;
    }

    // Sets the local scale that gives the object this world scale under its parent.
    public static void SetAbsoluteScale(GameObject gameObject, Vector3 worldScale)
    {
        Transform parent = gameObject.transform.parent;
        Vector3 parentScale = parent != null ? parent.lossyScale : Vector3.one;
        gameObject.transform.localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
    }

    // The mesh box of the object itself, in its own space; invalid when it has no mesh.
    public static Bounds GetModelSpaceAABB(GameObject gameObject)
    {
        MeshFilter filter = gameObject.GetComponent<MeshFilter>();
        if (filter != null && filter.sharedMesh != null) return filter.sharedMesh.bounds;
        SkinnedMeshRenderer skinned = gameObject.GetComponent<SkinnedMeshRenderer>();
        if (skinned != null && skinned.sharedMesh != null) return skinned.sharedMesh.bounds;
        return BoundsValidator.GetInvalidBoundsInstance();
    }

    // The boxes of the root and all its children, in the root's space.
    public static Bounds GetHierarchyModelSpaceAABB(GameObject root)
    {
        Bounds result = BoundsValidator.GetInvalidBoundsInstance();
        Matrix4x4 worldToRoot = root.transform.worldToLocalMatrix;
        foreach (GameObject gameObject in GetAllChildrenIncludingSelf(root))
        {
            Bounds box = GetModelSpaceAABB(gameObject);
            if (!BoundsValidator.IsValid(box)) continue;
            box = TransformBounds(box, worldToRoot * gameObject.transform.localToWorldMatrix);
            if (BoundsValidator.IsValid(result)) result.Encapsulate(box);
            else result = box;
        }
        return result;
    }

    public static Bounds GetWorldAABB(GameObject gameObject)
    {
        Bounds box = GetModelSpaceAABB(gameObject);
        return BoundsValidator.IsValid(box) ? TransformBounds(box, gameObject.transform.localToWorldMatrix) : box;
    }

    // The screen rectangle round the object's world box (round its position when it has none).
    public static Rect GetScreenRectangle(GameObject gameObject, Camera camera)
    {
        Bounds box = GetWorldAABB(gameObject);
        if (!BoundsValidator.IsValid(box)) box = new Bounds(gameObject.transform.position, Vector3.zero);
        Vector3 min = box.min, max = box.max;
        Vector2 low = new Vector2(float.MaxValue, float.MaxValue), high = new Vector2(float.MinValue, float.MinValue);
        for (int i = 0; i < 8; i++)
        {
            Vector3 corner = new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z);
            Vector2 screen = camera.WorldToScreenPoint(corner);
            low = Vector2.Min(low, screen);
            high = Vector2.Max(high, screen);
        }
        return Rect.MinMaxRect(low.x, low.y, high.x, high.y);
    }

    private static Bounds TransformBounds(Bounds box, Matrix4x4 matrix)
    {
        Vector3 min = box.min, max = box.max;
        Bounds result = new Bounds(matrix.MultiplyPoint3x4(min), Vector3.zero);
        for (int i = 1; i < 8; i++)
        {
            result.Encapsulate(matrix.MultiplyPoint3x4(new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z)));
        }
        return result;
    }

    private static float Divide(float value, float by)
    {
        return by != 0f ? value / by : value;
    }
}

// Stand-in for the package's bounds check: an invalid box has negative size.
public static class BoundsValidator
{
    public static Bounds GetInvalidBoundsInstance()
    {
        return new Bounds(Vector3.zero, new Vector3(-1f, -1f, -1f));
    }

    public static bool IsValid(Bounds bounds)
    {
        Vector3 size = bounds.size;
        return size.x >= 0f && size.y >= 0f && size.z >= 0f;
    }
}
