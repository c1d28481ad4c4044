/*
 * Applies FXAA with one full-screen blit: the preset chosen in the model's FXAA settings picks a
 * quality entry and a console entry, which are packed into two shader vectors before the pass
 * runs. IsSupported gates the effect.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using m = UnityEngine.PostProcessing.AntialiasingModel;

/// <summary>
/// Renders FXAA for the antialiasing model; runs only while IsSupported holds, so Render assumes the
/// model's settings select FXAA.
/// </summary>
public sealed class FxaaRenderer : EffectRendererBase<m>
{
    /// <summary>
    /// Property names are turned into integer IDs once, when the class is first used, so Render
    /// avoids doing it on every call.
    /// </summary>
    private static class ShaderPropertyIds
    {
        internal static readonly int QualitySettingsId = Shader.PropertyToID("_QualitySettings");
        internal static readonly int ConsoleSettingsId = Shader.PropertyToID("_ConsoleSettings");
    }

    /// <summary>
    /// All three conditions must hold: the effect is enabled, FXAA is the selected method, and
    /// HudLayout is not interrupted.
    /// </summary>
    public override bool IsSupported
    {
        get
        {
            return EffectSettingsSource.enabled
                   && EffectSettingsSource.settings.method == m.Method.Fxaa
                   && !HudLayout.interrupted;
        }
    }

    public void Render(RenderTexture source, RenderTexture destination)
    {
        var fxaaSettings = EffectSettingsSource.settings.fxaaSettings;
        var material = HudLayout.materialFactory.Get("Hidden/Post FX/FXAA");
        // The preset's enum value is used as an index into both preset arrays, so both lookups use
        // the same position.
        var qualitySettings = m.FxaaQualitySettings.presets[(int)fxaaSettings.preset];
        var consoleSettings = m.FxaaConsoleSettings.presets[(int)fxaaSettings.preset];

        // The shader reads these components by position, so their order matters.
        material.SetVector(ShaderPropertyIds.QualitySettingsId, new Vector3(
            qualitySettings.subpixelAliasingRemovalAmount,
            qualitySettings.edgeDetectionThreshold,
            qualitySettings.minimumRequiredLuminance)
        );

        material.SetVector(ShaderPropertyIds.ConsoleSettingsId, new Vector4(
            consoleSettings.subpixelSpreadAmount,
            consoleSettings.edgeSharpnessAmount,
            consoleSettings.edgeDetectionThreshold,
            consoleSettings.minimumRequiredLuminance)
        );

        // The material's first pass (pass 0) runs the FXAA shader from source into destination.
        Graphics.Blit(source, destination, material, 0);
    }
}
