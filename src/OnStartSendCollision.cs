/*
 * Finds an EffectSettings near this object and raises an empty collision event on it at startup
 * and on each later re-enable.
 */
using UnityEngine;

public class OnStartSendCollision : MonoBehaviour
{

    private EffectSettings EffectSettings;
    private bool switchOn;

	// Use this for initialization
	void Start ()
	{
		GetEffectSettingsComponent (transform);
		if (EffectSettings != null) {
            EffectSettings.OnCollisionHandler (new CollisionEventArgs ());
		}
        // First activation runs OnEnable before Start, so this flag prevents a duplicate event.
        switchOn = true;
	}

    void OnEnable()
    {
        if (switchOn && EffectSettings != null) {
            EffectSettings.OnCollisionHandler (new CollisionEventArgs ());
        }
    }

    /// <summary>
    /// Climbs one parent per call and searches that parent's whole subtree; past the root the field
    /// stays null.
    /// </summary>
    void GetEffectSettingsComponent (Transform trans)
	{
		Transform curTransParent = trans.parent;
		if (curTransParent != null) {
			EffectSettings = curTransParent.GetComponentInChildren<EffectSettings>();
			if (EffectSettings == null){
                GetEffectSettingsComponent (curTransParent.transform);			
			}
		}
	}
}
