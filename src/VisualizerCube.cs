/*
 * Builds the MeshFilter's mesh from Points, reading each run of eight points as the corners of one
 * six-faced shape that gets its own submesh. Start calls Refresh, which can move the object to the
 * origin, then stores 24 vertices per shape from GetVertices and indexes them with GetTriangles.
 */
using UnityEngine;

public class VisualizerCube : MonoBehaviour {
	[Tooltip("Set this to dynamic updating")]
	bool willReset = true;
	public Vector3[] Points;
	public Color BaseColor {
		get {
			return GetComponent<Renderer> ().material.GetColor ("_Color");
		}
		set {
			GetComponent<Renderer> ().material.SetColor ("_Color", value);
		}
	}
	public void DisableWillReset() {
		willReset = false;
	}

	// Use this for initialization
	void Start () {
		Refresh ();
	}
	public void Refresh(){
		if (willReset) {
			transform.position = new Vector3 (0,0,0);
		}
		Mesh mesh = GetComponent<MeshFilter> ().mesh;
		mesh.Clear ();
		mesh.vertices = GetVertices ();
		// Division floors, so leftover points past a multiple of eight get no submesh; 20 points
		// give 2.
		mesh.subMeshCount = Points.Length/8;
		for (int i = 0; i < Points.Length/8; i++){
			// Shape i's vertices start at i*24, where GetVertices copies them; shape 1 uses 24 to
			// 47.
			mesh.SetTriangles (GetTriangles (i*8*3), i);
		}
		mesh.RecalculateBounds ();
		mesh.RecalculateNormals ();
	}
	Vector3[] GetVertices() {
		Vector3[] res = new Vector3[Points.Length * 3];
		for (int i = 0; i < Points.Length/8; i++) {
			int s = i * 8;
			// Each four consecutive entries form one face, listed in winding order.
			Vector3[] v = {
				Points[s+0],Points[s+1],Points[s+2],Points[s+3],Points[s+7],Points[s+4],
				Points[s+0],Points[s+3],Points[s+4],Points[s+5],Points[s+1],Points[s+0],
				Points[s+6],Points[s+7],Points[s+3],Points[s+2],Points[s+5],Points[s+6],
				Points[s+2],Points[s+1],Points[s+7],Points[s+6],Points[s+5],Points[s+4]
			};
			v.CopyTo(res, i * 8 * 3);
		}
		return res;
	}

	/// <summary>
	/// Face k at offset+4k becomes triangles (3,1,0) and (3,2,1), 36 indices per shape.
	/// </summary>
	int[] GetTriangles(int offset) {
		return new int[] {
			offset + 3, offset + 1, offset + 0,
			offset + 3, offset + 2, offset + 1,
			offset + 3 + 4, offset + 1 + 4, offset + 0 + 4,
			offset + 3 + 4, offset + 2 + 4, offset + 1 + 4,
			offset + 3 + 8, offset + 1 + 8, offset + 0 + 8,
			offset + 3 + 8, offset + 2 + 8, offset + 1 + 8,
			offset + 3 + 12, offset + 1 + 12, offset + 0 + 12,
			offset + 3 + 12, offset + 2 + 12, offset + 1 + 12,
			offset + 3 + 16, offset + 1 + 16, offset + 0 + 16,
			offset + 3 + 16, offset + 2 + 16, offset + 1 + 16,
			offset + 3 + 20, offset + 1 + 20, offset + 0 + 20,
			offset + 3 + 20, offset + 2 + 20, offset + 1 + 20,
		};
	}
}
