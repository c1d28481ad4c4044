/*
 * Computes automatic terrain texture weights for a rectangle of the alphamap and writes them back
 * to the terrain. Each automatic rule's weight at a pixel is the product of its height-curve and
 * steepness-curve values, optional Perlin noise and its own Weight. The rule weights are
 * normalized and scaled to fit whatever share is left after the manually painted layers. The
 * result is stored with SetAlphamaps.
 */
using UnityEngine;

public class SplatmapGenerator : SplatmapGeneratorBase
{
    public SplatmapGenerator(TerrainProvider provider)
    {
        terrainProvider = provider;
    }

    /// <summary>
    /// GenerateSplatmap.
    /// </summary>
    /// <param name="bounds">Bounds.</param>
    /// <param name="isWorldSpace">isWorldSpace.</param>
    /// <param name="isPreviewMap">isPreviewMap.</param>
    public override void GenerateSplatmap(Bounds bounds, bool isWorldSpace, bool isPreviewMap = false)
    {
        // Each rule's two curves are baked into arrays once, so the per-pixel loop only calls
        // SampleCurveArray instead of evaluating the AnimationCurve.
        var heightCurves = new System.Collections.Generic.List<float[]>();
        var steepnessCurves = new System.Collections.Generic.List<float[]>();

        //cache all curves
        for (int z = 0; z <= this.SplatRules.Count - 1; z++)
        {
            heightCurves.Add(CurveArrayUtility.GenerateCurveArray(this.SplatRules[z].HeightRuleAnimationCurve));
            steepnessCurves.Add(CurveArrayUtility.GenerateCurveArray(this.SplatRules[z].SteepnessRuleAnimationCurve));
        }

        // MaxX and MaxY serve as the alphamap start offset, and MinX and MinY as the number of
        // samples along each axis.
        IntBounds sampleInfo = this.CalculateHeightmapSampleInfo(bounds, isWorldSpace);
        int firstEnabledLayer = this.GetFirstEnabledLayer();
        float[,,] map;
        // A preview starts from a zero-filled array, so no layer counts as manually painted.
        // Otherwise the current alphamaps are read so that manual layers keep their values.
        if (isPreviewMap)
        {
            map = new float[sampleInfo.MinX, sampleInfo.MinY, terrainProvider.AlphamapLayers];
        }
        else
        {
            map = terrainProvider.Terrain.terrainData.GetAlphamaps(sampleInfo.MaxX, sampleInfo.MaxY, sampleInfo.MinY, sampleInfo.MinX);
        }


        float[] splatWeights = new float[terrainProvider.AlphamapLayers];
        float[] ruleWeights = new float[terrainProvider.AlphamapLayers];
        // Rules are indexed up to AlphamapLayers, so SplatRules needs at least one entry per
        // alphamap layer.
        int numRules = terrainProvider.AlphamapLayers;
        int heightmapWidth = terrainProvider.AlphamapWidth;
        int heightmapHeight = terrainProvider.AlphamapHeight;

        for (int wIdx = 0; wIdx < sampleInfo.MinY; wIdx++)
        {
            for (int hIdx = 0; hIdx < sampleInfo.MinX; hIdx++)
            {
                float normalizedX = (float)(wIdx + sampleInfo.MaxX) / (float)heightmapWidth;
                float normalizedY = (float)(hIdx + sampleInfo.MaxY) / (float)heightmapHeight;
                float manualSplatWeight = 0.0f;

                //get value of all fixed splats at this location
                for (int i = 0; i < numRules; i++)
                {
                    if (!this.SplatRules[i].AutomaticGeneration)
                    {
                        // This sum is the share of the pixel already taken by manually painted
                        // layers.
                        manualSplatWeight += map[hIdx, wIdx, i];
                    }
                }
                float height = terrainProvider.new_GetHeight(Mathf.RoundToInt(normalizedX * terrainProvider.HeightmapWidth), Mathf.RoundToInt(normalizedY * terrainProvider.HeightmapHeight));

                // The division maps the steepness angle in degrees to roughly 0..1, the input
                // range of the curve arrays.
                float steepness = terrainProvider.Terrain.terrainData.GetSteepness(normalizedX, normalizedY) / 90f;
                float normalizedHeight = (height - this.MinHeight) / this.HeightRange;



                float totalRuleWeights = 0.0f;
                for (int i = 0; i < numRules; i++)
                {
                    splatWeights[i] = 1.0f;

                    if (this.SplatRules[i].UseNoise)
                    {
                        // When UseNoise is set, the noise value replaces the neutral factor of 1.
                        splatWeights[i] = Mathf.PerlinNoise(normalizedX / this.SplatRules[i].NoiseScale, normalizedY / this.SplatRules[i].NoiseScale);
                    }

                    if (this.SplatRules[i].AutomaticGeneration)
                    {
                        float steepWeight = SplatmapGeneratorBase.SampleCurveArray(steepnessCurves[i], steepness);
                        float heightWeight = SplatmapGeneratorBase.SampleCurveArray(heightCurves[i], normalizedHeight);
                        ruleWeights[i] = Mathf.Clamp01(steepWeight) * Mathf.Clamp01(heightWeight) * splatWeights[i] * this.SplatRules[i].Weight;
                    }
                    else
                    {
                        ruleWeights[i] = 0.0f;
                    }

                    totalRuleWeights += ruleWeights[i];
                }

                // If no rule matches and nothing is painted, the first enabled layer gets the
                // whole pixel, so the pixel is not left with zero total weight.
                if (System.Math.Abs(totalRuleWeights) < 0.01f && System.Math.Abs(manualSplatWeight) < 0.01f)
                {
                    ruleWeights[firstEnabledLayer] = 1.0f;
                }

                totalRuleWeights = 0.0f;
                for (int i = 0; i < numRules; i++)
                {
                    totalRuleWeights += ruleWeights[i];
                }

                for (int i = 0; i < numRules; i++)
                {
                    if (totalRuleWeights > 0.0f)
                    {
                        ruleWeights[i] /= totalRuleWeights;
                    }
                    // For example, with a manual share of 0.25 and raw rule weights of 0.6 and
                    // 0.2, normalizing gives 0.75 and 0.25. Scaling gives 0.5625 and 0.1875, and
                    // the pixel sums to 1.
                    ruleWeights[i] *= 1.0f - manualSplatWeight;// clamp the specified pixel weight to the remaining 'unspecified' weight

                    if (this.SplatRules[i].AutomaticGeneration)
                    {
                        // Manual layers are never overwritten here.
                        map[hIdx, wIdx, i] = ruleWeights[i];
                    }
                }
            }
        }
        // The map is written back at the same offset it was read from.
        terrainProvider.Terrain.terrainData.SetAlphamaps(sampleInfo.MaxX, sampleInfo.MaxY, map);
    }
}
