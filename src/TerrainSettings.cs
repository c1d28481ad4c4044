/*
 * Each frame, in the editor and in play mode, copies these inspector settings into global shader
 * values and, outside play mode, onto the attached Terrain's basemap distance.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TerrainSettings : MonoBehaviour
{
	public bool disableBasemap = true;
	
	public bool cutoutMode = true;
	public float cutoutModeHideAlpha = 0.5f;

	public bool noShadowsMode = false;


	void Update()
	{
		if (disableBasemap && !Application.isPlaying && GetComponent<Terrain>())
		{
			GetComponent<Terrain>().basemapDistance = 1e6f;
		}

		if (cutoutMode)
		{
			Shader.SetGlobalFloat("_CutoutModeHideAlpha", cutoutModeHideAlpha);
			Shader.SetGlobalFloat("_CutoutModeHideAlpha2", cutoutModeHideAlpha);
		}
		else
		{
			Shader.SetGlobalFloat("_CutoutModeHideAlpha", -1f);
			Shader.SetGlobalFloat("_CutoutModeHideAlpha2", 9f);
		}

		if (noShadowsMode)
		{
			// globalMaximumLOD applies to every shader in the scene, not only to terrain.
			Shader.globalMaximumLOD = 1001;
		}
		else
		{
			Shader.globalMaximumLOD = 1000;
		}
	}
}
