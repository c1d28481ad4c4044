/*
 * Hides TargetObject on Awake and shows it TimeDelay seconds after each enable; disabling hides it
 * again.
 */
using UnityEngine;

public class LazyLoad : MonoBehaviour
{
    public GameObject TargetObject;

    public float TimeDelay = 0.3f;

    private void LazyEnable()
    {
        TargetObject.SetActive(true);
    }

    private void Awake()
    {
        TargetObject.SetActive(false);
    }

    private void OnDisable()
    {
        // Without this cancel, a show still pending at disable time could fire later and
        // reactivate the object.
        base.CancelInvoke("LazyEnable");
        TargetObject.SetActive(false);
    }

    private void OnEnable()
    {
        base.Invoke("LazyEnable", TimeDelay);
    }
}
