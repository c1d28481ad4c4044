/*
 * Each frame, moves this object onto the horizontal line from its parent to its root object, at
 * the parent's height.
 */
using UnityEngine;

public class FMODListenerPosition : MonoBehaviour
{
    public int distanceFromCamera = 2;

    void Update()
    { 
        Vector3 playerPos = gameObject.transform.root.position;
        Vector3 v3CameraPos = gameObject.transform.parent.position;
        // Root x 10, parent x 4 and distanceFromCamera 2 give an offset of 3 and x 7, the
        // midpoint; a value of 1 puts it at the parent's x.
        float distanceOffsetX = (playerPos.x - v3CameraPos.x) / distanceFromCamera;
        float distanceOffsetZ = (playerPos.z - v3CameraPos.z) / distanceFromCamera;
        float posXF = (playerPos.x) - distanceOffsetX;
        float posZF = (playerPos.z) - distanceOffsetZ;
        gameObject.transform.position = new Vector3(posXF, v3CameraPos.y, posZF);
    }
}
