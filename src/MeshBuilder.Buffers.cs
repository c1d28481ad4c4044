/*
 * Holds the growing vertex, index, UV and normal lists a mesh is built from, plus a unit-quad
 * template set up once in the constructor, whose corners, UVs and indices share one ordering.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class MeshBuilder
{
    public float UvScale = 1f;
    public float ExtraScale = 1f;

    private readonly List<Vector3> vertices = new List<Vector3>();
    private readonly List<int> triangles = new List<int>();
    private readonly List<Vector2> primaryUvs = new List<Vector2>();
    private readonly List<Vector2> secondaryUvs = new List<Vector2>();
    private readonly List<Vector2> auxCoords = new List<Vector2>();
    private readonly List<Vector3> normals = new List<Vector3>();

    public List<Mesh> Meshes = new List<Mesh>();

    /// <summary>
    /// Corner offsets of a 1×1 square centred on the origin in the XY plane; element i pairs with
    /// sourceUvs[i].
    /// </summary>
    private readonly Vector3[] sourceNormals = new Vector3[4];
    private readonly Vector2[] sourceUvs = new Vector2[4];
    /// <summary>
    /// Forms triangles (0,1,2) and (1,0,3), which share the diagonal from corner 0 at (-0.5,-0.5)
    /// to corner 1 at (0.5,0.5).
    /// </summary>
    private readonly int[] indexPalette = new int[6];

    /// <summary>
    /// 60000 sits below the 65535 vertices that Unity's default 16-bit index format can address.
    /// </summary>
    private int flushThreshold = 60000;

    public MeshBuilder()
    {
        sourceNormals[0] = new Vector3(-0.5f, -0.5f, 0f);
        sourceNormals[1] = new Vector3(0.5f, 0.5f, 0f);
        sourceNormals[2] = new Vector3(0.5f, -0.5f, 0f);
        sourceNormals[3] = new Vector3(-0.5f, 0.5f, 0f);

        sourceUvs[0] = new Vector2(0f, 0f);
        sourceUvs[1] = new Vector2(1f, 1f);
        sourceUvs[2] = new Vector2(1f, 0f);
        sourceUvs[3] = new Vector2(0f, 1f);

        indexPalette[0] = 0;
        indexPalette[1] = 1;
        indexPalette[2] = 2;
        indexPalette[3] = 1;
        indexPalette[4] = 0;
        indexPalette[5] = 3;
    }
}
