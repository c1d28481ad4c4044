/*
 * Adds film grain to a post-processing material. Each Prepare call renders fresh noise into a
 * 192x192 half-float lookup texture with a generator shader, then binds that texture to the
 * material with scale and random offset parameters. The lookup texture is kept between calls and
 * rebuilt only when it is missing or lost. OnDisable releases it.
 */
using System;
using UnityEngine;
using UnityEngine.PostProcessing;

public sealed class GrainRenderer : EffectRendererBase<GrainModel>
{
	private static class GrainShaderIds
	{
		internal static readonly int GrainParams1Id = Shader.PropertyToID("_Grain_Params1");

		internal static readonly int GrainParams2Id = Shader.PropertyToID("_Grain_Params2");

		internal static readonly int GrainTextureId = Shader.PropertyToID("_GrainTex");

		internal static readonly int PhaseId = Shader.PropertyToID("_Phase");
	}

	private RenderTexture _grainLookupRT;

	public override bool IsSupported
	{
		get
		{
			// Grain is skipped when intensity is zero, when half-float render textures are
			// unavailable, or when the context reports an interruption.
			return EffectSettingsSource.enabled && EffectSettingsSource.settings.intensity > 0f && SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGBHalf) && !HudLayout.Interrupted;
		}
	}

	public override void Prepare(Material material)
	{
		GrainModel.Settings settings = EffectSettingsSource.settings;
		material.EnableKeyword("GRAIN");
		float num = Time.realtimeSinceStartup;
		float outX = UnityEngine.Random.value;
		float outY = UnityEngine.Random.value;
		// The texture is rebuilt when it is absent or its contents were lost, and the stale object
		// is destroyed first.
		if (_grainLookupRT == null || !_grainLookupRT.IsCreated())
		{
			ObjectDestroyer.Destroy(_grainLookupRT);
			_grainLookupRT = new RenderTexture(192, 192, 0, RenderTextureFormat.ARGBHalf)
			{
				filterMode = FilterMode.Bilinear,
				wrapMode = TextureWrapMode.Repeat,
				anisoLevel = 0,
				name = "Grain Lookup Texture"
			};
			_grainLookupRT.Create();
		}
		Material generator = HudLayout.MaterialFactory.Get("Hidden/Post FX/Grain Generator");
		// The phase follows real time, so 10 s gives 0.5, and the noise pattern changes between
		// calls.
		generator.SetFloat(GrainShaderIds.PhaseId, num / 20f);
		// Pass 1 draws colored noise and pass 0 draws monochrome noise.
		Graphics.Blit(null, _grainLookupRT, generator, settings.colored ? 1 : 0);
		material.SetTexture(GrainShaderIds.GrainTextureId, _grainLookupRT);
		material.SetVector(GrainShaderIds.GrainParams1Id, new Vector2(settings.luminanceContribution, settings.intensity * 20f));
		// The scale is target size over texture size over grain size, so a 1920-pixel width at
		// size 1 gives 1920/192/1 = 10.
		material.SetVector(GrainShaderIds.GrainParams2Id, new Vector4((float)HudLayout.Width / (float)_grainLookupRT.width / settings.size, (float)HudLayout.Height / (float)_grainLookupRT.height / settings.size, outX, outY));
	}

	public override void OnDisable()
	{
		ObjectDestroyer.Destroy(_grainLookupRT);
		// Nulling the field lets a later Prepare build a new texture.
		_grainLookupRT = null;
	}
}
