/*
 * Coroutine that pans the main camera with a velocity taken once from the EBNDAJKJDLM input, then
 * shrinks it each frame until both axes nearly stop.
 */
using System.Collections;
using UnityEngine;

namespace RTEditor
{
    public partial class EditorCamera : MonoSingletonBase<EditorCamera>
    {
        private IEnumerator PanRoutine()
        {
            // Input is negated, and flipped back when the axis is inverted.
            float panVelocityX = -this.cameraInput.EBNDAJKJDLM.x * this._panSettings.SmoothPanSpeed * ((!this._panSettings.InvertXAxis) ? 1f : -1f);
            float panVelocityY = -this.cameraInput.EBNDAJKJDLM.y * this._panSettings.SmoothPanSpeed * ((!this._panSettings.InvertYAxis) ? 1f : -1f);
            float smoothFactor = this._panSettings.SmoothValue;
            for (;;)
            {
                CameraPanHelper.PanCamera(this.mainCamera, panVelocityX * Time.deltaTime, panVelocityY * Time.deltaTime);
                // Each frame keeps (1 − smoothFactor) of the velocity, e.g. 0.1 leaves 90%; at 1
                // it reaches zero at once.
                panVelocityX = Mathf.Lerp(panVelocityX, 0f, smoothFactor);
                panVelocityY = Mathf.Lerp(panVelocityY, 0f, smoothFactor);
                if (Mathf.Abs(panVelocityX) < 1E-05f && Mathf.Abs(panVelocityY) < 1E-05f)
                {
                    break;
                }
                // Resumes next frame, so each step uses that frame's deltaTime.
                yield return null;
            }
            yield break;
        }
    }
}
