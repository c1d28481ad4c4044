/*
 * Applies a named material set to every listed renderer when it is told its "Variation" property
 * changed, looking the name up among the configured variations.
 */
using System;
using System.Linq;
using UnityEngine;
public class MaterialVariation : MonoBehaviour
{
    [Serializable]
    public class MaterialVariationDef
    {
        public string variationName;

        public Material[] variationMaterials;
    }

    private sealed class VariationNameFilter
    {
        public string TargetVariationName;

        internal bool MatchVariationName17(MaterialVariationDef variation)
        {
            return variation.variationName == TargetVariationName;
        }
    }

    public Renderer[] renderers;

    public MaterialVariationDef[] Variations;

    private MaterialVariationDef currentVariation;

    public void NotifyObjectPropertyChanged(object[] args)
    {
        // args[0] holds the property name and args[1] the chosen variation name; other properties
        // are ignored.
        if ((string)args[0] == "Variation")
        {
            VariationNameFilter filter = new VariationNameFilter();
            filter.TargetVariationName = (string)args[1];
            // The first variation with an exactly equal name wins; with no match the renderers
            // keep their current materials.
            currentVariation = Variations.FirstOrDefault(filter.MatchVariationName17);
            if (!(currentVariation == null))
            {
                for (int i = 0; i < renderers.Length; i++)
                {
                    renderers[i].sharedMaterials = currentVariation.variationMaterials;
                }
            }
        }
    }
}
