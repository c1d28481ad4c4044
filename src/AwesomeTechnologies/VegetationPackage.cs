using System;
using System.Collections.Generic;
using System.Linq;
using AwesomeTechnologies.Common.Interfaces;
using AwesomeTechnologies.Vegetation;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;

#endif

// ReSharper disable once CheckNamespace
namespace AwesomeTechnologies
{
    [Serializable]
    [HelpURL("http://docs.vegetation-vendor.example/index.php/vegetationpackage")]
    public class VegetationPackage : ScriptableObject
    {
        public string PackageName = "No name";
        public List<VegetationItemInfo> VegetationInfoList = new List<VegetationItemInfo>();
        public List<TerrainTextureInfo> TerrainTextureList = new List<TerrainTextureInfo>();        
        public List<TextureMaskBase> TextureMaskList = new List<TextureMaskBase>();

        public bool AutomaticMaxCurveHeight = true;
        public bool UseTerrainTextures;
        public int TerrainTextureCount;
        public float MaxCurveHeight;
        public float MaxVegetationItemHeight;


        public List<TerrainTextureSettings> TerrainTextureSettingsList = new List<TerrainTextureSettings>();

        public VegetationItemInfo GetVegetationInfo(string vegetationID)
        {
            for (var i = 0; i < VegetationInfoList.Count; i++)
            {
                if (VegetationInfoList[i].VegetationItemID == vegetationID)
                {
                    return VegetationInfoList[i];
                }
            }
            return null;
        }

        public int GetVegetationItemIndexFromID(string vegetationID)
        {
            for (var i = 0; i < VegetationInfoList.Count; i++)
            {
                if (VegetationInfoList[i].VegetationItemID == vegetationID)
                {
                    return i;
                }
            }
            return -1;
        }

        public string GetVegetationItemIDFromIndex(int index)
        {
            if (VegetationInfoList.Count > index)
            {
                return VegetationInfoList[index].VegetationItemID;
            }
            return "";
        }

        public void ResizeTerrainTextureList(int size)
        {
            while (TerrainTextureList.Count > size)
            {
                TerrainTextureList.RemoveAt(TerrainTextureList.Count - 1);
            }
        }

        public void ResizeTerrainTextureSettingsList(int size)
        {
            while (TerrainTextureSettingsList.Count > size)
            {
                TerrainTextureSettingsList.RemoveAt(TerrainTextureSettingsList.Count - 1);
            }
        }

        public string GetVegetationItemID(string guid)
        {
            for (var i = 0; i < VegetationInfoList.Count; i++)
            {
                if (VegetationInfoList[i].VegetationGuid == guid)
                {
                    return VegetationInfoList[i].VegetationItemID;
                }
            }
            return "";
        }

        public void InitPackage()
        {
            if (TerrainTextureSettingsList == null)
            {
                TerrainTextureSettingsList = new List<TerrainTextureSettings>();
            }

            UpdateCurves();

            if (TerrainTextureList.Count == 0 && TerrainTextureCount > 0)
            {
                LoadDefaultTextures();
            }

            if (TerrainTextureSettingsList.Count == 0 && TerrainTextureCount > 0)
            {
                SetupTerrainTextureSettings();
            }

            for (var i = 0; i < VegetationInfoList.Count; i++)
            {
                if (VegetationInfoList[i].VegetationItemID == "")
                {
                    VegetationInfoList[i].VegetationItemID = Guid.NewGuid().ToString();
                }
            }
        }

        private static TerrainTextureInfo LoadTexture(string baseTexture, string baseTextureNormals, Vector2 tileSize)
        {
            var element = new TerrainTextureInfo
            {
                TileSize = tileSize,
                offset = new Vector2(0, 0)
            };

            if (baseTexture != "")
            {
                element.Texture = Resources.Load(baseTexture) as Texture2D;
            }

            if (baseTextureNormals != "")
            {
                element.TextureNormals = Resources.Load(baseTextureNormals) as Texture2D;
            }
            return element;
        }

        public void UpdateCurves()
        {
            for (var i = 0; i < VegetationInfoList.Count; i++)
            {
                if (VegetationInfoList[i].HeightCurve.keys.Length == 0)
                {
                    VegetationInfoList[i].HeightCurve.AddKey(0.0f, 1f);
                    VegetationInfoList[i].HeightCurve.AddKey(1f, 0.2f);
                }
                if (VegetationInfoList[i].SteepnessCurve.keys.Length == 0)
                {
                    VegetationInfoList[i].SteepnessCurve.AddKey(0.0f, 1f);
                    VegetationInfoList[i].SteepnessCurve.AddKey(1f, 0f);
                }

                VegetationInfoList[i].HeightCurveArray = CurveArrayUtility.GenerateCurveArray(VegetationInfoList[i].HeightCurve);
                VegetationInfoList[i].SteepnessCurveArray = CurveArrayUtility.GenerateCurveArray(VegetationInfoList[i].SteepnessCurve);
            }
        }
        public void LoadTexturesFromTerrain(TerrainData terrainData)
        {
            var terrainLayers = terrainData.terrainLayers;
            for (var i = 0; i < TerrainTextureList.Count; i++)
            {
                if (i < terrainLayers.Length)
                {
                    TerrainTextureList[i].Texture = terrainLayers[i].diffuseTexture;
                    TerrainTextureList[i].TextureNormals = terrainLayers[i].normalMapTexture;
                    TerrainTextureList[i].offset = terrainLayers[i].tileOffset;
                    TerrainTextureList[i].TileSize = terrainLayers[i].tileSize;
                }
            }
        }

