/*
 * Starts one camera shake muted at startup, then fades it in while a Player-tagged collider is
 * inside the trigger.
 */
using UnityEngine;
using EZCameraShake;

public class ShakeOnTrigger : MonoBehaviour
{
    ShakeInstance shaker;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
            shaker.StartFadeIn(1);
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
            shaker.StartFadeOut(3);
    }

    // Use this for initialization
    void Start()
    {
        shaker = CameraShaker.Instance.StartShake(2f, 15f, 2f);
        // A zero-length fade-out mutes the shake immediately.
        shaker.StartFadeOut(0);
        // Keeps the faded-out shake alive so the trigger handlers can reuse it.
        shaker.DeleteOnInactive = false;
    }
}
