/*
 * Caches this GameObject's Animator component once Unity calls Start.
 */
using UnityEngine;

public partial class Snowleopard : MonoBehaviour
{
	void Start()
    {
        animator = GetComponent<Animator>();

    }
}
