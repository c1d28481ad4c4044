/*
 * Both nested classes are IEnumerator state machines run as Unity coroutines. Each MoveNext
 * branches on the int state, sets current to a WaitForEndOfFrame when it wants to resume later,
 * and returns false once finished, with -1 marking a finished routine. The first deactivates every
 * camera and terrain GameObject it finds, waits one end of frame, then reactivates them. The
 * second checks each frame until RtsCamera.Instance and the controller's Player exist, then runs
 * three commands and switches the HUD to edit mode. Reset throws, so neither routine can be
 * restarted.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public partial class ApplicationController : GameObjectSingleton<ApplicationController> {

    /// <summary>
    /// Hides all cameras and terrains for one frame, then shows them again.
    /// </summary>
    private sealed class CameraDisableRoutine : IEnumerator<object>, IEnumerator, IDisposable {
        /// <summary>
        /// State 0 runs the hiding step, 1 runs the restore step, and any other value ends at once.
        /// </summary>
        private int state;
        private object current;
        private List<Camera> cameras;
        private List<Terrain> terrains;

        public CameraDisableRoutine(int state) {
            this.state = state;
        }

        object IEnumerator<object>.Current {
            get { return current; }
        }

        object IEnumerator.Current {
            get { return current; }
        }

        bool IEnumerator.MoveNext() {
            switch (state) {
                case 0:
                    state = -1;
                    cameras = new List<Camera>();
                    // The found objects are kept in lists so that step 1 reactivates exactly
                    // these, because FindObjectsOfType skips inactive objects and could not find
                    // them again.
                    foreach (Camera camera in UnityEngine.Object.FindObjectsOfType<Camera>()) {
                        cameras.Add(camera);
                        camera.gameObject.SetActive(false);
                    }
                    terrains = new List<Terrain>();
                    foreach (Terrain terrain in UnityEngine.Object.FindObjectsOfType<Terrain>()) {
                        terrains.Add(terrain);
                        terrain.gameObject.SetActive(false);
                    }
                    current = new WaitForEndOfFrame();
                    state = 1;
                    return true;
                case 1:
                    state = -1;
                    foreach (Camera camera in cameras) {
                        // A camera destroyed during the wait compares equal to null in Unity, so
                        // it is skipped.
                        if (camera != null) {
                            camera.gameObject.SetActive(true);
                        }
                    }
                    foreach (Terrain terrain in terrains) {
                        terrain.gameObject.SetActive(true);
                    }
                    return false;
            }
            return false;
        }

        void IEnumerator.Reset() {
            throw new NotSupportedException();
        }

        void IDisposable.Dispose() {
        }
    }

    /// <summary>
    /// Waits until the camera and the player exist, then switches to the edit mode HUD.
    /// </summary>
    private sealed class EditModeIterator : IEnumerator<object>, IEnumerator, IDisposable {
        private int state;
        private object current;
        /// <summary>
        /// This must be assigned before the first MoveNext, since its GameUI is used when the
        /// routine finishes.
        /// </summary>
        public ApplicationController controller;

        public EditModeIterator(int state) {
            this.state = state;
        }

        object IEnumerator<object>.Current {
            get { return current; }
        }

        object IEnumerator.Current {
            get { return current; }
        }

        bool IEnumerator.MoveNext() {
            switch (state) {
                case 0:
                // State 1 is the resume point after each wait, so the existence check repeats
                // every frame until both objects exist.
                case 1:
                    state = -1;
                    break;
                default:
                    return false;
            }
            if (RtsCamera.Instance == null || GameObjectSingleton<ApplicationController>.Instance.Player == null) {
                current = new WaitForEndOfFrame();
                state = 1;
                return true;
            }
            // Both flags are cleared before the commands execute, so the commands see them false
            // on every entry into edit mode.
            GodModeCommand.IsFreeCameraActive = false;
            PlayerVisibilityAction.toggleState = false;
            new GodModeCommand().Execute();
            new PlayerVisibilityAction().Execute();
            new NoDrawsToggle().Execute();
            controller.GameUI.EditModeHUDParent.SetActive(true);
            controller.GameUI.HUDParent.SetActive(false);
            return false;
        }

        void IEnumerator.Reset() {
            throw new NotSupportedException();
        }

        void IDisposable.Dispose() {
        }
    }

}
