/*
 * Turns this object every frame so its forward axis points at the assigned target.
 */
using UnityEngine;

public class LookAt : MonoBehaviour
{
    public Transform target;

    void Start()
    {

    }

    void Update()
    {
        transform.LookAt(target);
    }
}
