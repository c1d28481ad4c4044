using System.Collections.Generic;
using UnityEngine;

namespace RTEditor
{
    /// <summary>
    /// Implements camera panning, zooming and rotation logic for the editor camera.
    /// 
    /// Panning and zooming take into consideration the type of the camera (orthographic
    /// vs perspective).
    /// </summary>
    /// 
    public partial class EditorCamera : MonoSingletonBase<EditorCamera>
    {
        /// <summary>
        /// Reference to the real camera component.
        /// </summary>
        /// 
        Camera mainCamera;

        /// <summary>
        /// If true, the camera orbits around the point in front of it when the rotation mode
        /// asks for it. Otherwise the camera only rotates around its own position.
        /// </summary>
        /// 
        bool isLookActive;

        /// <summary>
        /// Distance between the camera and the point it looks at. This is used as the orbit radius.
        /// </summary>
        /// 
        float orbitDistance;

        /// <summary>
        /// How the camera should behave when the right mouse button is held and the mouse is moved.
        /// The camera either rotates around its own position or orbits around the point in front of it.
        /// </summary>
        ///
        CameraRotationMode rotationMode;

        bool hasFocus;

        /// <summary>
        /// The rotation speed in degrees. This refers to how fast the camera should rotate if the user presses
        /// and holds the right mouse button and moves the mouse.
        /// </summary>
        /// 
        public float RotationSpeed
        {
            get { return _rotationSpeedInDegrees; }

            // The speed is clamped to at least MinimumInputThreshold, so zero or negative values
            // never reach rotation.
            set { _rotationSpeedInDegrees = Mathf.Max(value, MinimumInputThreshold); }
        }

        /// <summary>
        /// Controls the behavior of zooming in the editor camera. Here you can control the type of zooming,
        /// as well as other parameters, depending on the type - link speed, speed, limits, etc.
        /// </summary>
        /// 
        public EditorCameraZoomSettings ZoomSettings
        {
            get { return _zoomSettings;  }
        }

        /// <summary>
        /// Controls the behavior of panning in the editor camera. Here you can control the type of panning,
        /// as well as other parameters, depending on the type - speed, slow down, etc.
        /// </summary>
        /// 
        public EditorCameraPanSettings PanSettings
        {
            get { return _panSettings; }
        }

        /// <summary>
        /// The way in which the camera rotates based on user input.
        /// </summary>
        /// 
        public CameraRotationMode RotationMode
        {
            get { return rotationMode; }
            set { rotationMode = value; }
        }

        /// <summary>
        /// Returns the game objects which are visible to the camera.
        /// </summary>
        /// 
        public List<GameObject> GetVisibleGameObjects()
        {
            return CameraVisibility.GetVisibleGameObjects(mainCamera);
        }

        /// <summary>
        /// Called when the script starts running.
        /// </summary>
        /// 
        void Awake()
        {
            // A Camera is added only when none is present, so an existing camera keeps its
            // settings.
            mainCamera = this.gameObject.GetComponent<Camera>();
            if (mainCamera == null)
            {
                mainCamera = this.gameObject.AddComponent<Camera>();
            }
        }

        /// <summary>
        /// Called once per frame. Keeps the editor camera aligned with the main camera.
        /// </summary>
        /// 
        void Update()
        {
            // Position and rotation are copied from Camera.main every frame, so this transform
            // always follows the main view.
            this.transform.position = Camera.main.transform.position;
            this.transform.rotation = Camera.main.transform.rotation;
        }

        /// <summary>
        /// Stores the distance between the camera and the look at point of the specified focus operation.
        /// </summary>
        /// 
        void CalculateOrbitOffsetAlongLook(FocusInfo focusInfo)
        {
            // This stores the distance to the look-at point, which later serves as the orbit
            // radius.
            orbitDistance = (mainCamera.transform.position - focusInfo.LookAtPoint).magnitude;
        }

        /// <summary>
        /// Zooms the camera based on the mouse scroll wheel.
        /// </summary>
        /// 
        void ApplyCameraZoomBasedOnUserInput()
        {
            float scrollAmount = Input.GetAxis("Mouse ScrollWheel");
            if (scrollAmount != 0.0f)
            {
                // Any running coroutine, such as a smooth zoom or focus animation, is stopped so
                // the new scroll input is not fought by the old one.
                StopAllCoroutines();
                if (_zoomSettings.ZoomMode == EditorCameraZoomMode.Standard)
                {
                    // Only the perspective speed is scaled by Time.deltaTime; the ternary binds
                    // before the multiply, so the orthographic speed is applied per scroll step
                    // whatever the frame rate.
                    float zoomSpeed = mainCamera.orthographic ? _zoomSettings.OrthographicStandardZoomSpeed : _zoomSettings.PerspectiveStandardZoomSpeed * Time.deltaTime;
                    CameraZoomer.ZoomCamera(mainCamera, scrollAmount * zoomSpeed);
                    return;
                }

                // The Standard branch returns above, so this path starts a fresh smooth zoom, and
                // the stop ensures only one runs at a time.
                StopAllCoroutines();
                StartCoroutine("StartSmoothZoom");
            }
        }

        /// <summary>
        /// Rotates or orbits the camera while the right mouse button is held and the mouse moves.
        /// </summary>
        /// 
        void RotateCameraBasedOnUserInput()
        {
            if (cameraInput.IsRightButtonHeld && cameraInput.HasMouseMoved)
            {
                StopAllCoroutines();
                // Scaling by Time.deltaTime makes the turn rate follow degrees per second rather
                // than per frame.
                float rotationAmount = _rotationSpeedInDegrees * Time.deltaTime;
                // The camera turns in place when LookAround is chosen or no look point is active,
                // so Orbit mode needs isLookActive as well.
                if (rotationMode == CameraRotationMode.LookAround || !isLookActive)
                {
                    // Vertical cursor movement is negated so that moving the mouse up tilts the
                    // view up; horizontal movement turns the view directly.
                    CameraRotator.RotateCamera(mainCamera, -cameraInput.CursorDelta.y * rotationAmount, cameraInput.CursorDelta.x * rotationAmount);
                    return;
                }

                if (isLookActive && rotationMode == CameraRotationMode.Orbit)
                {
                    Transform cameraTransform = mainCamera.transform;
                    // The orbit pivot is rebuilt each frame from the current forward vector and
                    // the stored distance, so it stays in front of the camera instead of at a
                    // fixed world point.
                    Vector3 orbitPoint = cameraTransform.position + cameraTransform.forward * orbitDistance;
                    CameraOrbiter.OrbitCamera(mainCamera, -cameraInput.CursorDelta.y * rotationAmount, cameraInput.CursorDelta.x * rotationAmount, orbitPoint);
                }
            }
        }
    }
}
