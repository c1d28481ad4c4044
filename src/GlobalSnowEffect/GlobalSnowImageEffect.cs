/*
 * Composites snow onto the camera's opaque image using settings and materials from a sibling
 * GlobalSnow component, which is fetched on enable. When distance shading is active, it first
 * renders a distant-snow layer into a temporary texture and binds it to the compose material. It
 * then sets the frost parameters and blits through the compose material with a pass chosen by
 * altitude mode. Otherwise it copies source to destination unchanged.
 */
using UnityEngine;

namespace GlobalSnowEffect
{
	[ExecuteInEditMode]
	[HelpURL("http://talbenex.com/taptapgo")]
	[DisallowMultipleComponent]
	public class GlobalSnowImageEffect : MonoBehaviour
	{
		GlobalSnow globalSnow;

		void OnEnable ()
		{
			globalSnow = GetComponent<GlobalSnow> ();
		}


		[ImageEffectOpaque]
		void OnRenderImage (RenderTexture source, RenderTexture destination)
		{
			if (!enabled || globalSnow == null) {
				Graphics.Blit (source, destination);
				return;
			}

			Material composeMat = globalSnow.composeMat;
			Camera cam = globalSnow.sceneCamera;
			// Cameras other than the scene camera, such as the scene view, get a plain copy unless
			// showSnowInSceneView is set.
			if (composeMat == null || cam == null || (!globalSnow.showSnowInSceneView && Camera.current != cam)) {
				Graphics.Blit (source, destination);
				return;
			}


			if (globalSnow.addDistanceSnowLayer && !globalSnow.disableDistanceShading && globalSnow.distantSnowMat!=null) {
				RenderTexture tempRT = RenderTexture.GetTemporary (cam.pixelWidth, cam.pixelHeight, 24, RenderTextureFormat.ARGB32);
				globalSnow.distantSnowMat.SetMatrix ("_ClipToWorld", cam.cameraToWorldMatrix * cam.projectionMatrix.inverse);
				globalSnow.distantSnowMat.SetMatrix ("_CamToWorld", cam.cameraToWorldMatrix);
				Graphics.Blit (source, tempRT, globalSnow.distantSnowMat);
				composeMat.SetTexture ("_DistantSnow", tempRT);
				RenderTexture.ReleaseTemporary (tempRT);
			}
			
				
			bool includeFrost = globalSnow.includeFrost && globalSnow.frostIntensity > 0;
			// Frost x is zero unless frost is included with positive intensity; for example,
			// frostThickness 0.1 gives y 5.0 and frostFallOff 50 gives z 0.5.
			composeMat.SetVector ("_FrostIntensity", new Vector3 (includeFrost ? globalSnow.frostAmount*globalSnow.frostIntensity*5: 0, 5.1f-globalSnow.frostThickness, globalSnow.frostFallOff*0.01f));

			int i = globalSnow.altitudeMode ? 1 : 0;
					
			Graphics.Blit (source, destination, composeMat, i);
		}
	}
}
