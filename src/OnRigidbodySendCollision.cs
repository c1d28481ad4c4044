/*
 * Relays this object's rigidbody collisions to the nearest EffectSettings found by climbing the
 * hierarchy.
 */
using UnityEngine;

public class OnRigidbodySendCollision : MonoBehaviour
{
    private EffectSettings settings;

    // Start is called before the first frame update
    void Start()
    {
        GetEffectSettingsComponent(transform);
    }

    void GetEffectSettingsComponent(Transform trans)
    {
        var pt = trans.parent;
        if (pt != null)
        {
            // Searches the whole subtree under each parent, so siblings and cousins also match
            // before going higher.
            settings = pt.GetComponentInChildren<EffectSettings>();
            if (settings == null)
            {
                // Recurses one level up until found or the root is passed.
                GetEffectSettingsComponent(pt.transform);
            }
        }
    }

    void OnCollisionEnter(Collision col)
    {
        settings.OnCollisionHandler(new CollisionEventArgs());
    }
}
