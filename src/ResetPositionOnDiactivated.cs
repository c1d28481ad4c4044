/*
 * Snaps the object back to its parent's origin whenever the assigned effect reports deactivation.
 */
using UnityEngine;

public class ResetPositionOnDiactivated : MonoBehaviour {

    public EffectSettings EffectSettings;
	// Use this for initialization
	void Start () {
        // Subscribed in Start, so the field must be assigned beforehand.
        EffectSettings.EffectDeactivated += EffectSettings_EffectDeactivated;
    }

    private void EffectSettings_EffectDeactivated(object sender, System.EventArgs e)
    {
        transform.localPosition = Vector3.zero;
    }
}
