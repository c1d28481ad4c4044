// Stand-in for Unity's small core enums: HideFlags, SendMessageOptions, PrimitiveType, Space.
using System;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32,
        DontSave = 52, HideAndDontSave = 61
    }

    public enum SendMessageOptions
    {
        RequireReceiver, DontRequireReceiver
    }

    public enum PrimitiveType
    {
        Sphere, Capsule, Cylinder, Cube, Plane, Quad
    }

    public enum Space
    {
        World, Self
    }
}
