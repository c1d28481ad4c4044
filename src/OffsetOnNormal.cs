/*
 * Lifts the object off the surface below its spawn point by a distance along that surface's
 * normal, each time it is enabled, either from the hit point or from another object's position.
 */
using UnityEngine;

public class OffsetOnNormal : MonoBehaviour
{
    public float offset = 1f;
    public GameObject offsetGameObject;
    private Vector3 ObjectStartPosition;

    // Use this for initialization
    void Awake()
    {
        // Cached once, so later enables cast from the original spot rather than from wherever the
        // object was moved.
        ObjectStartPosition = transform.position;
    }


    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        RaycastHit hit;

        Physics.Raycast(ObjectStartPosition,Vector3.down,out hit);

        if (offsetGameObject != null)
        {
            // The normal still comes from the ground hit, only the base point changes.
            transform.position = offsetGameObject.transform.position + (hit.normal * offset);
        }
        else
        {
            transform.position = hit.point + (hit.normal * offset);
        }
    }
}
