/*
 * Swaps this object for its pre-built physics pieces on the first collision: it shows
 * PhysicsObjects, hides its own mesh and stops its rigidbody. OnEnable undoes all of this so the
 * object can be used again.
 */
using UnityEngine;

public class RFX4_ReplaceModelOnCollision : MonoBehaviour
{
    public GameObject PhysicsObjects;
    bool isCollisionActivated;
    Transform ParentTransform;

    void OnCollisionEnter(Collision collision)
    {
        // The flag makes the swap happen once per enable.
        if (!isCollisionActivated)
        {
            isCollisionActivated = true;
            PhysicsObjects.SetActive(true);

            Renderer renderer = GetComponent<MeshRenderer>();
            if (renderer != null)
            {
                renderer.enabled = false;
            }
            Rigidbody rigidbody = GetComponent<Rigidbody>();
            // Turning off collision detection stops further contact events from this body.
            rigidbody.isKinematic = true;
            rigidbody.detectCollisions = false;
        }
    }

    void OnEnable()
    {
        isCollisionActivated = false;
        PhysicsObjects.SetActive(false);

        Renderer renderer = GetComponent<MeshRenderer>();
        if (renderer != null)
        {
            renderer.enabled = true;
        }
        Rigidbody rigidbody = GetComponent<Rigidbody>();
        rigidbody.isKinematic = false;
        rigidbody.detectCollisions = true;
    }
}
