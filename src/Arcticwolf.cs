/*
 * Drives a wolf's Animator only through bool parameters chosen from keyboard input. Update polls a
 * fixed set of keys every frame. Each held key sets one state parameter true and clears the
 * parameters of the states it competes with. Some keys also start a coroutine that waits a fixed
 * delay, then clears the one-shot state and sets a follow-up state such as idle, idlelay, growl or
 * run. Start must run before Update so the cached animator is set.
 */
using UnityEngine;
using System.Collections;

public class Arcticwolf : MonoBehaviour {

	/// <summary>
	/// Set in Start from this GameObject; every SetBool in Update and the coroutines goes through
	/// it, so the object needs an Animator whose controller declares these parameter names.
	/// </summary>
	Animator animator;

	// Use this for initialization
	void Start () {

		animator = GetComponent<Animator>();

	}
	/// <summary>
	/// The key checks are separate ifs, not else-ifs, and run in this order each frame, so when
	/// several keys are held the later block wins for any parameter both touch. Example: holding W
	/// and A sets walk true, then the A block sets walk false and walkleft true, leaving walkleft.
	/// </summary>
	void Update () 
	{
		// Unlike the movement blocks, this return to idle also clears lay, getup and idlelay, so
		// it can break out of the lying sequence.
		if(Input.GetKey(KeyCode.Alpha1) ||  Input.GetKey(KeyCode.S))

		{
			animator.SetBool("idle", true);
			animator.SetBool("walk", false);
			animator.SetBool("walkleft", false);
			animator.SetBool("walkright", false);
			animator.SetBool("trot", false);
			animator.SetBool("trotleft", false);
			animator.SetBool("trotright", false);
			animator.SetBool("run", false);
			animator.SetBool("runleft", false);
			animator.SetBool("runright", false);
			animator.SetBool("lay", false);
			animator.SetBool("getup", false);
			animator.SetBool("idlelay", false);
			animator.SetBool("growl", false);
			animator.SetBool("threat", false);
		}
		
		
		// The string "down" names the down arrow key, so it shares the walk state with W.
		if(Input.GetKey(KeyCode.W) || Input.GetKey("down"))
			
		{
			animator.SetBool("walk", true);
			animator.SetBool("idle", false);
			animator.SetBool("walkleft", false);
			animator.SetBool("walkright", false);
			animator.SetBool("trot", false);
			animator.SetBool("trotleft", false);
			animator.SetBool("trotright", false);
			animator.SetBool("run", false);
			animator.SetBool("runleft", false);
			animator.SetBool("runright", false);
			animator.SetBool("growl", false);
			animator.SetBool("sniffs", false);
			animator.SetBool("sniffsleft", false);
			animator.SetBool("sniffsright", false);
		}
		
		if(Input.GetKey(KeyCode.A))
			
		{
			animator.SetBool("walkleft", true);
			animator.SetBool("walk", false);
			animator.SetBool("walkright", false);
			animator.SetBool("idle", false);
			animator.SetBool("trot", false);
			animator.SetBool("trotleft", false);
			animator.SetBool("trotright", false);
			animator.SetBool("run", false);
			animator.SetBool("runleft", false);
			animator.SetBool("runright", false);
			animator.SetBool("growl", false);
			animator.SetBool("sniffs", false);
			animator.SetBool("sniffsleft", false);
			animator.SetBool("sniffsright", false);
		}
		
		if(Input.GetKey(KeyCode.D))
		{
			animator.SetBool("walkright", true);
			animator.SetBool("walkleft", false);
			animator.SetBool("walk", false);
			animator.SetBool("idle", false);
			animator.SetBool("trot", false);
			animator.SetBool("trotleft", false);
			animator.SetBool("trotright", false);
			animator.SetBool("run", false);
			animator.SetBool("runleft", false);
			animator.SetBool("runright", false);
			animator.SetBool("growl", false);
			animator.SetBool("sniffs", false);
			animator.SetBool("sniffsleft", false);
			animator.SetBool("sniffsright", false);
		}
		
		// The trot blocks leave the sniffs parameters as they were, while the walk blocks clear
		// them.
		if(Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.Keypad5))
			
		{
			animator.SetBool("trot", true);
			animator.SetBool("trotleft", false);
			animator.SetBool("trotright", false);
			animator.SetBool("walk", false);
			animator.SetBool("walkleft", false);
			animator.SetBool("walkright", false);
			animator.SetBool("idle", false);
			animator.SetBool("run", false);
			animator.SetBool("runleft", false);
			animator.SetBool("runright", false);
			animator.SetBool("growl", false);
		}
		
