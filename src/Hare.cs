/*
 * Holds private state for a partial Unity component: an Animator and an enumerator.
 */
using System.Collections;
using UnityEngine;

public partial class Hare : MonoBehaviour
{
	private Animator animator;

	private IEnumerator routine;
}
