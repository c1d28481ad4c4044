/*
 * Applies a named material set to renderers when a "Variation" property change arrives, matching
 * the name against every configured variation and assigning materials to renderers pairwise by
 * index.
 */
using System;
using UnityEngine;

public class ObjectMaterialVariation : MonoBehaviour
{

	[Serializable]
	public class MaterialVariation
	{
		public string	Name;
		public Renderer[]	Renderers;
		public Material[]	Materials;
	}

	[SerializeField]
	private MaterialVariation[] materialVariations;

	private string selectedVariation;

	public void NotifyObjectPropertyChanged(object[] args)
	{
		if ((string)args[0] == "Variation")
		{
			selectedVariation = (string)args[1];
			for (int num = 0; num < materialVariations.Length; num++)
			{
				MaterialVariation materialVariation = materialVariations[num];
				if (selectedVariation == materialVariation.Name)
				{
					for (int i = 0; i < materialVariation.Renderers.Length; i++)
					{
						// Renderers past the end of Materials keep their current material, and
						// extra materials go unused.
						if (i < materialVariation.Materials.Length)
						{
							materialVariation.Renderers[i].material = materialVariation.Materials[i];
						}
					}
				}
			}
		}
	}
}
