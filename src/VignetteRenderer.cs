/*
 * Copies vignette settings from EffectSettingsSource into a post-processing material. IsSupported
 * gates the effect, and Prepare always sets the colour. Prepare then writes either the classic
 * centre and shape parameters or the masked texture and opacity, enabling the matching shader
 * keyword.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.Rendering;

public sealed class VignetteRenderer : EffectRendererBase<VignetteModel>
{
    /// <summary>
    /// Property IDs are looked up once, so Prepare passes ints instead of hashing names on every
    /// call.
    /// </summary>
    private static class ShaderIds
    {
        internal static readonly int ColorId       = Shader.PropertyToID("_Vignette_Color");
        internal static readonly int CenterId      = Shader.PropertyToID("_Vignette_Center");
        internal static readonly int SettingsId    = Shader.PropertyToID("_Vignette_Settings");
        internal static readonly int MaskId        = Shader.PropertyToID("_Vignette_Mask");
        internal static readonly int OpacityId     = Shader.PropertyToID("_Vignette_Opacity");
    }

    public override bool IsSupported
    {
        get
        {
            return EffectSettingsSource.enabled
                && !HudLayout.interrupted;
        }
    }

    public override void Prepare(Material material)
    {
        var settings = EffectSettingsSource.settings;
        material.SetColor(ShaderIds.ColorId, settings.color);

        if (settings.mode == VignetteModel.Mode.Classic)
        {
            material.SetVector(ShaderIds.CenterId, settings.center);
            material.EnableKeyword("VIGNETTE_CLASSIC");

            // For roundness in 0..1 this maps inversely onto 6..1: 0 gives 6, 0.5 gives 3.5, 1
            // gives 1.
            var roundness = (1f - settings.roundness) * 6f + settings.roundness;
            material.SetVector(ShaderIds.SettingsId, new Vector4(settings.intensity * 3f, settings.smoothness * 5f, roundness, settings.rounded ? 1f : 0f));
        }
        else if (settings.mode == VignetteModel.Mode.Masked && settings.mask != null && settings.opacity > 0f)
        {
            // This branch runs only with a mask and positive opacity; otherwise Prepare enables
            // neither vignette keyword.
            material.EnableKeyword("VIGNETTE_MASKED");
            material.SetTexture(ShaderIds.MaskId, settings.mask);
            material.SetFloat(ShaderIds.OpacityId, settings.opacity);
        }
    }
}
