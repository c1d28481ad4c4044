/// <summary>
/// Each frame, copies the MobileInstance's dead flag onto child effects. While it is dead, particle
/// emission stops, gravity rises to 1 and RotateAround is disabled; while it is alive, these are
/// restored with gravity at 0.01.
/// </summary>
public class StopParticlesOnDeath : UnityEngine.MonoBehaviour
{
	public StopParticlesOnDeath()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
		// The components are looked up every frame, and a MobileInstance must be present or
		// reading IsDead throws.
		MobileInstance component = base.gameObject.GetComponent<MobileInstance>();
		UnityEngine.ParticleSystem componentInChildren = base.gameObject.GetComponentInChildren<UnityEngine.ParticleSystem>();
		RotateAround rotateAround = base.gameObject.transform.GetComponentInChildren<RotateAround>();
		if (component.IsDead)
		{
			if (componentInChildren != null)
			{
				componentInChildren.enableEmission = false;
				componentInChildren.gravityModifier = 1f;
			}
			if (rotateAround != null)
			{
				rotateAround.enabled = false;
				return;
			}
		}
		else
		{
			if (componentInChildren != null)
			{
				componentInChildren.enableEmission = true;
				componentInChildren.gravityModifier = 0.01f;
			}
			if (rotateAround != null)
			{
				rotateAround.enabled = true;
			}
		}
	}
}
