/*
 * Configures a post-processing material for chromatic aberration from the model's settings,
 * falling back to a three-pixel red-green-blue lookup texture when no spectral texture is set.
 * Prepare builds that lookup once and reuses it, and OnDisable destroys it so the next Prepare
 * rebuilds it.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public sealed class ChromaticAberrationRenderer : EffectRendererBase<ChromaticAberrationModel>
{
	public override bool IsSupported
	{
		get
		{
			// The effect is active only when it is enabled, its intensity is above zero, and
			// HudLayout's CEIKCHKJPOP is false.
			return base.EffectSettingsSource.enabled && base.EffectSettingsSource.settings.intensity > 0f && !base.HudLayout.CEIKCHKJPOP;
		}
	}

	public override void Prepare(Material material)
	{
		ChromaticAberrationModel.Settings settings = base.EffectSettingsSource.settings;
		Texture2D texture2D = settings.spectralTexture;
		if (texture2D == null)
		{
			if (this.spectrumLut == null)
			{
				this.spectrumLut = new Texture2D(3, 1, TextureFormat.RGB24, false)
				{
					name = "Chromatic Aberration Spectrum Lookup",
					filterMode = FilterMode.Bilinear,
					wrapMode = TextureWrapMode.Clamp,
					anisoLevel = 0,
					hideFlags = HideFlags.DontSave
				};
				this.spectrumLut.SetPixels(new Color[]
				{
					new Color(1f, 0f, 0f),
					new Color(0f, 1f, 0f),
					new Color(0f, 0f, 1f)
				});
				this.spectrumLut.Apply();
			}
			texture2D = this.spectrumLut;
		}
		material.EnableKeyword("CHROMATIC_ABERRATION");
		// Intensity is scaled down before it reaches the shader, so an intensity of 1 is sent as
		// 0.03.
		material.SetFloat(ChromaticAberrationRenderer.ShaderPropertyIds.AmountId, settings.intensity * 0.03f);
		material.SetTexture(ChromaticAberrationRenderer.ShaderPropertyIds.SpectrumId, texture2D);
	}

	public override void OnDisable()
	{
		ObjectDestroyer.Destroy(this.spectrumLut);
		this.spectrumLut = null;
	}

	private Texture2D spectrumLut;

	private static class ShaderPropertyIds
	{
		internal static readonly int AmountId = Shader.PropertyToID("_ChromaticAberration_Amount");

		internal static readonly int SpectrumId = Shader.PropertyToID("_ChromaticAberration_Spectrum");
	}
}