		if(Input.GetKey(KeyCode.LeftArrow))
			
		{
			animator.SetBool("trotleft", true);
			animator.SetBool("trot", false);
			animator.SetBool("trotright", false);
			animator.SetBool("walk", false);
			animator.SetBool("walkleft", false);
			animator.SetBool("walkright", false);
			animator.SetBool("idle", false);
			animator.SetBool("run", false);
			animator.SetBool("runleft", false);
			animator.SetBool("runright", false);
			animator.SetBool("growl", false);
		}
		
		if(Input.GetKey(KeyCode.RightArrow))
			
		{
			animator.SetBool("trotright", true);
			animator.SetBool("trotleft", false);
			animator.SetBool("trot", false);
			animator.SetBool("walk", false);
			animator.SetBool("walkleft", false);
			animator.SetBool("walkright", false);
			animator.SetBool("idle", false);
			animator.SetBool("run", false);
			animator.SetBool("runleft", false);
			animator.SetBool("runright", false);
			animator.SetBool("growl", false);
		}
		// Each run direction also selects its matching sniffs parameter: Keypad8 with sniffs,
		// Keypad4 with sniffsleft and Keypad6 with sniffsright.
		if(Input.GetKey(KeyCode.Keypad8))
			
		{
			animator.SetBool("run", true);
			animator.SetBool("runleft", false);
			animator.SetBool("runright", false);
			animator.SetBool("trotright", false);
			animator.SetBool("trotleft", false);
			animator.SetBool("trot", false);
			animator.SetBool("walk", false);
			animator.SetBool("walkleft", false);
			animator.SetBool("walkright", false);
			animator.SetBool("idle", false);
			animator.SetBool("growl", false);
			animator.SetBool("sniffs", true);
			animator.SetBool("sniffsleft", false);
			animator.SetBool("sniffsright", false);
		}
		
		if(Input.GetKey(KeyCode.Keypad4))
			
		{
			animator.SetBool("runleft", true);
			animator.SetBool("runright", false);
			animator.SetBool("run", false);
			animator.SetBool("trotright", false);
			animator.SetBool("trotleft", false);
			animator.SetBool("trot", false);
			animator.SetBool("walk", false);
			animator.SetBool("walkleft", false);
			animator.SetBool("walkright", false);
			animator.SetBool("idle", false);
			animator.SetBool("jump", false);
			animator.SetBool("growl", false);
			animator.SetBool("sniffsleft", true);
			animator.SetBool("sniffsright", false);
			animator.SetBool("sniffs", false);
		}
		
		if(Input.GetKey(KeyCode.Keypad6))
			
		{
			animator.SetBool("runright", true);
			animator.SetBool("runleft", false);
			animator.SetBool("run", false);
			animator.SetBool("trotright", false);
			animator.SetBool("trotleft", false);
			animator.SetBool("trot", false);
			animator.SetBool("walk", false);
			animator.SetBool("walkleft", false);
			animator.SetBool("walkright", false);
			animator.SetBool("idle", false);
			animator.SetBool("jump", false);
			animator.SetBool("growl", false);
			animator.SetBool("sniffsleft", false);
			animator.SetBool("sniffsright", true);
			animator.SetBool("sniffs", false);
		}
		
		// GetKey is true on every frame the key is held, so a new run coroutine starts on each
		// such frame. Each coroutine sets run back to true 1.1 s after its own start, so running
		// resumes at most 1.1 s after release.
		if(Input.GetKey(KeyCode.Space))
		{
			animator.SetBool("jump", true);
			animator.SetBool("runright", false);
			animator.SetBool("runleft", false);
			animator.SetBool("run", false);
			StartCoroutine("run");
			run();

        }
		
		
		// Starts the lying sequence: lay now, then idlelay after 1.3 s via the idlelay coroutine.
		if(Input.GetKey(KeyCode.Alpha2))
		{
			animator.SetBool("lay", true);
			animator.SetBool("idle", false);
			StartCoroutine("idlelay");
			idlelay();
			
		}
		
		// Getting up clears both lying and sleeping. The idle coroutine clears getup after 1.0 s
		// and sets idle.
		if(Input.GetKey(KeyCode.Alpha4))
		{
			animator.SetBool("getup", true);
			animator.SetBool("idlelay", false);
			animator.SetBool("sleep", false);
			StartCoroutine("idle");
			idle();
		}
		
