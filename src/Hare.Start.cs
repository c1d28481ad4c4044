/*
 * Caches this GameObject's Animator once, when Unity starts the component.
 */
using UnityEngine;

public partial class Hare : MonoBehaviour
{
    void Start()
    {
        // Stays null if this GameObject has no Animator.
        animator = GetComponent<Animator>();
    }
}
