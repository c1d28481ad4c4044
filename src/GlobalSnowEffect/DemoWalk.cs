/*
 * Demo controls where T switches the shared snow component on or off, and Space casts a ray
 * through the main camera's screen centre to place a footprint where it hits.
 */
using UnityEngine;

namespace GlobalSnowEffect {
    public class DemoWalk : MonoBehaviour {
        GlobalSnow currentGlobalSnow;

        void Start() {
            currentGlobalSnow = GlobalSnow.Instance;
        }

        void Update() {
            if (Input.GetKeyDown(KeyCode.T)) {
                currentGlobalSnow.enabled = !currentGlobalSnow.enabled;
            }

            if (Input.GetKeyDown(KeyCode.Space)) {
                Camera cam = Camera.main;
                RaycastHit hit;
                // The ray runs through the exact centre of the screen, and if it hits no collider,
                // no footprint is placed.
                if (Physics.Raycast(cam.ScreenPointToRay(new Vector3(Screen.width * .5f, Screen.height * .5f, 0)), out hit)) {
                    GlobalSnow.Instance.FootprintAt(hit.point, cam.transform.forward);
                }
            }
        }
    }
}
