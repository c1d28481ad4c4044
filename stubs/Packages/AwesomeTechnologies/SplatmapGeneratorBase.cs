// Stand-in for Vegetation Studio's splatmap generator base, terrain provider and curve/matrix helpers (global namespace, as their callers use them).
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SplatRule
{
    public bool Enabled = true;
    public bool AutomaticGeneration = true;
    public bool UseNoise;
    public float NoiseScale = 5f;
    public float Weight = 1f;
    public AnimationCurve HeightRuleAnimationCurve = new AnimationCurve();
    public AnimationCurve SteepnessRuleAnimationCurve = new AnimationCurve();
}

// The terrain a generator paints: its alphamap and heightmap sizes, world size and heights.
public class TerrainProvider
{
    public Terrain Terrain;
    public Vector3 Size = new Vector3(1000f, 600f, 1000f);
    public int AlphamapLayers;
    public int AlphamapWidth;
    public int AlphamapHeight;
    public int HeightmapWidth;
    public int HeightmapHeight;
    public float[,] Heights;

    public float new_GetHeight(int x, int y)
    {
        if (Heights == null || y < 0 || x < 0 || y >= Heights.GetLength(0) || x >= Heights.GetLength(1))
        {
            return 0f;
        }
        return Heights[y, x] * Size.y;
    }
}

public abstract class SplatmapGeneratorBase
{
    protected TerrainProvider terrainProvider;
    public List<SplatRule> SplatRules = new List<SplatRule>();
    public float MinHeight;
    public float HeightRange = 1f;

    public abstract void GenerateSplatmap(Bounds bounds, bool isWorldSpace, bool isPreviewMap = false);

    // Offset in MaxX/MaxY, width in MinY and height in MinX, as the generator reads them.
    protected IntBounds CalculateHeightmapSampleInfo(Bounds bounds, bool isWorldSpace)
    {
        Vector3 origin = isWorldSpace && terrainProvider.Terrain != null ? terrainProvider.Terrain.transform.position : Vector3.zero;
        int width = terrainProvider.AlphamapWidth;
        int height = terrainProvider.AlphamapHeight;
        int x = Mathf.Clamp(Mathf.FloorToInt((bounds.min.x - origin.x) / terrainProvider.Size.x * width), 0, width);
        int y = Mathf.Clamp(Mathf.FloorToInt((bounds.min.z - origin.z) / terrainProvider.Size.z * height), 0, height);
        int w = Mathf.Clamp(Mathf.CeilToInt(bounds.size.x / terrainProvider.Size.x * width), 0, width - x);
        int h = Mathf.Clamp(Mathf.CeilToInt(bounds.size.z / terrainProvider.Size.z * height), 0, height - y);
        return new IntBounds { MaxX = x, MaxY = y, MinY = w, MinX = h };
    }

    protected int GetFirstEnabledLayer()
    {
        for (int i = 0; i < SplatRules.Count; i++)
        {
            if (SplatRules[i].Enabled)
            {
                return i;
            }
        }
        return 0;
    }

    public static float SampleCurveArray(float[] curve, float value)
    {
        if (curve == null || curve.Length == 0)
        {
            return 0f;
        }
        return curve[Mathf.Clamp(Mathf.RoundToInt(value * (curve.Length - 1)), 0, curve.Length - 1)];
    }
}

public static class CurveArrayUtility
{
    public static float[] GenerateCurveArray(AnimationCurve curve)
    {
        float[] values = new float[256];
        for (int i = 0; i < values.Length; i++)
        {
            values[i] = curve.Evaluate(i / 255f);
        }
        return values;
    }
}

public static class MatrixHelper
{
    public static Vector3 ExtractTranslationFromMatrix(Matrix4x4 matrix)
    {
        return new Vector3(matrix.m03, matrix.m13, matrix.m23);
    }

    public static Vector3 ExtractScaleFromMatrix(Matrix4x4 matrix)
    {
        return new Vector3(matrix.GetColumn(0).magnitude, matrix.GetColumn(1).magnitude, matrix.GetColumn(2).magnitude);
    }

    public static Quaternion ExtractRotationFromMatrix(Matrix4x4 matrix)
    {
        return Quaternion.LookRotation(matrix.GetColumn(2), matrix.GetColumn(1));
    }
}
