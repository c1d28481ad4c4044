/*
 * Relays animation completion to the GolemCustomAnimations component two transform levels up.
 */
using UnityEngine;

public partial class GolemCustomAnimationEvent : MonoBehaviour
{
	private void AnimComplete()
	{
		// Needs a parent and grandparent, or the call fails with a NullReferenceException.
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().AnimComplete();
	}

	private void __BB_OBFUSCATOR_14()
	{
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().AnimComplete();
	}
}
