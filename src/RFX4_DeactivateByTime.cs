/*
 * Hides its GameObject DeactivateTime seconds after each enable, timing from the first Update
 * afterward.
 */
using UnityEngine;

public class RFX4_DeactivateByTime : MonoBehaviour {

    public float DeactivateTime = 3f;

    private bool needStart;

    void OnEnable() {
        needStart = true;
    }

    void Update() {
        if (needStart) {
            // Cleared first so only one Invoke is queued per enable.
            needStart = false;
            Invoke("DeactivateThis", DeactivateTime);
        }
    }

    private void DeactivateThis() {
        gameObject.SetActive(false);
    }

}
