/*
 * Adds a RegionFill to every descendant when enabled and removes them when disabled, so each
 * child's box collider shows as a coloured cube while this is active. A new random
 * half-transparent colour is stored in the static field before the components are added, and each
 * new RegionFill reads it when enabled.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RegionFiller : MonoBehaviour
{
    public int childCount;
    public static Color staticCol;

    void OnEnable()
    {
        FillRegions();
        childCount = transform.childCount;
    }

    void OnDisable()
    {
        RemoveFills();
    }

    void OnDrawGizmos()
    {

    }

    void FillRegions()
    {
        Transform[] allChildren = GetComponentsInChildren<Transform>();
        RegionFill reg = new RegionFill();
        staticCol = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value, 0.5f);
        // Starts at 1 because GetComponentsInChildren returns this object's own transform first.
        for (int i = 1; i < allChildren.Length; ++i)
        {
            if (!allChildren[i].TryGetComponent<RegionFill>(out reg))
            {
                allChildren[i].gameObject.AddComponent<RegionFill>();
            }
        }
    }

    void RemoveFills()
    {
        Transform[] allChildren = GetComponentsInChildren<Transform>();
        RegionFill reg = new RegionFill();
        for (int i = 1; i < allChildren.Length; ++i)
        {
            if (allChildren[i].TryGetComponent<RegionFill>(out reg))
            {
                DestroyImmediate(reg);
            }
        }
    }
}
