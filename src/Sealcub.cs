/*
 * Drives an Animator from the keyboard by setting bool parameters. Each frame, Update checks keys
 * S, W, A, D, 1, 2, 3 and 0 in that order, so when several keys are held, later blocks win for any
 * parameter they share. Keys 1, 2 and 3 also start a coroutine that switches to scratch or idle
 * after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sealcub : MonoBehaviour
{
	/// <summary>
	/// Set in Start; Update and both coroutines expect it to be set.
	/// </summary>
	private Animator _anim;
	// Use this for initialization
	void Start()
	{
		_anim = GetComponent<Animator>();
	}

	// Update is called once per frame
	void Update()
	{
		if (Input.GetKey(KeyCode.S)) {
			_anim.SetBool("idle", true);
			_anim.SetBool("walk", false);
			_anim.SetBool("walkleft",false);
			_anim.SetBool("walkright",false);
			_anim.SetBool("upside",false);
		}
		if (Input.GetKey(KeyCode.W)) {
			_anim.SetBool("walk", true);
			_anim.SetBool("idle", false);
			_anim.SetBool("walkleft", false);
			_anim.SetBool("walkright", false);
		}
		if (Input.GetKey(KeyCode.A)) {
			_anim.SetBool("walkleft", true);
			_anim.SetBool("walkright", false);
			_anim.SetBool("walk", false);
			_anim.SetBool("idle", false);
		}
		if (Input.GetKey(KeyCode.D)) {
			_anim.SetBool("walkleft", false);
			_anim.SetBool("walkright", true);
			_anim.SetBool("walk", false);
			_anim.SetBool("idle", false);
		}
		if (Input.GetKey(KeyCode.Alpha1)) {
			_anim.SetBool("upside", true);
			_anim.SetBool("idle", false);
			_anim.SetBool("backward", false);
			_anim.SetBool("walk", false);
			_anim.SetBool("walkleft", false);
			_anim.SetBool("walkright", false);
			// Started by name, so the string must match the method; a new one starts on each frame
			// the key is held.
			StartCoroutine("scratch");
			scratch();
		}
		if (Input.GetKey(KeyCode.Alpha2)) {
			_anim.SetBool("backward", true);
			_anim.SetBool("scratch", false);
			_anim.SetBool("upside", false);
			StartCoroutine("idle");
			idle();
		}
		if (Input.GetKey(KeyCode.Alpha3)) {
			_anim.SetBool("call", true);
			_anim.SetBool("idle", false);
			StartCoroutine("idle");
			idle();
		}
		// Nothing in this class sets die back to false.
		if (Input.GetKey(KeyCode.Alpha0)) {
			_anim.SetBool("die", true);
			_anim.SetBool("idle", false);
		}
		
	}
	
		/// <summary>
		/// After one second, turns off upside and backward and turns on scratch.
		/// </summary>
		IEnumerator scratch() {
		yield return new WaitForSeconds(1.0f);
		_anim.SetBool("upside", false);
		_anim.SetBool("scratch", true);
		_anim.SetBool("backward", false); }
		
		/// <summary>
		/// Shared by keys 2 and 3; after one second, clears backward and call and sets idle.
		/// </summary>
		IEnumerator idle() {
		yield return new WaitForSeconds(1.0f);
		_anim.SetBool("backward", false);
		_anim.SetBool("call", false);
		_anim.SetBool("idle", true);	}
}
