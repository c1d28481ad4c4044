/*
 * Destroys its own GameObject once lifetime seconds have passed after Start.
 */
using System;
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour {
	public float lifetime;

	// Use this for initialization
	private void Start () {
		// The string must match DestroyMe's name, or the timed call never runs.
		Invoke ("DestroyMe", lifetime);
	}

	private void DestroyMe() {
		UnityEngine.Object.Destroy (gameObject);
	}
}
