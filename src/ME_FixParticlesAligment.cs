/*
 * On start, sets this object's particle renderer to world-space alignment.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class ME_FixParticlesAligment : MonoBehaviour
{
	private void Start()
	{
		// Both components must be on this GameObject, or this call throws.
		base.GetComponent<ParticleSystem>().GetComponent<ParticleSystemRenderer>().alignment = ParticleSystemRenderSpace.World;
	}
}
