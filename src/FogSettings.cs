/*
 * Serializable set of height-fog values that can be copied from a GlobalFog component and passed
 * to FogBlendCurves as one blend key.
 */
using System;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

[Serializable]
public class FogSettings
{
    public bool UseForwardRendering;

    public float StartDistance = 40f;

    public float GlobalDensity = 0.4f;

    public float HeightScale = 50f;

    public float Height = -60f;

    public Color FogColor = new Color(0f, 0.45f, 0.59f);

    /// <summary>
    /// Copies five values; UseForwardRendering keeps its value.
    /// </summary>
    public void LoadFromComponent(GlobalFog fog) { StartDistance = fog.startDistance; GlobalDensity = fog.globalDensity; HeightScale = fog.heightScale; Height = fog.height; FogColor = fog.globalFogColor; }
}
