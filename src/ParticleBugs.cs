/*
 * Steers every live particle back toward the emitter's local origin once per frame, so the swarm
 * hovers around this object. It reads all particles into a reused buffer, subtracts a pull
 * proportional to each particle's distance from the velocity, and writes the particles back.
 */
using UnityEngine;

public class ParticleBugs : MonoBehaviour
{
	private void Start()
	{
		// Advances the system by one second at startup so the bugs are already spread out on the
		// first frame.
		base.GetComponent<ParticleSystem>().Simulate(1f);
	}

	private void LateUpdate()
	{
		ParticleSystem particleSystem = base.GetComponent<ParticleSystem>();
		// Local space keeps positions relative to this object, which the pull below depends on.
		particleSystem.simulationSpace = ParticleSystemSimulationSpace.Local;
		int maxParticles = particleSystem.main.maxParticles;
		// The buffer only grows; it is reused while it is large enough.
		if (this.bugParticles == null || this.bugParticles.Length < maxParticles)
		{
			this.bugParticles = new ParticleSystem.Particle[maxParticles];
		}
		int particles = particleSystem.GetParticles(this.bugParticles);
		Debug.Log("Number of bugs is " + particles, base.gameObject);
		for (int i = 0; i < particles; i++)
		{
			// With areaSize 500, a bug at x = 250 loses 1 unit/s of x velocity each frame.
			float x = this.bugParticles[i].velocity.x - this.bugParticles[i].position.x / (this.areaSize / 2f);
			float y = this.bugParticles[i].velocity.y - this.bugParticles[i].position.y / (this.areaSize / 2f);
			float z = this.bugParticles[i].velocity.z - this.bugParticles[i].position.z / (this.areaSize / 2f);
			this.bugParticles[i].velocity = new Vector3(x, y, z);
		}
		particleSystem.SetParticles(this.bugParticles, particles);
	}

	private ParticleSystem.Particle[] bugParticles;

	private float areaSize = 500f;
}
