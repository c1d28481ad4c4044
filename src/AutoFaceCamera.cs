/*
 * Every frame, turns this object to match the main camera's horizontal facing.
 */
using UnityEngine;
public class AutoFaceCamera : MonoBehaviour
{
	void Start () {
	
	}

	void Update () {
        Vector3 forwardVector = Camera.main.transform.forward;
        // Dropping the vertical part keeps the object upright, turning it only about the vertical
        // axis.
        forwardVector.y = 0;
        this.transform.rotation = Quaternion.LookRotation(forwardVector, Vector3.up);
	}
}
