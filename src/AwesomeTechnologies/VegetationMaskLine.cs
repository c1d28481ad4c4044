/*
 * Turns a path of mask nodes into one line-shaped segment mask for each active pair of consecutive
 * nodes, and registers these segments with the global VegetationStudioManager.
 * UpdateVegetationMask first unregisters and forgets every segment it added before, then rebuilds
 * them. Each segment copies this mask's removal flags, perimeter values and noise scales, may gain
 * vegetation types, and gets its start point, end point and width. OnDisable unregisters the same
 * list, so segments only exist while the component is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using AwesomeTechnologies.VegetationStudio;

namespace AwesomeTechnologies
{

	[HelpURL("http://vegetation-tools.example/components/vegetation-masks/vegetation-mask-line")]
	public class VegetationMaskLine : VegetationMask
	{

		public float LineWidth = 2;
		/// <summary>
		/// Segments this component has registered; kept so that each rebuild or disable removes
		/// exactly these from the manager.
		/// </summary>
		readonly List<VegetationMaskSegment> _vegetationMasks = new List<VegetationMaskSegment>();

		public override void Reset()
		{
			// A line mask is an open path, so ClosedArea is set false and the width returns to 2.
			ClosedArea = false;
			LineWidth = 2;
			base.Reset();
		}

		public override void UpdateVegetationMask()
		{
			// When disabled or inactive, the method returns early and any existing segments are
			// left untouched; OnDisable is what removes them.
			if (!enabled || !gameObject.activeSelf)
			{
				return;
			}

			var worldSpaceNodePositions = GetWorldSpaceNodePositions();

			if (_vegetationMasks.Count > 0)
			{
				for (var i = 0; i <= _vegetationMasks.Count - 1; i++)
				{
					VegetationStudioManager.RemoveVegetationMask(_vegetationMasks[i]);
				}
				_vegetationMasks.Clear();
			}

			// With fewer than two nodes no segment is built. For example, 4 nodes give up to 3
			// segments, where node i spans positions i to i+1.
			if (worldSpaceNodePositions.Count > 1)
			{
				for (var i = 0; i <= worldSpaceNodePositions.Count - 2; i++)
				{
					// The start node's Active flag and width override decide the segment; an
					// inactive node leaves a gap in the line.
					if (Nodes[i].Active)
					{
						float lineWidth = LineWidth;
						if (Nodes[i].OverrideWidth)
						{
							lineWidth = Nodes[i].CustomWidth;
						}

						var vegetationMask = new VegetationMaskSegment
						{
							MaskGrass = RemoveGrass,
							MaskPlants = RemovePlants,
							MaskTrees = RemoveTrees,
							MaskObjects = RemoveObjects,
							MaskLargeObjects = RemoveLargeObjects,
							AdditionalGrassPerimeter = AdditionalGrassPerimiter,
							AdditionalPlantPerimeter = AdditionalPlantPerimiter,
							AdditionalTreePerimeter = AdditionalTreePerimiter,
							AdditionalObjectPerimiter = AdditionalObjectPerimiter,
							AdditionalLargeObjectPerimeter = AdditionalLargeObjectPerimiter,
							AdditionalGrassPerimeterMax = AdditionalGrassPerimiterMax,
							AdditionalPlantPerimeterMax = AdditionalPlantPerimiterMax,
							AdditionalTreePerimeterMax = AdditionalTreePerimiterMax,
							AdditionalObjectPerimeterMax = AdditionalObjectPerimiterMax,
							AdditionalLargeObjectPerimeterMax = AdditionalLargeObjectPerimiterMax,
							NoiseScaleGrass = NoiseScaleGrass,
							NoiseScalePlant = NoiseScalePlant,
							NoiseScaleTree = NoiseScaleTree,
							NoiseScaleObject = NoiseScaleObject,
							NoiseScaleLargeObject = NoiseScaleLargeObject
						};

						// Each maximum perimeter is raised to at least its minimum so the range is
						// never inverted; for example, a minimum of 3 with a maximum of 1 becomes
						// 3 to 3.
						if (vegetationMask.AdditionalGrassPerimeterMax < vegetationMask.AdditionalGrassPerimeter)
						{
							vegetationMask.AdditionalGrassPerimeterMax = vegetationMask.AdditionalGrassPerimeter;
						}

						if (vegetationMask.AdditionalPlantPerimeterMax < vegetationMask.AdditionalPlantPerimeter)
						{
							vegetationMask.AdditionalPlantPerimeterMax = vegetationMask.AdditionalPlantPerimeter;
						}

						if (vegetationMask.AdditionalTreePerimeterMax < vegetationMask.AdditionalTreePerimeter)
						{
							vegetationMask.AdditionalTreePerimeterMax = vegetationMask.AdditionalTreePerimeter;
						}

						if (vegetationMask.AdditionalObjectPerimeterMax < vegetationMask.AdditionalObjectPerimiter)
						{
							vegetationMask.AdditionalObjectPerimeterMax = vegetationMask.AdditionalObjectPerimiter;
						}

						if (vegetationMask.AdditionalLargeObjectPerimeterMax < vegetationMask.AdditionalLargeObjectPerimeter)
						{
							vegetationMask.AdditionalLargeObjectPerimeterMax = vegetationMask.AdditionalLargeObjectPerimeter;
						}

						if (IncludeVegetationType)
						{
							AddVegetationTypes(vegetationMask);
						}

						vegetationMask.SetLineData(worldSpaceNodePositions[i], worldSpaceNodePositions[i + 1], lineWidth);
						// The segment is tracked locally so a later rebuild or OnDisable can
						// unregister it.
						_vegetationMasks.Add(vegetationMask);
						VegetationStudioManager.AddVegetationMask(vegetationMask);
					}
				}
			}
		}

		private void OnDisable()
		{
			if (_vegetationMasks.Count > 0)
			{
				for (var i = 0; i <= _vegetationMasks.Count - 1; i++)
				{
					VegetationStudioManager.RemoveVegetationMask(_vegetationMasks[i]);
				}
				_vegetationMasks.Clear();
			}
		}
	}
}
