/*
 * Each method builds a new enumerator object with the argument 0 and this instance as its Owner,
 * so every call returns a separate instance.
 */
using System.Collections;
using UnityEngine;

public partial class Polarbear : MonoBehaviour
{
	private IEnumerator walkleft() {
		return new ActionCoroutine(0) { Owner = this };
	}

	private IEnumerator walkright() {
		return new SequenceStateA(0) { Owner = this };
	}

	private IEnumerator LeftRoutine() {
		return new DelayCoroutine(0) { Owner = this };
	}
}
