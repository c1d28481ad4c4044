/*
 * Declares an Animator reference and an Inspector-editable float for this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Snowleopard : MonoBehaviour
{
    Animator animator;

    /// <summary>
    /// Public, so Unity serializes it and shows it in the Inspector.
    /// </summary>
    public float time;


}
