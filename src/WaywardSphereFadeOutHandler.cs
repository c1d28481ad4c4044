/*
 * When OnDestroyDetach runs, it re-enables the Animator, fires FadeOut and stops emission on every
 * particle system here and below.
 */
using UnityEngine;

/// <summary>
/// Waywards death.
/// </summary>
public class WaywardSphereFadeOutHandler : MonoBehaviour {

	void OnDestroyDetach()
	{

		Animator animator = GetComponent<Animator>();
		animator.enabled = true;
		animator.SetTrigger("FadeOut");
        foreach (ParticleSystem particleSystem in transform.GetComponentsInChildren<ParticleSystem>())
        {
			// Only new emission stops, so particles already alive fade out naturally.
			particleSystem.enableEmission = false;
		}
	}

}
