/*
 * Swirls this object's particles, or the object itself when it has a Light, around a vertical
 * axis. Start caches the components and reads the twist vector once from the material's
 * _TwistScale property; Update then rewrites positions every frame from that vector.
 */
using UnityEngine;

public class RFX4_TornadoParticles : MonoBehaviour {

	public Material TornadoMaterial;
	int PropertyID = -1;

	private ParticleSystem.Particle[] particlesArray;
	ParticleSystem pc;
	Light _light;
	Vector4 twist;

	void Start ()
	{
		pc = GetComponent<ParticleSystem> ();
		_light = GetComponent<Light> ();

		if (pc != null) {
			particlesArray = new ParticleSystem.Particle[pc.main.maxParticles];
		}

		// TornadoMaterial must be assigned in the inspector before Start runs.
		if (TornadoMaterial.HasProperty ("_TwistScale")) {
			PropertyID = Shader.PropertyToID ("_TwistScale");
		} else {
			Debug.Log (TornadoMaterial.name + " not have property twist");
		}

		// If the property is missing, twist stays zero, so ty is zero and every moved position
		// collapses onto the axis.
		if (PropertyID != -1) {
			twist = TornadoMaterial.GetVector (PropertyID);
		}
	}

	void Update ()
	{
		if (pc != null) {
			int count = pc.GetParticles (particlesArray);
			for (int i = 0; i < count; i++) {
				Vector3 pos = particlesArray [i].position;
				// The radius grows with height above the object: 2 units up with twist.y 0.5 gives
				// radius 1.
				float ty = (pos.y - transform.position.y) * twist.y;
				pos.x = Mathf.Sin (Time.time * twist.z + pos.y * twist.x) * ty;
				// The added quarter turn makes z the cosine of x's angle, so x and z trace a
				// circle of radius ty.
				pos.z = Mathf.Sin (Time.time * twist.z + pos.y * twist.x + 1.57075f) * ty;
				particlesArray [i].position = pos;
				pc.SetParticles (particlesArray, count);
			}
		}

		if (_light != null) {
			Vector3 pos = transform.localPosition;
			float ty = pos.y * twist.y;
			pos.x = Mathf.Sin (Time.time * twist.z + pos.y * twist.x) * ty;
			pos.z = Mathf.Sin (Time.time * twist.z + pos.y * twist.x + 1.57075f) * ty;
			transform.localPosition = pos;
		}

	}

}
