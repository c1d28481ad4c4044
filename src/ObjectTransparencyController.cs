/*
 * Steps each tracked fade entry once per call, easing its alpha and cutoff blend toward targets
 * and writing them into the entry's materials while the object sits on emissionLayer. Once an
 * entry has been seen, later calls reset its targets to visible values, so it fades back in. When
 * it reaches them, it is removed and its original layer is restored.
 */
using UnityEngine;
using System;

public partial class ObjectTransparencyController : MonoBehaviour
{
	private int frameCounter;

	Transform targetTransform;
	BoxCollider boundsCollider;
	Transform cameraTransform;
	LayerMask fadeLayerMask;
	int emissionLayer;

	private void UpdateFadeData()
	{
		for (int i = 0; i < fadeEntries.Count; i++)
		{
			FadeEntry fadeData = fadeEntries[i];
			// Seen is false on an entry's first pass, so the targets it already holds drive one
			// step before they are overridden.
			if (fadeData.Seen)
			{

				if (fadeData.Target == null)
				{
					fadeEntries.RemoveAt(i);
					// Stepping back keeps the loop from skipping the entry that shifted into slot
					// i.
					i--;
					continue;
				}
				if ((fadeData.IsTree && fadeData.Alpha >= FadeEntry.TreeVisibleAlpha && fadeData.Blend >= FadeEntry.TreeBlendStart) ||
					(fadeData.IsTree == false && fadeData.Alpha >= FadeEntry.VisibleAlpha))
				{
					if (fadeData.IsTree == false)
					{
						SetShaderInAllMaterials(fadeData.Materials, fadeData, true);
					}

					if (fadeData.IsTree)
					{
						fadeData.Blend = FadeEntry.TreeBlendStart;
						fadeData.TargetBlend = FadeEntry.TreeBlendStart;
						SetFloatInAllMaterials(fadeData.Materials, "_Cutoff", fadeData.Blend);
						SetAlphaInAllMaterials(fadeData.Materials, fadeData.Alpha);
					}

					fadeData.Target.gameObject.layer = fadeData.OriginalLayer;

					fadeEntries.RemoveAt(i);
					i--;
					continue;
				}

				fadeData.TargetAlpha = FadeEntry.VisibleAlpha;
				if (fadeData.IsTree)
				{
					fadeData.TargetAlpha = FadeEntry.TreeVisibleAlpha;
					fadeData.TargetBlend = FadeEntry.TreeBlendStart;
				}
			}

			fadeData.Seen = true;

			// Alpha moves a tenth of the remaining gap per call, so 0 toward 1 gives 0.1 then
			// 0.19, and it snaps to the target once the step is under 0.01.
			float distAlpha = (fadeData.TargetAlpha - fadeData.Alpha) / 10f;
			//Set the alpha
			fadeData.Alpha += distAlpha;
			if (Math.Abs(distAlpha) < 0.01f)
			{
				fadeData.Alpha = fadeData.TargetAlpha;
			}
			// Unlike alpha, the blend step scales with frame time through Time.deltaTime.
			fadeData.Blend = Mathf.Lerp(fadeData.Blend, fadeData.TargetBlend, Time.deltaTime * FadeEntry.FadeSpeed);
			if (Math.Abs(fadeData.TargetBlend - fadeData.Blend) < 0.01f)
			{
				fadeData.Blend = fadeData.TargetBlend;
			}

			if (fadeData.Target.GetComponent<Renderer>() != null)
			{
				if (fadeData.IsTree)
				{
					if (fadeData.Blend != fadeData.TargetBlend)
					{
						SetFloatInAllMaterials(fadeData.Materials, "_Cutoff", fadeData.Blend);
					}
					if (fadeData.Alpha != fadeData.TargetAlpha)
					{
						SetAlphaInAllMaterials(fadeData.Materials, fadeData.Alpha);
					}
				}
				else
				{
					SetShaderInAllMaterials(fadeData.Materials, fadeData, false);
				}

				SetFloatInAllMaterials(fadeData.Materials, "_Alpha", fadeData.Alpha);
				fadeData.Target.gameObject.layer = emissionLayer;
			}
		}
	}
}
