/*
 * Each left click moves this object to where the main camera's cursor ray hits a collider, raised
 * off the surface, then notifies an optional object.
 */
using UnityEngine;

namespace UnityStandardAssets.SceneUtils
{
    public class PlaceTargetWithMouse : MonoBehaviour
    {
        public float surfaceOffset = 1.5f;
		public GameObject setTargetOn;

        // Update is called once per frame
        void Update()
        {
            if (!Input.GetMouseButtonDown(0))
            {
                return;
            }

            RaycastHit hitInfo;
            if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo))
            {
                return;
            }

            // Offset goes along the surface normal, so a floor hit with normal (0,1,0) and offset
            // 1.5 lands 1.5 units above.
            transform.position = hitInfo.point + hitInfo.normal*surfaceOffset;

			if (setTargetOn != null)
			{
            	setTargetOn.SendMessage("SetTarget", transform);
			}
        }
    }
}