		if(Input.GetKey(KeyCode.I))
		{
			animator.SetBool("growl", true);
			animator.SetBool("idle", false);
			animator.SetBool("threat", false);
			animator.SetBool("attack", false);
			animator.SetBool("walk", false);
			animator.SetBool("walkleft", false);
			animator.SetBool("walkright", false);
			animator.SetBool("trot", false);
			animator.SetBool("trotleft", false);
			animator.SetBool("trotright", false);
			animator.SetBool("run", false);
			animator.SetBool("runleft", false);
			animator.SetBool("runright", false);
			animator.SetBool("hit", false);
		}
		
		if(Input.GetKey(KeyCode.O))
		{
			animator.SetBool("threat", true);
			animator.SetBool("growl", false);
			animator.SetBool("idle", false);
			animator.SetBool("attack", false);
			animator.SetBool("hit", false);
		}
		
		// Attack is one-shot: the growl coroutine clears attack after 1.4 s and returns to growl.
		if(Input.GetKey(KeyCode.P))
		{
			animator.SetBool("attack", true);
			animator.SetBool("growl", false);
			animator.SetBool("threat", false);
			StartCoroutine("growl");
			growl();
		}
		
		// The eat state relies on the idle coroutine to clear it after 1.0 s.
		if(Input.GetKey(KeyCode.Alpha5))
		{
			animator.SetBool("eat", true);
			animator.SetBool("idle", false);
			StartCoroutine("idle");
			idle();
			
		}
		
		// No coroutine is started here, so sleep lasts until Alpha4 clears it.
		if(Input.GetKey(KeyCode.Alpha3))
		{
			animator.SetBool("sleep", true);
			animator.SetBool("idlelay", false);
			animator.SetBool("lay", false);
			
		}

		// Like eat, howl is cleared by the idle coroutine 1.0 s after the key press.
		if(Input.GetKey(KeyCode.Alpha6))
		{
			animator.SetBool("howl", true);
			animator.SetBool("idle", false);
			StartCoroutine("idle");
			idle();
			
		}
		// Nothing in this class sets die back to false, so it stays set once pressed.
		if(Input.GetKey(KeyCode.Alpha0))
		{
			animator.SetBool("die", true);
			animator.SetBool("growl", false);
			animator.SetBool("threat", false);
		}
		
		// The hit reaction lasts 0.5 s before the hit coroutine switches back to growl.
		if(Input.GetKey(KeyCode.Alpha9))
		{
			animator.SetBool("hit", true);
			animator.SetBool("growl", false);
			animator.SetBool("threat", false);
			StartCoroutine("hit");
			hit();
		}
		// Shares the run coroutine with jump, which clears runattack after 1.1 s and sets forward
		// run.
		if(Input.GetKey(KeyCode.Keypad7))
		{
			animator.SetBool("runattack", true);
			animator.SetBool("run", false);
			animator.SetBool("runleft", false);
			animator.SetBool("runright", false);
			StartCoroutine("run");
			run();	
		
		}
		
		
		
	}
	
	/// <summary>
	/// Shared by the getup, eat and howl keys. It clears getup, eat and howl whichever key started
	/// it, and sets idle.
	/// </summary>
	IEnumerator idle() {
		
		
		yield return new WaitForSeconds(1.0f);
		animator.SetBool("getup", false);
		animator.SetBool("idle", true);
		animator.SetBool("eat", false);
		animator.SetBool("howl", false);
		
	}
	
	/// <summary>
	/// After the lay transition, switches to the lying-idle state.
	/// </summary>
	IEnumerator idlelay() 
	{
		
		yield return new WaitForSeconds(1.3f);
		animator.SetBool("lay", false);
		animator.SetBool("idlelay", true);
		
	}
	
	
	/// <summary>
	/// Also clears hit, so an attack started during a hit reaction still ends in growl.
	/// </summary>
	IEnumerator growl() {
		
		yield return new WaitForSeconds(1.4f);
		animator.SetBool("attack", false);
		animator.SetBool("growl", true);
		animator.SetBool("hit", false);
		
	}
	
	IEnumerator hit() {
		
		yield return new WaitForSeconds(0.5f);
		animator.SetBool("hit", false);
		animator.SetBool("growl", true);
		
	}
	
	/// <summary>
	/// Sets forward run even if the wolf was running left or right before the jump or run attack,
	/// because those keys cleared runleft and runright.
	/// </summary>
	IEnumerator run() {
		
		yield return new WaitForSeconds(1.1f);
		animator.SetBool("jump", false);
		animator.SetBool("runattack", false);
		animator.SetBool("run", true);
		
	}
}
