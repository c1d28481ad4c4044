/*
 * Each frame, copies the scene's GlobalFog settings onto this object's material, after Start
 * switches that material to custom fog.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class AquasCustomFog : MonoBehaviour
{
	private GlobalFog globalFog;
    private Material fogMaterial;

	private void Update()
	{
		// Nothing is copied if the scene has no GlobalFog.
		if (globalFog != null && fogMaterial != null)
		{
			// For example, a startDistance of 4 gives _FogDistance 10, and a density of 0.5 gives
			// _FogFade 1.5.
			fogMaterial.SetFloat("_FogDistance", globalFog.startDistance * 2.5f);
			fogMaterial.SetFloat("_FogFade", globalFog.globalDensity + 1f);
			fogMaterial.SetColor("_FogColor", globalFog.globalFogColor);
		}
	}

	private void Start()
	{
		globalFog = UnityEngine.Object.FindObjectOfType<GlobalFog>();
		Renderer renderer = GetComponent<Renderer>();
		fogMaterial = renderer.material;
		fogMaterial.SetFloat("_EnableCustomFog", 1f);
	}
}
