using UnityEngine;
using System.Collections;

namespace RTEditor
{
    /// <summary>
    /// This is the main camera that the user uses to navigate through the scene (as is common for editting).
    /// </summary>
    public partial class EditorCamera : MonoSingletonBase<EditorCamera>
    {
        /// <summary>
        /// Zooms the camera smoothly based on the mouse scroll wheel input. The zoom speed
        /// is damped every frame until it becomes negligible.
        /// </summary>
        private IEnumerator DoSmoothZoom()
        {
            // The wheel axis is sampled only once, here, so the whole zoom run comes from this one
            // scroll reading; a zero reading still zooms one frame by zero.
            float zoomVelocity = (mainCamera.orthographic ? _zoomSettings.OrthographicSmoothZoomSpeed : _zoomSettings.PerspectiveSmoothZoomSpeed) * Input.GetAxis("Mouse ScrollWheel");
            float smoothFactor = mainCamera.orthographic ? _zoomSettings.OrthographicSmoothValue : _zoomSettings.PerspectiveSmoothValue;

            while (true)
            {
                CameraZoomer.ZoomCamera(mainCamera, zoomVelocity * Time.deltaTime);
                // With a smooth value of 0.1, velocity 10 becomes 9, then 8.1; a value of 0 never
                // decays.
                zoomVelocity = Mathf.Lerp(zoomVelocity, 0.0f, smoothFactor);
                // Stops once velocity is negligible, before waiting another frame.
                if (Mathf.Abs(zoomVelocity) < 1e-5f) yield break;

                yield return null;
            }
        }
    } //EditorCamera
} // namespace RTEditor