        public void SetupTerrainTextureSettings()
        {
            if (TerrainTextureSettingsList == null)
            {
                TerrainTextureSettingsList = new List<TerrainTextureSettings>();
            }

            if (TerrainTextureSettingsList.Count < TerrainTextureCount)
            {
                for (var i = TerrainTextureSettingsList.Count; i < TerrainTextureCount; i++)
                {
                    var element = new TerrainTextureSettings {TextureHeightCurve = new AnimationCurve()};
                    element.TextureHeightCurve.AddKey(0f, 0.5f);
                    element.TextureHeightCurve.AddKey(1f, 0.5f);
                    element.TextureAngleCurve = new AnimationCurve();
                    element.TextureAngleCurve.AddKey(0f, 0.5f);
                    element.TextureAngleCurve.AddKey(1f, 0.5f);
                    element.TextureUseNoise = false;
                    element.TextureNoiseScale = 5;
                    element.TextureWeight = 1;
                    element.Enabled = i < 4;
                    element.TextureLayer = i;
                    TerrainTextureSettingsList.Add(element);
                }


                var configPackage = Resources.Load("DefaultVegetationPackage", typeof (VegetationPackage)) as VegetationPackage;

                if (configPackage && TerrainTextureSettingsList.Count > 3 && configPackage.TerrainTextureSettingsList.Count > 3)
                {
                    TerrainTextureSettingsList[0].TextureHeightCurve =
                        new AnimationCurve(configPackage.TerrainTextureSettingsList[0].TextureHeightCurve.keys);
                    TerrainTextureSettingsList[0].TextureAngleCurve =
                        new AnimationCurve(configPackage.TerrainTextureSettingsList[0].TextureAngleCurve.keys);
                    TerrainTextureSettingsList[1].TextureHeightCurve =
                        new AnimationCurve(configPackage.TerrainTextureSettingsList[1].TextureHeightCurve.keys);
                    TerrainTextureSettingsList[1].TextureAngleCurve =
                        new AnimationCurve(configPackage.TerrainTextureSettingsList[1].TextureAngleCurve.keys);
                    TerrainTextureSettingsList[2].TextureHeightCurve =
                        new AnimationCurve(configPackage.TerrainTextureSettingsList[2].TextureHeightCurve.keys);
                    TerrainTextureSettingsList[2].TextureAngleCurve =
                        new AnimationCurve(configPackage.TerrainTextureSettingsList[2].TextureAngleCurve.keys);
                    TerrainTextureSettingsList[3].TextureHeightCurve =
                        new AnimationCurve(configPackage.TerrainTextureSettingsList[3].TextureHeightCurve.keys);
                    TerrainTextureSettingsList[3].TextureAngleCurve =
                        new AnimationCurve(configPackage.TerrainTextureSettingsList[3].TextureAngleCurve.keys);
                }
            }
        }

        public string AddVegetationItem(GameObject vegetationItem, VegetationType vegetationType, bool useRuntimeSpawn, string vegetationItemID = "")
        {
            if (vegetationItemID == "")
            {
                vegetationItemID = Guid.NewGuid().ToString();
            }

            var element = new VegetationItemInfo(vegetationItemID)
            {
                PrefabType = VegetationPrefabType.Mesh,
                Name = vegetationItem.name
            };
            VegetationPresetBuilder.SetDefaultVegetationInfoSettings(vegetationItem, vegetationType, element, vegetationItem.GetInstanceID());

            element.EnableRuntimeSpawn = useRuntimeSpawn;
            element.RotationOffset = MeshRotationHelper.GetMeshRotation(vegetationItem, element.LodIndex).eulerAngles;

            VegetationInfoList.Add(element);

            if (vegetationType == VegetationType.Tree)
            {
                GenerateBillboard(vegetationItemID);
            }

            return vegetationItemID;
        }

