/*
 * Grades the image with a user lookup strip: IsSupported gates the effect, Prepare enables
 * USER_LUT and uploads the texture with packed parameters, and OnGUI previews the strip.
 */
using System;
using UnityEngine;
using UnityEngine.PostProcessing;

public sealed class UserLutRenderer : EffectRendererBase<UserLutModel> {
    public void OnGUI() {
        var settings = EffectSettingsSource.settings;
        // Viewport.x is scaled by screen width, then offset 8 pixels.
        GUI.DrawTexture(new Rect(HudLayout.Viewport.x * Screen.width + 8, 8, settings.lut.width, settings.lut.height), settings.lut);
    }
    public override void Prepare(Material material) {
        var settings = EffectSettingsSource.settings;
        material.EnableKeyword("USER_LUT");
        material.SetTexture(ShaderIds.LutTextureId, settings.lut);
        // A 256x16 strip packs (1/256, 1/16, 15, contribution).
        material.SetVector(ShaderIds.LutParamsId, new Vector4(1f / settings.lut.width, 1f / settings.lut.height, settings.lut.height - 1f, settings.contribution));
    }
    public override Boolean IsSupported {
        get {
            var settings = EffectSettingsSource.settings;
            // Height must equal the truncated square root of width: 256x16 passes, while 255x16
            // gives 15 and fails.
            return EffectSettingsSource.enabled && settings.lut != null && settings.contribution > 0f && settings.lut.height == (Int32)Mathf.Sqrt(settings.lut.width) && !HudLayout.IsInterrupted;
        }
    }
    private static class ShaderIds {
        internal static readonly Int32 LutTextureId = Shader.PropertyToID("_UserLut");
        internal static readonly Int32 LutParamsId = Shader.PropertyToID("_UserLut_Params");
    }
}
