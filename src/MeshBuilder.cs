/*
 * Destroys every built mesh, then empties the mesh list and all geometry buffers and zeroes the
 * vertex offset.
 */
using System;
using UnityEngine;

public partial class MeshBuilder
{
	public void ClearMeshes()
	{
		for (int i = 0; i < this.Meshes.Count; i++)
		{
			// Play mode uses deferred Destroy; outside play mode Unity requires DestroyImmediate.
			if (Application.isPlaying)
			{
				UnityEngine.Object.Destroy(this.Meshes[i]);
			}
			else
			{
				UnityEngine.Object.DestroyImmediate(this.Meshes[i]);
			}
		}
		this.Meshes.Clear();
		this.vertexOffset = 0;
		this.vertices.Clear();
		this.triangles.Clear();
		this.primaryUvs.Clear();
		this.secondaryUvs.Clear();
		this.auxCoords.Clear();
		this.normals.Clear();
	}

	public int MaxBatchSize;

	public LayerMask CullLayers;

	public Transform Anchor;

	public Bounds MeshBounds;

	public int SegmentCount;

	private int vertexOffset;
}
