/*
 * Restarts the child Animator's SwingPendulum state from its beginning whenever an
 * AnimationParamater change is reported.
 */
using UnityEngine;

public class PendulumReplayScript : MonoBehaviour
{
	private void NotifyObjectPropertyChanged(object[] args)
	{
		if ((string)args[0] == "AnimationParamater")
		{
			double num = (double)args[1];
			base.gameObject.GetComponentInChildren<Animator>().Play("SwingPendulum", -1, 0f);
		}
	}
}
