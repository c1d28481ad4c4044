/*
 * Switches a golem between a living and a dead child object: spawn or die hides the living one,
 * shows the dead one and plays a clip on its animator. AnimComplete restores the living object
 * only when the last clip was spawn.
 */
using UnityEngine;

public class GolemCustomAnimations : MonoBehaviour
{
	public Transform LivingTrans;

	public Transform DeadTrans;

	private Animator animator;

	private string currentAnimation = "";

	private void PlayCustomAnimation(string animationName)
	{
		if (animationName == "spawn" || animationName == "Spawn")
		{
			if (animator == null)
			{
				// Fetched from DeadTrans on first use, then cached for both branches.
				animator = ((Component)DeadTrans).GetComponent<Animator>();
			}
			((Component)LivingTrans).gameObject.SetActive(false);
			((Component)DeadTrans).gameObject.SetActive(true);
			animator.Play("gatherIntoGolem");
			// AnimComplete reads this to decide whether to swap back.
			currentAnimation = "spawn";
		}
		else if (animationName == "die" || animationName == "Die")
		{
			if (animator == null)
			{
				animator = ((Component)DeadTrans).GetComponent<Animator>();
			}
			((Component)LivingTrans).gameObject.SetActive(false);
			((Component)DeadTrans).gameObject.SetActive(true);
			animator.Play("fallIntoPieces");
			currentAnimation = "die";
		}
	}

	public void AnimComplete()
	{
		// After "die" nothing changes, so the dead object stays shown.
		if (currentAnimation == "spawn")
		{
			((Component)LivingTrans).gameObject.SetActive(true);
			((Component)DeadTrans).gameObject.SetActive(false);
		}
	}
}
