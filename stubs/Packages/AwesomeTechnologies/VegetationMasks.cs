// Stand-in for Vegetation Studio's masks: the mask-area base, line segments, the line-mask component base and the manager that keeps the registered masks and the camera.
using System.Collections.Generic;
using UnityEngine;

namespace AwesomeTechnologies
{
    // Base of every mask area: its world bounds and the vegetation-type filters.
    public class FMEBCMDKMKM
    {
        public Bounds KLGCPEHGHHN;
        public bool UseUnclassifiedFilter;
        public bool UsePlantFilter;
        public bool UseTreeFilter;
        public bool UseObjectFilter;
        public bool UseLargeObjectFilter;

        public virtual void Init()
        {
        }

        public virtual bool Contains(Vector3 point, VegetationType vegetationType, bool useIncludeFilter, bool useExcludeFilter)
        {
            return false;
        }
    }

    // One straight piece of a line mask.
    public class VegetationMaskSegment : FMEBCMDKMKM
    {
        public bool MaskGrass;
        public bool MaskPlants;
        public bool MaskTrees;
        public bool MaskObjects;
        public bool MaskLargeObjects;
        public float AdditionalGrassPerimeter;
        public float AdditionalPlantPerimeter;
        public float AdditionalTreePerimeter;
        public float AdditionalObjectPerimiter;
        public float AdditionalLargeObjectPerimeter;
        public float AdditionalGrassPerimeterMax;
        public float AdditionalPlantPerimeterMax;
        public float AdditionalTreePerimeterMax;
        public float AdditionalObjectPerimeterMax;
        public float AdditionalLargeObjectPerimeterMax;
        public float NoiseScaleGrass;
        public float NoiseScalePlant;
        public float NoiseScaleTree;
        public float NoiseScaleObject;
        public float NoiseScaleLargeObject;
        public readonly List<VegetationTypeSettings> VegetationTypeList = new List<VegetationTypeSettings>();
        public Vector3 StartPosition;
        public Vector3 EndPosition;
        public float Width;

        public void SetLineData(Vector3 startPosition, Vector3 endPosition, float width)
        {
            StartPosition = startPosition;
            EndPosition = endPosition;
            Width = width;
            KLGCPEHGHHN = new Bounds(startPosition, Vector3.zero);
            KLGCPEHGHHN.Encapsulate(endPosition);
            KLGCPEHGHHN.Expand(width);
        }
    }

    // Base of the mask components: nodes in local space, the removal flags and perimeters.
    public class VegetationMask : MonoBehaviour
    {
        [System.Serializable]
        public class Node
        {
            public Vector3 Position;
            public bool Active = true;
            public bool OverrideWidth;
            public float CustomWidth = 2f;
        }

        public List<Node> Nodes = new List<Node>();
        public bool ClosedArea;
        public bool RemoveGrass = true;
        public bool RemovePlants = true;
        public bool RemoveTrees = true;
        public bool RemoveObjects = true;
        public bool RemoveLargeObjects = true;
        public float AdditionalGrassPerimiter;
        public float AdditionalPlantPerimiter;
        public float AdditionalTreePerimiter;
        public float AdditionalObjectPerimiter;
        public float AdditionalLargeObjectPerimiter;
        public float AdditionalGrassPerimiterMax;
        public float AdditionalPlantPerimiterMax;
        public float AdditionalTreePerimiterMax;
        public float AdditionalObjectPerimiterMax;
        public float AdditionalLargeObjectPerimiterMax;
        public float NoiseScaleGrass = 5f;
        public float NoiseScalePlant = 5f;
        public float NoiseScaleTree = 5f;
        public float NoiseScaleObject = 5f;
        public float NoiseScaleLargeObject = 5f;
        public bool IncludeVegetationType;
        public List<VegetationTypeSettings> VegetationTypeList = new List<VegetationTypeSettings>();

        public virtual void Reset()
        {
        }

        public virtual void UpdateVegetationMask()
        {
        }

        protected virtual void OnEnable()
        {
            UpdateVegetationMask();
        }

        public List<Vector3> GetWorldSpaceNodePositions()
        {
            List<Vector3> positions = new List<Vector3>(Nodes.Count + 1);
            foreach (Node node in Nodes)
            {
                positions.Add(transform.TransformPoint(node.Position));
            }
            if (ClosedArea && Nodes.Count > 2)
            {
                positions.Add(positions[0]);
            }
            return positions;
        }

        public void AddVegetationTypes(VegetationMaskSegment segment)
        {
            foreach (VegetationTypeSettings settings in VegetationTypeList)
            {
                segment.VegetationTypeList.Add(new VegetationTypeSettings(settings));
            }
        }
    }
}

namespace AwesomeTechnologies.VegetationStudio
{
    public static class VegetationStudioManager
    {
        private static readonly List<FMEBCMDKMKM> masks = new List<FMEBCMDKMKM>();
        private static Camera camera;

        /// <summary>
        /// This stub only adds the mask to a list that nothing reads. Vegetation Studio's manager
        /// also refreshes the vegetation that the mask's bounds cover.
        /// </summary>
        public static void AddVegetationMask(FMEBCMDKMKM mask)
        {
            mask.Init();
            if (!masks.Contains(mask))
            {
                masks.Add(mask);
            }
        }

        public static void RemoveVegetationMask(FMEBCMDKMKM mask)
        {
            masks.Remove(mask);
        }

        public static void SetCamera(Camera camera)
        {
            VegetationStudioManager.camera = camera;
        }
    }
}
