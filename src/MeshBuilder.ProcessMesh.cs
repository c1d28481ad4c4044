/*
 * Builds one Unity mesh from the buffered vertex, index, UV and normal lists, adds it to Meshes,
 * then clears the buffers for the next batch.
 */
using UnityEngine;

public partial class MeshBuilder
{
	public void ProcessMesh(Vector3 w_offset, bool isTransparent = false)
	{
		// With no vertices, nothing is built and no buffer is cleared.
		if (vertices.Count == 0)
		{
			return;
		}
		Mesh mesh = new Mesh { hideFlags = HideFlags.DontSave };
		mesh.SetVertices(vertices);
		// Bounds are skipped here and computed once by RecalculateBounds after all data is set.
		mesh.SetIndices(triangles.ToArray(), MeshTopology.Triangles, 0, false);
		mesh.SetUVs(0, primaryUvs);
		mesh.SetUVs(1, secondaryUvs);
		mesh.SetUVs(2, auxCoords);
		mesh.SetNormals(normals);
		mesh.RecalculateBounds();
		Meshes.Add(mesh);
		vertexOffset = 0;
		vertices.Clear();
		triangles.Clear();
		primaryUvs.Clear();
		secondaryUvs.Clear();
		auxCoords.Clear();
		normals.Clear();
	}
}
