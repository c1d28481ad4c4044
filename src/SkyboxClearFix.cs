/*
 * Before the attached camera renders, fills its target with the skybox when the camera clears to
 * skybox.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class SkyboxClearFix : MonoBehaviour
{

    void OnPreRender()
    {
        if (this.GetComponent<Camera>().clearFlags == CameraClearFlags.Skybox)
        {
            // True also clears the depth buffer.
            GL.ClearWithSkybox(true, this.GetComponent<Camera>());
        }
    }

    void Start()
    {
    }

}
