/*
 * Checks a layer's bit in a mask: OR-ing that bit in must leave the mask unchanged.
 */
using UnityEngine;

public static class LayerMaskExtensions
{
    public static bool Contains(this LayerMask layerMask, int layer)
    {
        // For example, mask 8 with layer 3 stays 8, so the result is true.
        return (int)layerMask == ((int)layerMask | 1 << layer);
    }
}
