using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using System;

namespace ZenFulcrum.EmbeddedBrowser {
/// <summary>Performs a series of actions after a set amount of time after something triggers it by entering its trigger</summary>
public class ActionTimer : MonoBehaviour {

	/// <summary>An action and how much time to wait before doing it</summary>
	[Serializable]
	public class TimedAction {
		/// <summary>The amount of time to wait after the trigger is entered before doing the action.</summary>
		public float delay;
		/// <summary>The action to do</summary>
		public UnityEvent action;
	}

	/// <summary>An array of actions to do and how long to wait before doing them</summary>
	public TimedAction[] thingsToDo;

	/// <summary>Another boolean to stop the actions from happening again after they've already happened once</summary>
	private bool triggered = false;

	/// <summary>Triggers the actions to happen after they have waited the respective amount of time after the trigger is entered</summary>
	public void OnTriggerEnter(Collider other) {
		// The flag is set before the coroutine starts, so a later entry by the player or anything
		// else never restarts the sequence.
		if (triggered) return;

		var player = other.GetComponent<PlayerInventory>();
		if (!player) return;

		triggered = true;
		StartCoroutine(DoThings());
	}

	/// <summary>Makes the actions happen after waiting the respective amount of time after the action trigger is ebtered</summary>
	private IEnumerator DoThings() {
			int idx = 0;
			while (idx < thingsToDo.Length) {
					// Each delay counts from the previous action, not from the trigger: delays 1
					// and 2 fire at 1s and 3s. An empty array finishes at once.
					yield return new WaitForSeconds(thingsToDo[idx].delay);
					thingsToDo[idx].action.Invoke();
					++idx;
			}
	}
}
} //ns ZenFulcrum.EmbeddedBrowser
