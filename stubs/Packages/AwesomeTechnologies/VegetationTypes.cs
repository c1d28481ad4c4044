// Stand-in for Vegetation Studio's item, texture and settings data: plain holders of the values the package scripts set and read.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AwesomeTechnologies
{
    public enum VegetationType
    {
        Grass,
        Plant,
        Tree,
        Objects,
        LargeObjects
    }

    public enum VegetationPrefabType
    {
        Mesh,
        Texture
    }

    public enum VegetationRenderType
    {
        Instanced,
        InstancedIndirect
    }

    public enum VegetationTypeIndex
    {
        VegetationType1
    }

    public enum ObstacleMaskQualityLevel
    {
        Low1024,
        Normal2048,
        High4096,
        Ultra8192
    }

    [Serializable]
    public class VegetationItemInfo
    {
        public string VegetationItemID;
        public string VegetationGuid;
        public string Name;
        public VegetationType VegetationType;
        public VegetationPrefabType PrefabType;
        public VegetationRenderType VegetationRenderType;
        public GameObject VegetationPrefab;
        public Texture2D VegetationTexture;
        public float SampleDistance = 1f;
        public int LodIndex;
        public bool EnableRuntimeSpawn;
        public Vector3 RotationOffset;
        public AnimationCurve HeightCurve = new AnimationCurve();
        public AnimationCurve SteepnessCurve = new AnimationCurve();
        public float[] HeightCurveArray;
        public float[] SteepnessCurveArray;

        public VegetationItemInfo(string vegetationItemID)
        {
            VegetationItemID = vegetationItemID;
            VegetationGuid = Guid.NewGuid().ToString();
        }
    }

    public class VegetationItemModelInfo
    {
        public Mesh VegetationMeshLod0;
        public Mesh VegetationMeshLod1;
        public Mesh VegetationMeshLod2;
    }

    [Serializable]
    public class TerrainTextureSettings
    {
        public AnimationCurve TextureHeightCurve;
        public AnimationCurve TextureAngleCurve;
        public bool TextureUseNoise;
        public float TextureNoiseScale;
        public float TextureWeight;
        public bool Enabled;
        public int TextureLayer;
    }

    // Density multipliers per vegetation type.
    [Serializable]
    public class VegetationSettings
    {
        public float GrassDensity = 1f;
        public float PlantDensity = 1f;
        public float TreeDensity = 1f;
        public float ObjectDensity = 1f;
        public float LargeObjectDensity = 1f;

        public static float GetVegetationItemDensity(VegetationType vegetationType, VegetationSettings settings)
        {
            if (settings == null)
            {
                return 1f;
            }
            switch (vegetationType)
            {
                case VegetationType.Grass: return settings.GrassDensity;
                case VegetationType.Plant: return settings.PlantDensity;
                case VegetationType.Tree: return settings.TreeDensity;
                case VegetationType.Objects: return settings.ObjectDensity;
                default: return settings.LargeObjectDensity;
            }
        }
    }

    public static class VegetationPresetBuilder
    {
        /// <summary>
        /// This stub sets only the type and prefab and ignores the seed. Vegetation Studio's
        /// builder also fills in the default placement settings for the vegetation type.
        /// </summary>
        public static void SetDefaultVegetationInfoSettings(GameObject prefab, VegetationType vegetationType, VegetationItemInfo info, int seed)
        {
            info.VegetationType = vegetationType;
            info.VegetationPrefab = prefab;
        }
    }

    public static class MeshRotationHelper
    {
        public static Quaternion GetMeshRotation(GameObject prefab, int lodIndex)
        {
            return prefab != null ? prefab.transform.localRotation : Quaternion.identity;
        }
    }

    // A growable array of instances whose backing array is handed to GPU buffers as it is.
    public class InstanceBuffer<T>
    {
        public T[] FHOHBIPHELL;
        public int CAKBPBGBJJK;

        public InstanceBuffer(int capacity)
        {
            FHOHBIPHELL = new T[Math.Max(capacity, 0)];
        }

        public T this[int index]
        {
            get { return FHOHBIPHELL[index]; }
            set { FHOHBIPHELL[index] = value; }
        }

        public void Add(T item)
        {
            if (CAKBPBGBJJK == FHOHBIPHELL.Length)
            {
                Array.Resize(ref FHOHBIPHELL, Math.Max(4, FHOHBIPHELL.Length * 2));
            }
            FHOHBIPHELL[CAKBPBGBJJK++] = item;
        }

        public void Clear()
        {
            CAKBPBGBJJK = 0;
        }
    }
}

namespace AwesomeTechnologies.Common.Interfaces
{
    public enum VegetationItemShaderPropertyType
    {
        Float
    }

    [Serializable]
    public class TerrainTextureInfo
    {
        public Texture2D Texture;
        public Texture2D TextureNormals;
        public Vector2 offset;
        public Vector2 TileSize;
    }
}

namespace AwesomeTechnologies.Vegetation
{
    [Serializable]
    public class TextureMaskBase
    {
    }

    public class ColorTextureMask : TextureMaskBase
    {
    }

    public class MegaSplatTextureMask : TextureMaskBase
    {
    }

    public class MegaSplatParamTextureMask : TextureMaskBase
    {
    }
}

namespace AwesomeTechnologies.Vegetation.PersistentStorage
{
    [Serializable]
    public class PersistentVegetationCell
    {
    }

    [Serializable]
    public class PersistentVegetationInstanceInfo
    {
    }

    public class PersistentVegetationStoragePackage : ScriptableObject
    {
    }

    public class PersistentVegetationStorage : MonoBehaviour
    {
    }
}