        public string AddVegetationItem(Texture2D vegetationItem, VegetationType vegetationType, bool useRuntimeSpawn, string vegetationItemID = "")
        {
            if (vegetationItemID == "")
            {
                vegetationItemID = Guid.NewGuid().ToString();
            }

            var g = Resources.Load("DefaultGrassPatch") as GameObject;

            var element = new VegetationItemInfo(vegetationItemID)
            {
                PrefabType = VegetationPrefabType.Texture,
                Name = vegetationItem.name
            };
            VegetationPresetBuilder.SetDefaultVegetationInfoSettings(g, vegetationType, element, vegetationItem.GetInstanceID());

            element.VegetationTexture = vegetationItem;
            element.VegetationPrefab = null;
            element.EnableRuntimeSpawn = useRuntimeSpawn;

            VegetationInfoList.Add(element);

            if (vegetationType == VegetationType.Tree)
            {
                GenerateBillboard(vegetationItemID);
            }

            return vegetationItemID;
        }

        public void LoadDefaultTextures()
        {
            if (TerrainTextureCount == 0)
            {
                return;
            }

            if (TerrainTextureList.Count == 0)
            {
                // Default texture nr. 1;
                TerrainTextureList.Add(LoadTexture("TerrainTextures/TerrainTexture1", "TerrainTextures/TerrainTexture1_n", new Vector2(15.0f, 15.0f)));
                
                // Default texture nr. 2;
                TerrainTextureList.Add(LoadTexture("TerrainTextures/TerrainTexture2", "TerrainTextures/TerrainTexture2_n", new Vector2(15.0f, 15.0f)));
                
                // Default texture nr. 3;
                TerrainTextureList.Add(LoadTexture("TerrainTextures/TerrainTexture3", "TerrainTextures/TerrainTexture3_n", new Vector2(15.0f, 15.0f)));

                // Default texture nr. 4;
                TerrainTextureList.Add(LoadTexture("TerrainTextures/TerrainTexture4", "TerrainTextures/TerrainTexture4_n", new Vector2(15.0f, 15.0f)));
            }

            if (TerrainTextureCount == 4)
            {
                return;
            }

            if (TerrainTextureList.Count == 4)
            {
                // Default texture nr. 5;
                TerrainTextureList.Add(LoadTexture("TerrainTextures/TerrainTexture5", "TerrainTextures/TerrainTexture5_n", new Vector2(15.0f, 15.0f)));

                // Default texture nr. 6;
                TerrainTextureList.Add(LoadTexture("TerrainTextures/TerrainTexture6", "TerrainTextures/TerrainTexture6_n", new Vector2(15.0f, 15.0f)));

                // Default texture nr. 7;
                TerrainTextureList.Add(LoadTexture("TerrainTextures/TerrainTexture7", "TerrainTextures/TerrainTexture7_n", new Vector2(15.0f, 15.0f)));

                // Default texture nr. 8;
                TerrainTextureList.Add(LoadTexture("TerrainTextures/TerrainTexture8", "TerrainTextures/TerrainTexture8_n", new Vector2(15.0f, 15.0f)));
            }

            if (TerrainTextureCount == 8)
            {
                return;
            }

            if (TerrainTextureList.Count == 8)
            {
                // Default texture nr. 9;
                TerrainTextureList.Add(LoadTexture("TerrainTextures/TerrainTexture9", "TerrainTextures/TerrainTexture9_n", new Vector2(15.0f, 15.0f)));

                // Default texture nr. 10;
                TerrainTextureList.Add(LoadTexture("TerrainTextures/TerrainTexture10", "TerrainTextures/TerrainTexture10_n", new Vector2(15.0f, 15.0f)));

                // Default texture nr. 11;
                TerrainTextureList.Add(LoadTexture("TerrainTextures/TerrainTexture11", "TerrainTextures/TerrainTexture11_n", new Vector2(15.0f, 15.0f)));

                // Default texture nr. 12;
                TerrainTextureList.Add(LoadTexture("TerrainTextures/TerrainTexture12", "TerrainTextures/TerrainTexture12_n", new Vector2(15.0f, 15.0f)));
            }

            if (TerrainTextureCount == 12)
            {
                return;
            }

            if (TerrainTextureList.Count == 12)
            {
                // Default texture nr. 13;
                TerrainTextureList.Add(LoadTexture("TerrainTextures/TerrainTexture13", "TerrainTextures/TerrainTexture13_n", new Vector2(15.0f, 15.0f)));

                // Default texture nr. 14;
                TerrainTextureList.Add(LoadTexture("TerrainTextures/TerrainTexture14", "TerrainTextures/TerrainTexture14_n", new Vector2(15.0f, 15.0f)));

                // Default texture nr. 15;
                TerrainTextureList.Add(LoadTexture("TerrainTextures/TerrainTexture15", "TerrainTextures/TerrainTexture15_n", new Vector2(15.0f, 15.0f)));

                // Default texture nr. 16;
                TerrainTextureList.Add(LoadTexture("TerrainTextures/TerrainTexture16", "TerrainTextures/TerrainTexture16_n", new Vector2(15.0f, 15.0f)));
            }
            
        }

        public void GenerateBillboard(int vegetationItemIndex)
        {
        }

        public void GenerateBillboard(string vegetationItemID)
        {
            var id = GetVegetationItemIndexFromID(vegetationItemID);
            GenerateBillboard(id);
        }
    }
}
