/*
 * After half a second, sets the animator to run and clears jump and attack1; runs as a coroutine.
 */
using UnityEngine;
using System.Collections; // Required for Coroutines

public partial class Snowleopard : MonoBehaviour
{
    IEnumerator DelaysSetBool()
    {
        yield return new WaitForSeconds(0.5f); // Waits for 0.5 seconds
        animator.SetBool("run", true);
        animator.SetBool("jump", false);
        animator.SetBool("attack1", false);
    }
}
