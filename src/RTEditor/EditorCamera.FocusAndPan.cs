using System.Collections;
using UnityEngine;

namespace RTEditor
{
    public partial class EditorCamera : MonoSingletonBase<EditorCamera>
    {
        [SerializeField] private EditorCameraZoomSettings  _zoomSettings  = new EditorCameraZoomSettings();
        [SerializeField] private EditorCameraPanSettings   _panSettings   = new EditorCameraPanSettings();
        [SerializeField] private EditorCameraFocusSettings _focusSettings = new EditorCameraFocusSettings();

        [SerializeField] private float _rotationSpeedInDegrees = 8.8f;

        private MouseInputTracker cameraInput = new MouseInputTracker();

        /// <summary>
        /// Focuses on the currently selected objects.
        /// </summary>
        public void FocusOnSelection()
        {
            // If there aren't any selected objects, then there is nothing to focus on
            if(EditorObjectSelection.Instance.NumberOfSelectedObjects == 0)
                return;
            
            // Take the appropriate action, based on the current "Focus" mode
            if(_focusSettings.FocusMode == FocusMode.Instant)
            {
                FocusInfo focusInfo = CameraFocusUtility.GetFocusOperationInfo(mainCamera, _focusSettings);

                mainCamera.orthographicSize = focusInfo.OrthographicSize;
                transform.position = focusInfo.FocusPosition;
                
                isLookActive = true;

                CalculateOrbitOffsetAlongLook(focusInfo);
            }
            else if(_focusSettings.FocusMode == FocusMode.ConstantSpeed)
            {
                // Stop any other focus coroutines just in case
                StopCoroutine("StartConstantFocusOnSelection");
                // The zoom and pan coroutines are stopped so they don't write the position or size
                // in the same frames as the focus.
                StopCoroutine("StartSmoothZoom");
                StopCoroutine("StartSmoothPan");

                // Start the constant speed focus on selection
                StartCoroutine("StartConstantFocusOnSelection");
            }
            else if(_focusSettings.FocusMode == FocusMode.Smooth)
            {
                // Stop any other focus coroutines just in case
                StopCoroutine("StartSmoothFocusOnSelection");
                StopCoroutine("StartSmoothZoom");
                StopCoroutine("StartSmoothPan");

                // Start the smooth focus on selection
                StartCoroutine("StartSmoothFocusOnSelection");
            }
        }

        public Camera MainCamera
        {
            get { return mainCamera; }
        }

        /// <summary>
        /// Focuses on the currently selected objects using a smoothly varying speed.
        /// </summary>
        private IEnumerator StartSmoothFocusOnSelection()
        {
            FocusInfo focusInfo = CameraFocusUtility.GetFocusOperationInfo(mainCamera, _focusSettings);
            // The same fraction is applied every frame, so the step shrinks as the target gets
            // closer. For example, 0.1 of a remaining 10 units moves 1 unit, then 0.9, and so on.
            // Because the step depends on frames, a higher frame rate gives a faster focus.
            float lerpValue              = _focusSettings.FocusSmoothValue;

            bool doneFocusing = false;

            // Pan the camera from its position to the position they should have
            while(doneFocusing == false)
            {
                // Only do a lerp on the plane
                {
                    Vector3 currentCamPos     = mainCamera.transform.position;
                    // The lerp runs on the XZ plane only; the camera's current height is kept on
                    // line 90, so the height never moves toward the focus position here.
                    currentCamPos.y           = 0;

                    Vector3 wantedCamPos      = focusInfo.FocusPosition;
                    wantedCamPos.y            = 0;

                    Vector3 lerpedCamPos      = Vector3.Lerp(currentCamPos, wantedCamPos, lerpValue);
                    lerpedCamPos.y            = transform.position.y;

                    transform.position = lerpedCamPos;
                }

                // Only do a lerp for the Y axis
                mainCamera.orthographicSize = Mathf.Lerp(mainCamera.orthographicSize, focusInfo.OrthographicSize, lerpValue);

                // If there isn't any more movement required, stop
                {
                    // This check measures distance on the XZ plane only, matching the lerp above,
                    // which never changes Y.
                    Vector3 focusPosOnPlane    = focusInfo.FocusPosition;
                    focusPosOnPlane.y          = mainCamera.transform.position.y;
                    bool posEpsilonReached     = Vector3.Distance(mainCamera.transform.position, focusPosOnPlane) <= 0.01f;
                    bool orthoThresholdReached = Mathf.Abs(mainCamera.orthographicSize - focusInfo.OrthographicSize) <= 0.01f;

                    if(posEpsilonReached && orthoThresholdReached)
                        doneFocusing = true;
                }

                yield return null;
            }

            // Look is enabled and the orbit offset is recalculated only once the loop has
            // finished, which matches what the instant mode does.
            isLookActive = true;

            CalculateOrbitOffsetAlongLook(focusInfo);
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            // The flag is only ever set here; losing focus doesn't clear it.
            if (hasFocus)
                this.hasFocus = true;
        }

        private void OnLevelWasLoaded(int level)
        {
            // Any focus or pan that is still in progress would go on moving the camera toward
            // targets that belonged to the previous level.
            StopAllCoroutines();
        }

        /// <summary>
        /// Simple function that pans the camera based on the user's current input and the panning mode.
        /// </summary>
        private void PanCameraBasedOnUserInput()
        {
            if(cameraInput.MiddleButtonHeld && cameraInput.HasMouseMoved)
            {
                // Stop all coroutines, just in case
                StopAllCoroutines();

                switch (_panSettings.PanMode)
                {
                    case EditorCameraPanMode.Standard:
                        {
                            // The step is scaled by frame time so the pan speed doesn't depend on
                            // frame rate.
                            float panStepAmount = Time.deltaTime * _panSettings.StandardPanSpeed;

                            var xTemp = cameraInput.CursorDelta.x;
                            var yTemp = cameraInput.CursorDelta.y;

                            CameraPanHelper.PanCamera(mainCamera, 
                                                          -xTemp * panStepAmount * (_panSettings.InvertXAxis ? -1.0f : 1.0f),
                                                          -yTemp * panStepAmount * (_panSettings.InvertYAxis ? -1.0f : 1.0f));

                            break;
                        }

                    case EditorCameraPanMode.Smooth:
                    default:
                        {
                            // Start the required coroutine
                            StartCoroutine(PanRoutine());

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Gets the current focus settings.
        /// </summary>
        public EditorCameraFocusSettings FocusSettings => _focusSettings;

        public static float MinimumInputThreshold => 0.01f;
    }
}
