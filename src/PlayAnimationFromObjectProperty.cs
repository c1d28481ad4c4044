/*
 * Plays a named clip on a child component when the "Animation" property changes, preferring an
 * Animator over a legacy Animation.
 */
using UnityEngine;

public class PlayAnimationFromObjectProperty : MonoBehaviour
{
	private void NotifyObjectPropertyChanged(object[] parameters)
	{
		// The first parameter is the property name and the second is the clip name.
		string text = (string)parameters[0];
		string animName = (string)parameters[1];
		if (text == "Animation")
		{
			Animator componentInChildren = base.gameObject.GetComponentInChildren<Animator>();
			if ((bool)componentInChildren)
			{
				componentInChildren.Play(animName);
				return;
			}
			Animation componentInChildren2 = base.gameObject.GetComponentInChildren<Animation>();
			if ((bool)componentInChildren2)
			{
				// Rewinding to zero makes a replay start from the beginning.
				componentInChildren2[animName].time = 0f;
				componentInChildren2.Play(animName);
				Debug.Log("Play animation " + animName);
			}
		}
	}
}
