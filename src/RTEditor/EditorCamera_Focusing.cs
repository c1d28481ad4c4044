/*
 * Runs a focus move as a hand-built iterator. The first MoveNext computes the focus target from
 * the main camera and focus settings. Every call that returns true then damps the camera position
 * and orthographic size one step toward that target and refreshes the orbit offset. State 0 means
 * the first call, 1 means resuming, and -1 means running or finished.
 */
namespace RTEditor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public partial class EditorCamera : MonoSingletonBase<EditorCamera>
    {
        private sealed partial class FocusTransition : IEnumerator<object>, IEnumerator, IDisposable
        {
            bool IEnumerator.MoveNext()
            {
                EditorCamera owner = this.Owner;
                switch (this.state)
                {
                    case 0:
                        // Cleared first, so any call after an exception or after the end falls to
                        // the default branch and reports completion.
                        this.state = -1;
                        this.focusInfo = FocusCalculator.GetFocusOperationInfo(owner.mainCamera, owner._focusSettings);
                        this.targetPosition = this.focusInfo.FocusPosition;
                        this.cameraTransform = owner.mainCamera.transform;
                        // Already at the target and, for an orthographic camera, at the focus size, so
                        // the transition ends before marking the look active or touching the zoom.
                        if ((this.targetPosition - this.cameraTransform.position).magnitude < 0.0001f &&
                            (!owner.mainCamera.orthographic || Mathf.Abs(owner.mainCamera.orthographicSize - this.focusInfo.OrthographicSize) < 0.0001f))
                        {
                            return false;
                        }
                        // Velocities start from rest, and the SmoothDamp calls below carry them
                        // between steps through these fields.
                        this.positionVelocity = Vector3.zero;
                        this.sizeVelocity = 0f;
                        owner.isLookActive = true;
                        break;
                    case 1:
                        this.state = -1;
                        break;
                    default:
                        return false;
                }

                this.cameraTransform.position = Vector3.SmoothDamp(this.cameraTransform.position, this.targetPosition, ref this.positionVelocity, owner._focusSettings.SmoothFocusTime);
                // The size is damped even for a perspective camera, because the finish test below
                // always compares it.
                owner.mainCamera.orthographicSize = Mathf.SmoothDamp(owner.mainCamera.orthographicSize, this.focusInfo.OrthographicSize, ref this.sizeVelocity, owner._focusSettings.SmoothFocusTime);
                owner.CalculateOrbitOffsetAlongLook(this.focusInfo);

                if ((this.cameraTransform.position - this.targetPosition).magnitude < 0.001f &&
                    Mathf.Abs(owner.mainCamera.orthographicSize - this.focusInfo.OrthographicSize) < 0.001f)
                {
                    // Within 0.001 of both targets, the exact values are assigned so no residual
                    // offset remains.
                    this.cameraTransform.position = this.targetPosition;
                    owner.mainCamera.orthographicSize = this.focusInfo.OrthographicSize;
                    return false;
                }

                // Setting state 1 makes the next MoveNext skip setup and go straight to another
                // damping step.
                this.current = null;
                this.state = 1;
                return true;
            }
        }
    }
}
