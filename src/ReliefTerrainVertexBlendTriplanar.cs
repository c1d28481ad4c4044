/*
 * Computes mip offsets from texture widths and writes them into the renderer's shared material, or
 * into the `material` field when there is no renderer. It also writes the mesh's world-space XZ
 * bounds to `_TERRAIN_PosSize`. `SetupMIPOffsets` runs once in `Awake`, and again every frame in
 * edit mode. In play mode the component disables itself after `Awake`, so the values stay fixed.
 */
using UnityEngine;

[AddComponentMenu("Relief Terrain/Helpers/MIP solver for standalone shader")]
[ExecuteInEditMode]
public class ReliefTerrainVertexBlendTriplanar : MonoBehaviour {
	
	public Texture2D tmp_globalColorMap;
	public GeometryVsTerrainBlend painterInstance;
	public string save_path_colormap = "";

	public Material material;

	public void SetTopPlanarUVBounds() {
		if (GetComponent<Renderer>()==null && material==null) return;
		// The renderer's `sharedMaterial` wins over the field, and writing to it changes every
		// object that shares that material asset.
		var mat_here = GetComponent<Renderer>()==null? material : GetComponent<Renderer>().sharedMaterial;
		if (mat_here==null) return;
		
		var mf = GetComponent(typeof(MeshFilter)) as MeshFilter;
		if (mf==null) return;
		Vector3[] vertices = mf.sharedMesh.vertices;
		if (vertices.Length==0) return;
		Vector3 first = transform.TransformPoint(vertices[0]);
		// `bounds` holds min x, min z, max x, max z while scanning the vertices.
		Vector4 bounds = new Vector4(first.x,first.z, first.x,first.z);
		for (int i=1;i<vertices.Length;i++) {
			Vector3 this_v = transform.TransformPoint (vertices[i]);
			if (this_v.x<bounds.x) bounds.x = this_v.x;
			if (this_v.z<bounds.y) bounds.y = this_v.z;
			if (this_v.x>bounds.z) bounds.z = this_v.x;
			if (this_v.z>bounds.w) bounds.w = this_v.z;
		}
		// Max values become width and depth: x spanning 10..30 gives `bounds.x`=10 and
		// `bounds.z`=20.
		bounds.z -= bounds.x;
		bounds.w -= bounds.y;
		
		mat_here.SetVector("_TERRAIN_PosSize", bounds);
	}
	void Awake () {
		SetupMIPOffsets();
		if (Application.isPlaying) {
			// With the component disabled, `Update` stops, so in play mode the offsets are
			// computed only once.
			this.enabled = false;
		}
	}

	void Update () {
		if (!Application.isPlaying) {
			SetupMIPOffsets();
		}
	}

	void SetupTex(string name, string name2, float scale=1, float offset=0) {
		if (GetComponent<Renderer>()==null && material==null) return;
		var mat_here = GetComponent<Renderer>()==null? material : GetComponent<Renderer>().sharedMaterial;
		if (mat_here==null) return;
		Texture tmp = mat_here.GetTexture(name);
		if (tmp!=null) {
			int texSize = mat_here.GetTexture(name).width;
			// The offset is log2(effective size / 1024) plus `offset`. A 512 texture at scale 1
			// gives -1, and 2048 gives +1.
			mat_here.SetFloat(name2, -Mathf.Log(1024f/(texSize*scale)) / Mathf.Log(2f) + offset);	
		}
	}

	public void SetupMIPOffsets() {
		if (GetComponent<Renderer>()==null && material==null) return;
		var mat_here = GetComponent<Renderer>()==null? material : GetComponent<Renderer>().sharedMaterial;
		if (mat_here==null) return;

		if (mat_here.HasProperty("_SplatAtlasA")) {
			// A 1024 atlas here gives 0 - 1 = -1.
			SetupTex("_SplatAtlasA", "rtp_mipoffset_color", 1, -1);
		}
		if (mat_here.HasProperty("_SplatA0")) {
			SetupTex("_SplatA0", "rtp_mipoffset_color");
		}
		SetupTex("_BumpMap01", "rtp_mipoffset_bump");
		SetupTex("_TERRAIN_HeightMap", "rtp_mipoffset_height");

		if (mat_here.HasProperty("_BumpMapGlobal")) {
			// The global normal map feeds three offsets, each with its own tiling scale taken from
			// the material.
			SetupTex("_BumpMapGlobal", "rtp_mipoffset_globalnorm", mat_here.GetFloat("_BumpMapGlobalScale"), mat_here.GetFloat("rtp_mipoffset_globalnorm_offset"));
			if (mat_here.HasProperty("_SuperDetailTiling")) SetupTex("_BumpMapGlobal", "rtp_mipoffset_superdetail", mat_here.GetFloat("_SuperDetailTiling"));
			if (mat_here.HasProperty("TERRAIN_FlowScale")) SetupTex("_BumpMapGlobal", "rtp_mipoffset_flow", mat_here.GetFloat("TERRAIN_FlowScale"), mat_here.GetFloat("TERRAIN_FlowMipOffset"));
		}

		if (mat_here.HasProperty("TERRAIN_RippleMap")) {
			SetupTex("TERRAIN_RippleMap", "rtp_mipoffset_ripple", mat_here.GetFloat("TERRAIN_RippleScale"));
		}
		if (mat_here.HasProperty("TERRAIN_CausticsTex")) {
			SetupTex("TERRAIN_CausticsTex", "rtp_mipoffset_caustics", mat_here.GetFloat("TERRAIN_CausticsTilingScale"));
		}
		
	}

}
