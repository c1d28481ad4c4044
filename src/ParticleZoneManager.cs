/*
 * Each frame, picks the zone weighing most at the player's position, deactivates every other zone
 * and activates that one; Instance returns the component whose Awake ran last.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleZoneManager : MonoBehaviour
{
	public List<ParticleZone> ParticleZones = new List<ParticleZone>();

	private static ParticleZoneManager instance;

	public static ParticleZoneManager Instance
	{
		get
		{
			return instance;
		}
	}

	private void Awake()
	{
		instance = this;
	}

	private void Update()
	{
		ParticleZone particleZone = null;
		// Starting at zero means a zone needs a weight above zero to win, and on ties the earlier
		// list entry stays.
		float num = 0f;
		for (int i = 0; i < ParticleZones.Count; i++)
		{
			ParticleZone particleZone2 = ParticleZones[i];
			float weight = particleZone2.GetZoneWeight(GameObjectSingleton<ApplicationController>.Instance.Player.transform.position);
			if (weight > num)
			{
				particleZone = particleZone2;
				num = weight;
			}
		}
		for (int j = 0; j < ParticleZones.Count; j++)
		{
			if (ParticleZones[j] != particleZone)
			{
				ParticleZones[j].DeactivateEffect();
			}
		}
		// Null when no zone weighs above zero, leaving every zone deactivated.
		if (particleZone != null)
		{
			particleZone.ActivateEffect();
		}
	}
}
