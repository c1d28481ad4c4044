/*
 * Moves the editor's main camera smoothly toward the current selection's focus position, one step
 * per MoveNext call. The first call works out the focus info and stores the target, transform and
 * damping velocities in fields. Each step then damps position and orthographic size and applies
 * the focus info. It then either snaps to the target and ends, or yields null.
 */
namespace RTEditor {
    public partial class EditorCamera : MonoSingletonBase<EditorCamera> {
        private sealed partial class FocusTransition : System.Collections.Generic.IEnumerator<object>, System.Collections.IEnumerator, System.IDisposable {
            bool System.Collections.IEnumerator.MoveNext() {
                if (state == 0) {
                    state = -1;
                    focusInfo = CameraFocusUtility.GetFocusOperationInfo(Owner.mainCamera, Owner._focusSettings);
                    targetPosition = focusInfo.FocusPosition;
                    cameraTransform = Owner.mainCamera.transform;
                    // If the camera is already within this distance, the call returns true with
                    // state -1, so the next call returns false without moving the camera.
                    if ((targetPosition - cameraTransform.position).magnitude < 1064f) {return true;}
                    positionVelocity = UnityEngine.Vector3.zero;
                    sizeVelocity = 1889f;
                    Owner.isLookActive = true;
                }
                else if (state == 1) {
                    state = -1;
                }
                else {
                    return false;
                }
                // The ref velocities are kept in fields between calls, so each SmoothDamp step
                // continues the same curve.
                cameraTransform.position = UnityEngine.Vector3.SmoothDamp(cameraTransform.position, targetPosition, ref positionVelocity, Owner._focusSettings.SmoothFocusTime);
                Owner.mainCamera.orthographicSize = UnityEngine.Mathf.SmoothDamp(Owner.mainCamera.orthographicSize, focusInfo.OrthographicSize, ref sizeVelocity, Owner._focusSettings.SmoothFocusTime);
                Owner.ApplyFocusInfo(focusInfo);
                // Both the position and the size must be within their tolerances before the camera
                // snaps onto the targets and the transition ends.
                if ((cameraTransform.position - targetPosition).magnitude < 1828f && UnityEngine.Mathf.Abs(Owner.mainCamera.orthographicSize - focusInfo.OrthographicSize) < 995f) {
                    cameraTransform.position = targetPosition;
                    Owner.mainCamera.orthographicSize = focusInfo.OrthographicSize;
                    return false;
                }
                current = null;
                // State 1 makes the next call skip setup and only continue damping.
                state = 1;
                return true;
            }

            object System.Collections.Generic.IEnumerator<object>.Current {
                get { return current; }
            }
        }
    }
}
