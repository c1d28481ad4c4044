/*
 * Adds an alpha-blended texture overlay to the game camera and fades its intensity linearly from 1
 * over a grace period, removing the overlay when this object is destroyed.
 */
using UnityStandardAssets.ImageEffects;
using UnityEngine;

public class ScreenOverlayEffect : MonoBehaviour
{
	public Texture2D overlayTexture;

	float startTime;

	internal float Intensity;

	ScreenOverlay overlay;

	float gracePeriod = 1.0f;

	void Start()
	{
		startTime = Time.time;
		
		overlay = GameObjectSingleton<ApplicationController>.Instance.GameCamera.gameObject.AddComponent<ScreenOverlay>();
		overlay.texture = overlayTexture;
		overlay.blendMode = ScreenOverlay.OverlayBlendMode.AlphaBlend;
		overlay.intensity = 1.0f;
		overlay.overlayShader = Shader.Find("Hidden/BlendModesOverlay_TextureAlpha");
		
		AutoDestroyParticle p = this.GetComponent<AutoDestroyParticle>();
		// A zero lifetime is skipped so the divisor in Update never becomes zero.
		if(p != null && p.Lifetime != 0) {
			gracePeriod = p.Lifetime;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		// With a 2-second grace period, 1 second after Start this gives 0.5.
		Intensity = 1.0f - ((Time.time - startTime) / gracePeriod);
		overlay.intensity = Intensity;
	}
	
	void OnDestroy() {
		GameObject.Destroy(overlay);
	}
}
