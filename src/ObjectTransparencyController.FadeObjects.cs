/*
 * Collects every renderer beneath a collider's parent into a list of fade entries and sets each
 * entry's fade target, and swaps material shaders between original and faded ones.
 * GetFadeObjects(Collider) climbs to the parent and walks that whole subtree recursively, creating
 * one entry per transform and reusing it on later passes through GetFadeData. New entries record
 * their materials' original shaders by index. Initialize binds the player's box collider,
 * transform and main camera.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public partial class ObjectTransparencyController : MonoBehaviour
{
	private List<FadeEntry> fadeEntries = new List<FadeEntry>();

	private void GetFadeObjects(Collider collider)
	{
		if (collider == null)
		{
			return;
		}
		if (collider.transform != null)
		{
			// Starting from the parent makes the collider's siblings, and its own object,
			// candidates too.
			Transform parent = collider.transform.parent;
			GetFadeObjects(parent);
		}
	}

	private void GetFadeObjects(Transform parent)
	{
		if (parent != null)
		{
			for (int i = 0; i < parent.childCount; i++)
			{
				Transform child = parent.GetChild(i);
				// Children without a renderer or on the PositionConverter.CKEFELFMFIL layer get no
				// entry but are still recursed into below.
				if (child.GetComponent<Renderer>() != null && child.gameObject.layer != PositionConverter.CKEFELFMFIL)
				{
					Tree tree = child.GetComponent<Tree>();
					FadeEntry entry = GetFadeData(child);
					if (entry == null)
					{
						entry = new FadeEntry();
						entry.Target = child;
						entry.Alpha = FadeEntry.VisibleAlpha;
						entry.FadeRenderer = child.GetComponent<Renderer>();
						if (tree)
						{
							entry.IsTree = true;
							entry.Alpha = FadeEntry.TreeVisibleAlpha;
							entry.Blend = FadeEntry.TreeBlendStart;
							entry.TargetBlend = FadeEntry.HalfBlend;
						}

						// Renderer.materials yields this renderer's own material instances; shader
						// j recorded here pairs with material j.
						entry.Materials = entry.FadeRenderer.materials;
						int num = entry.Materials.Length;
						entry.OriginalShaders = new Shader[num];
						for (int j = 0; j < num; j++)
						{
							entry.OriginalShaders[j] = entry.Materials[j].shader;
						}
						entry.OriginalLayer = child.gameObject.layer;
						fadeEntries.Add(entry);
					}
					else
					{
						entry.Seen = false;
					}
					entry.TargetAlpha = FadeEntry.FadedAlpha;
					if (entry.IsTree)
					{
						entry.TargetAlpha = FadeEntry.TreeFadedAlpha;
						entry.TargetBlend = FadeEntry.HalfBlend;
					}
				}
				GetFadeObjects(child);
			}
		}
	}

	private void SetShaderInAllMaterials(Material[] materials, FadeEntry entry, bool faded)
	{
		if (materials == null || materials.Length == 0)
		{
			return;
		}
		for (int i = 0; i < materials.Length; i++)
		{
			Shader shader = entry.GetShader(faded, i);
			// Assigns only on change, so repeated calls with the same state leave materials
			// untouched.
			if (materials[i].shader != shader)
			{
				materials[i].shader = shader;
			}
		}
	}

	private FadeEntry GetFadeData(Transform target)
	{
		for (int i = 0; i < fadeEntries.Count; i++)
		{
			if (fadeEntries[i].Target == target)
			{
				return fadeEntries[i];
			}
		}
		return null;
	}

	public void Initialize(MobileInstance player)
	{
		if (player == null)
		{
			throw new Exception("[ObjectTransparencyController::ObjectTransparencyController] Created with null player!");
		}
		Transform transform = player.transform.Find("Collider");
		if (transform == null)
		{
			throw new Exception("[ObjectTransparencyController::ObjectTransparencyController] Failed to find player collider!");
		}
		// If the Collider child has no BoxCollider, the cast yields null instead of throwing.
		boundsCollider = (BoxCollider)transform.GetComponent(typeof(BoxCollider));
		targetTransform = player.transform;
		// Without a main camera, cameraTransform keeps its previous value.
		if (Camera.main != null)
		{
			cameraTransform = Camera.main.transform;
		}
	}
}
