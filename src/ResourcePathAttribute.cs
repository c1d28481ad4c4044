/*
 * Attaches a resource path string, set once at construction, to a field as Unity property
 * metadata.
 */
using UnityEngine;

public sealed class ResourcePathAttribute : PropertyAttribute
{
    public readonly string ResourcePath;

    public ResourcePathAttribute(string resourcePath)
    {
        this.ResourcePath = resourcePath;
    }
}
