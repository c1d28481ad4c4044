/*
 * Holds serializable per-type vegetation settings: an index plus density and size factors that
 * both default to 1. One constructor copies another instance field by field, and the other keeps
 * the defaults.
 */
using System;
using UnityEngine;

namespace AwesomeTechnologies
{
    [Serializable]
    public class VegetationTypeSettings
    {
        public VegetationTypeIndex Index = VegetationTypeIndex.VegetationType1;
        public float Density = 1f;
        public float Size = 1f;

        /// <summary>
        /// A null argument throws NullReferenceException on the first field read.
        /// </summary>
        public VegetationTypeSettings(VegetationTypeSettings vegetationTypeSettings)
        {
            Index = vegetationTypeSettings.Index;
            Density = vegetationTypeSettings.Density;
            Size = vegetationTypeSettings.Size;
        }

        public VegetationTypeSettings()
        {
        }
    }
}
