/*
 * Pulls the attached particle system's live particles each frame by adding velocity toward a
 * target expressed in the system's simulation space, then writes them back. In distance-relative
 * mode every particle is instead pushed along the target's movement since last frame, scaled by
 * that distance.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ME_ParticleGravityPoint : MonoBehaviour
{
	public Transform target;

	public float Force = 1f;

	public bool DistanceRelative;

	private ParticleSystem ps;

	private ParticleSystem.Particle[] particleBuffer;

	private ParticleSystem.MainModule mainModule;

	private Vector3 previousPosition;

	private void Start()
	{
		ps = GetComponent<ParticleSystem>();
		mainModule = ps.main;
	}

	private void LateUpdate()
	{
		int maxParticles = mainModule.maxParticles;
		// Regrown whenever the max particle count exceeds it, so GetParticles never truncates.
		if (particleBuffer == null || particleBuffer.Length < maxParticles)
		{
			particleBuffer = new ParticleSystem.Particle[maxParticles];
		}

		int particles = ps.GetParticles(particleBuffer);
		Vector3 position = Vector3.zero;
		// Custom simulation space matches neither branch, leaving the point at zero.
		if (mainModule.simulationSpace == ParticleSystemSimulationSpace.Local)
		{
			position = base.transform.InverseTransformPoint(target.position);
		}

		if (mainModule.simulationSpace == ParticleSystemSimulationSpace.World)
		{
			position = target.position;
		}

		float num = Time.deltaTime * Force;
		if (DistanceRelative)
		{
			// Example: Force 2, deltaTime 0.02, target moved 0.5 gives 0.02.
			num *= Mathf.Abs((previousPosition - position).magnitude);
		}

		for (int i = 0; i < particles; i++)
		{
			Vector3 vector = Vector3.Normalize(position - particleBuffer[i].position);
			if (DistanceRelative)
			{
				vector = Vector3.Normalize(position - previousPosition);
			}

			Vector3 vector2 = vector * num;
			particleBuffer[i].velocity += vector2;
		}

		ps.SetParticles(particleBuffer, particles);
		previousPosition = position;
	}
}
