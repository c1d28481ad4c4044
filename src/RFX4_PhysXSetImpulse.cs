/*
 * Pushes the attached Rigidbody along its current forward axis on every physics step, and stops it
 * when the component is disabled.
 */
using UnityEngine;

public class RFX4_PhysXSetImpulse : MonoBehaviour
{
    public float Force = 1;
    public ForceMode ForceMode;
    Rigidbody rb;
    Transform tr;

    void OnDisable()
    {
        // Null when no Rigidbody is attached, or when the component is disabled before Start has
        // cached it.
        if (rb != null)
            rb.velocity = Vector3.zero;
    }

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        tr = transform;
    }

    void FixedUpdate()
    {
        if (rb != null)
            rb.AddForce(tr.forward * Force, ForceMode);
    }
}
