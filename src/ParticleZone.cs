/*
 * Registers the zone with ParticleZoneManager on Start and toggles a particle effect by enabling
 * or disabling emission. The effect object is found or created lazily on the first toggle, under
 * the local player's "Ground" hit point. Its particle systems are then cached. isActive makes
 * repeated calls in the same direction do nothing.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Zone whose particle effect is parented under the local player's "Ground" hit point and toggled
/// on or off through its emission modules.
/// </summary>
public class ParticleZone : EffectZone
{
	public GameObject EffectPrefab;

	private GameObject effect;

	private ParticleSystem[] particles;

	private LocalPlayer localPlayer;

	private Transform effectParent;

	/// <summary>
	/// Starts false, so DeactivateEffect does nothing until ActivateEffect has succeeded once.
	/// </summary>
	private bool isActive;

	private ParticleSystem[] GetParticleSystems()
	{
		if (effect == null)
		{
			return null;
		}
		return effect.GetComponentsInChildren<ParticleSystem>();
	}

	private void Update()
	{
	}

	public void DeactivateEffect()
	{
		if (!isActive)
		{
			return;
		}
		if (effect == null)
		{
			effect = GetEffect();
		}
		if (particles == null)
		{
			particles = GetParticleSystems();
		}
		// With no EffectPrefab, particles stays null and isActive is unchanged, so a later call
		// tries again.
		if (particles == null)
		{
			return;
		}
		ParticleSystem[] array = particles;
		foreach (ParticleSystem particleSystem in array)
		{
			ParticleSystem.EmissionModule emission = particleSystem.emission;
			emission.enabled = false;
		}
		isActive = false;
	}

	public void ActivateEffect()
	{
		if (isActive)
		{
			return;
		}
		if (effect == null)
		{
			effect = GetEffect();
		}
		if (particles == null)
		{
			particles = GetParticleSystems();
		}
		if (particles == null)
		{
			return;
		}
		ParticleSystem[] array = particles;
		foreach (ParticleSystem particleSystem in array)
		{
			// Play restarts a stopped system; enabling emission alone would not.
			particleSystem.Play();
			ParticleSystem.EmissionModule emission = particleSystem.emission;
			emission.enabled = true;
		}
		isActive = true;
	}

	protected override void Start()
	{
		base.Start();
		localPlayer = GameObjectSingleton<ApplicationController>.Instance.Player;
		// The Contains check keeps the zone from being listed twice.
		if (!ParticleZoneManager.Instance.ParticleZones.Contains(this))
		{
			ParticleZoneManager.Instance.ParticleZones.Add(this);
		}
	}

	private GameObject GetEffect()
	{
		if (localPlayer == null)
		{
			localPlayer = GameObjectSingleton<ApplicationController>.Instance.Player;
		}
		if (EffectPrefab == null)
		{
			return null;
		}
		if (effectParent == null)
		{
			effectParent = localPlayer.GetEffectHitPoint(null, "Ground");
		}
		// Searching by prefab name reuses an effect already under the hit point, such as one made
		// by another zone with the same prefab, instead of creating a duplicate.
		Transform transform = PositionConverter.SearchHierarchyForTransform(effectParent, EffectPrefab.name);
		if (transform == null)
		{
			transform = UnityEngine.Object.Instantiate(EffectPrefab, effectParent).transform;
		}
		transform.localPosition = Vector3.zero;
		return transform.gameObject;
	}
}
