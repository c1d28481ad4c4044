/*
 * Reads the keyboard every frame and drives the hare's Animator by setting boolean parameters, one
 * per pose or motion. Each held key sets its own parameter true and sets false the others its
 * block lists. The checks are separate ifs in a fixed order rather than else-if, so when several
 * keys are held in one frame, later blocks overwrite what earlier ones set. Nothing is kept
 * between frames except the parameter values stored in the Animator itself.
 */
using UnityEngine;

public partial class Hare : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
        // S, the 1 key and the down arrow all select idle. Because no else-if is used, holding S
        // together with W ends in walk, since the W block runs afterward and sets idle back to
        // false.
        if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.Alpha1) || Input.GetKey(KeyCode.DownArrow))
        {
            animator.SetBool("idle", true);
            animator.SetBool("walk", false);
            animator.SetBool("walkleft", false);
            animator.SetBool("walkright", false);
            animator.SetBool("run", false);
            animator.SetBool("runleft", false);
            animator.SetBool("runright", false);
            animator.SetBool("look", false);
            animator.SetBool("eat", false);
        }

        // W selects walk. No code here resets the parameters when no key is held, so the last pose
        // stays set after the key is released until another listed key is pressed.
        if (Input.GetKey(KeyCode.W))
        {
            animator.SetBool("walk", true);
            animator.SetBool("idle", false);
            animator.SetBool("walkleft", false);
            animator.SetBool("walkright", false);
            animator.SetBool("run", false);
            animator.SetBool("runleft", false);
            animator.SetBool("runright", false);
            animator.SetBool("look", false);
            animator.SetBool("eat", false);
        }

        // A and D select walk left or right. If both are held, the D block runs second and clears
        // walkleft, so walkright is the one left true.
        if (Input.GetKey(KeyCode.A))
        {
            animator.SetBool("walkleft", true);
            animator.SetBool("walkright", false);
            animator.SetBool("walk", false);
            animator.SetBool("idle", false);
            animator.SetBool("run", false);
            animator.SetBool("runright", false);
            animator.SetBool("runleft", false);
            animator.SetBool("look", false);
            animator.SetBool("eat", false);
        }
        if (Input.GetKey(KeyCode.D))
        {
            animator.SetBool("walkright", true);
            animator.SetBool("walkleft", false);
            animator.SetBool("walk", false);
            animator.SetBool("idle", false);
            animator.SetBool("run", false);
            animator.SetBool("runright", false);
            animator.SetBool("runleft", false);
            animator.SetBool("look", false);
            animator.SetBool("eat", false);
        }
        // The arrow keys select the run variants, mirroring W, A and D for walking. None of the
        // blocks from idle through runright touch jump or die, so those two keep whatever value
        // they already had.
        if (Input.GetKey(KeyCode.UpArrow))
        {
            animator.SetBool("run", true);
            animator.SetBool("runleft", false);
            animator.SetBool("runright", false);
            animator.SetBool("walkright", false);
            animator.SetBool("walkleft", false);
            animator.SetBool("walk", false);
            animator.SetBool("idle", false);
            animator.SetBool("look", false);
            animator.SetBool("eat", false);
        }

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            animator.SetBool("runleft", true);
            animator.SetBool("run", false);
            animator.SetBool("runright", false);
            animator.SetBool("walk", false);
            animator.SetBool("walkright", false);
            animator.SetBool("walkleft", false);
            animator.SetBool("idle", false);
            animator.SetBool("look", false);
            animator.SetBool("eat", false);
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            animator.SetBool("runright", true);
            animator.SetBool("runleft", false);
            animator.SetBool("run", false);
            animator.SetBool("walk", false);
            animator.SetBool("walkleft", false);
            animator.SetBool("walkright", false);
            animator.SetBool("idle", false);
            animator.SetBool("look", false);
            animator.SetBool("eat", false);
        }
        // Space is the only key that sets jump. This block does not clear die, so a die set
        // earlier stays true alongside jump.
        if (Input.GetKey(KeyCode.Space))
        {
            animator.SetBool("jump", true);
            animator.SetBool("run", false);
            animator.SetBool("runleft", false);
            animator.SetBool("runright", false);
            animator.SetBool("walk", false);
            animator.SetBool("walkleft", false);
            animator.SetBool("walkright", false);
            animator.SetBool("idle", false);
            animator.SetBool("look", false);
            animator.SetBool("eat", false);
            StartCoroutine("run");
            run();
        }

        // The 2 key selects look and clears jump, but leaves die unchanged.
        if (Input.GetKey(KeyCode.Alpha2))
        {
            animator.SetBool("look", true);
            animator.SetBool("jump", false);
            animator.SetBool("run", false);
            animator.SetBool("runleft", false);
            animator.SetBool("runright", false);
            animator.SetBool("walk", false);
            animator.SetBool("walkleft", false);
            animator.SetBool("walkright", false);
            animator.SetBool("idle", false);
            animator.SetBool("eat", false);
        }
        // The 3 key selects eat. It is the only block that sets die back to false, and it also
        // clears jump.
        if (Input.GetKey(KeyCode.Alpha3))
        {
            animator.SetBool("eat", true);
            animator.SetBool("die", false);
            animator.SetBool("look", false);
            animator.SetBool("jump", false);
            animator.SetBool("run", false);
            animator.SetBool("runleft", false);
            animator.SetBool("runright", false);
            animator.SetBool("walk", false);
            animator.SetBool("walkleft", false);
            animator.SetBool("walkright", false);
            animator.SetBool("idle", false);
        }
        // The 4 key selects die. This is the last block, so while 4 is held die ends the frame
        // true even if 3 was also held and cleared it earlier in the same frame.
        if (Input.GetKey(KeyCode.Alpha4))
        {
            animator.SetBool("die", true);
            animator.SetBool("look", false);
            animator.SetBool("jump", false);
            animator.SetBool("run", false);
            animator.SetBool("runleft", false);
            animator.SetBool("runright", false);
            animator.SetBool("walk", false);
            animator.SetBool("walkleft", false);
            animator.SetBool("walkright", false);
            animator.SetBool("idle", false);
            animator.SetBool("eat", false);
        }
    }
}
