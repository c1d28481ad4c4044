/*
 * Renders the attached reflection probe into a mipmapped cubemap published as the global shader
 * texture "ME_Reflection", then re-renders it whenever a directional light found at startup
 * changes intensity.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class ME_Reflection : MonoBehaviour
{
	
	public RenderTexture tex;	//See: https://docs.unity3d.com/ScriptReference/RenderTexture.html
	
	ReflectionProbe reflectionProbe;
	
	List<Light> lights;
	/// <summary>
	/// Parallel to lights: intensities[i] is the last intensity seen for lights[i].
	/// </summary>
	List<float> intensities;
	
	void Awake() 
	{	
		//Find all contributing lights
		var allLights = FindObjectsOfType<Light>();
		lights = new List<Light>();
		intensities = new List<float>();
		foreach (Light l in allLights) {
			if ( l.type == LightType.Directional ) {
				lights.Add(l);
				intensities.Add(l.intensity);
			}
		}
		
		//Get attached ReflectionProbe and create texture
		reflectionProbe = GetComponent<ReflectionProbe> ();
		tex = new RenderTexture (reflectionProbe.resolution, reflectionProbe.resolution, 0);
		tex.dimension =  UnityEngine.Rendering.TextureDimension.Cube;
		tex.useMipMap = true;
		Shader.SetGlobalTexture ("ME_Reflection", tex);
		reflectionProbe.RenderProbe (tex);
	}
	
	void Update() {
		bool changed = false;
		for (int i=0;i<lights.Count;i++) {
			// Changes of 0.001 or less are ignored; 1.0 to 1.0005 keeps the stored 1.0, so slow
			// drift builds up until it crosses the threshold.
			if ( Mathf.Abs(lights[i].intensity - intensities[i])>0.001f) {
				changed = true;
				intensities[i] = lights[i].intensity;
			}
		}
		
		// One render covers all lights that changed this frame.
		if ( changed ) {
			reflectionProbe.RenderProbe (tex);
		}
	}
}
