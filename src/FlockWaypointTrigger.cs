/*
 * Repeatedly calls Wander(0) on a flock child at a fixed interval that is chosen randomly once in
 * Start.
 */
using UnityEngine;
using System;

public class FlockWaypointTrigger : MonoBehaviour {

	public FlockChild _flockChild;
	public float _timer = 1.00000f;

	public void Trigger()
	{
		_flockChild.Wander (0);
	}

	public void Start () {

		//Never Null Workaround
		if (_flockChild == null) {
			_flockChild = transform.parent.GetComponent<FlockChild>();
		}

		// The default _timer of 1 gives an interval of 1 to 3 seconds, used as both the first
		// delay and the repeat period.
		float subRepeatTime = UnityEngine.Random.Range(_timer, _timer * 3f);
		InvokeRepeating("Trigger", subRepeatTime, subRepeatTime);
	}
}
