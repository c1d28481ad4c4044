namespace RTEditor
{
    using UnityEngine;
    using System.Collections;

    /// <summary>
    /// Methods for editing the editor camera.
    /// </summary>
    public partial class EditorCamera : MonoSingletonBase<EditorCamera>
    {
        /// <summary>
        /// Updates the state of the editor camera. Has an effect when the camera
        /// projection mode is orthographic.
        /// </summary>
        private IEnumerator UpdateOrthographicCamera()
        {
            FocusInfo focusInfo = CameraFocusUtility.GetFocusOperationInfo(this.mainCamera, this._focusSettings);
            Vector3 targetPosition = focusInfo.FocusPosition;
            float focusSpeed = this._focusSettings.ConstantFocusSpeed;
                    
            Transform cameraTransform = this.mainCamera.transform;

            Vector3 direction = targetPosition - cameraTransform.position;
            float distance = direction.magnitude;
            // Stopping here also keeps Normalize and the traveled / distance ratio away from a
            // zero length; the size then takes the focus size at once.
            if (distance < 0.0001f)
            {
                this.mainCamera.orthographicSize = focusInfo.OrthographicSize;
                yield break;
            }

            direction.Normalize();
            Vector3 startPosition = cameraTransform.position;
            float startSize = this.mainCamera.orthographicSize;

            // This is set only once a move is certain, after the early exit.
            this.isLookActive = true;

            while (true)
            {
                // Scaling by Time.deltaTime keeps the speed in units per second whatever the frame
                // rate.
                cameraTransform.position += direction * focusSpeed * Time.deltaTime;
                float traveled = (cameraTransform.position - startPosition).magnitude;
                // Lerp clamps t to 0..1, so an overshooting step still yields exactly the target
                // size; with distance 10 and traveled 4, the size is 40% of the way there.
                this.mainCamera.orthographicSize = Mathf.Lerp(startSize, focusInfo.OrthographicSize, traveled / distance);

                // The offset is recomputed after each move so orbiting stays in line with the new
                // position.
                this.CalculateOrbitOffsetAlongLook(focusInfo);

                // Check for completion.
                if (Vector3.Dot(direction, targetPosition - cameraTransform.position) <= 0.0f &&
                    Mathf.Abs(this.mainCamera.orthographicSize - focusInfo.OrthographicSize) < 0.001f)
                {
                    // Passing the target (dot product <= 0) is the stop rule, so the final step
                    // may overshoot; snapping removes that overshoot.
                    cameraTransform.position = targetPosition;
                    break;
                }

                yield return null;
            }
        }

        /// <summary>
        /// Updates the state of the editor camera when an exponential smoothing is
        /// used. Has an effect when the camera projection mode is orthographic.
        /// </summary>
        private IEnumerator UpdateOrthographicCameraExponentially()
        {
            FocusInfo focusInfo = CameraFocusUtility.GetFocusOperationInfo(this.mainCamera, this._focusSettings);
            Vector3 targetPosition = focusInfo.FocusPosition;
            Transform cameraTransform = this.mainCamera.transform;
            if ((targetPosition - cameraTransform.position).magnitude < Constants.EPSILON &&
                (!this.mainCamera.orthographic || Mathf.Abs(this.mainCamera.orthographicSize - focusInfo.OrthographicSize) < 0.001f))
                yield break;

            Vector3 positionVelocity = Vector3.zero;
            float sizeVelocity = 0.0f;
            this.isLookActive = true;

            while (true)
            {
                // The velocity refs must keep their values across frames, which is why they are
                // declared outside the loop.
                cameraTransform.position = Vector3.SmoothDamp(cameraTransform.position, targetPosition, ref positionVelocity, this._focusSettings.SmoothFocusTime);
                this.mainCamera.orthographicSize = Mathf.SmoothDamp(this.mainCamera.orthographicSize, focusInfo.OrthographicSize, ref sizeVelocity, this._focusSettings.SmoothFocusTime);

                this.CalculateOrbitOffsetAlongLook(focusInfo);

                // Check for completion.
                if ((cameraTransform.position - targetPosition).magnitude < Constants.EPSILON && 
                    Mathf.Abs(this.mainCamera.orthographicSize - focusInfo.OrthographicSize) < 0.001f)
                {
                    // SmoothDamp only approaches the target and may never reach it exactly, so
                    // both values are snapped once within tolerance.
                    cameraTransform.position = targetPosition;
                    this.mainCamera.orthographicSize = focusInfo.OrthographicSize;
                    break;
                }

                yield return null;
            }
        }
    }
}
