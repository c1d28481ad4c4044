/*
 * Unity component keeping an Animator reference; its two methods each return a new coroutine
 * enumerator built with 0 and owned by this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Polarbear : MonoBehaviour
{
    public Animator polarbear;
    private IEnumerator currentRoutine;
    void Start()
    {

    }
    IEnumerator right()
    {
        return new ResetCoroutine(0) { owner = this };
    }
    IEnumerator trot()
    {
        return new FadeCoroutine(0) { Owner = this };
    }
}
