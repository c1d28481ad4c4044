// Not a Unity type: the host-facing control of the engine stand-in (data folders, resources, prefabs, frames, input feed).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        static string dataFolder;
        static readonly object inputGate = new object();

        public static string DataFolder
        {
            get => dataFolder ??= Path.Combine(Path.GetTempPath(), "EngineData");
            set
            {
                dataFolder = value;
                PlayerPrefs.Reset();
            }
        }
        public static string ResourcesFolder { get; set; }
        public static int Frame => Time.frameCount;
        public static bool QuitRequested { get; private set; }
        public static int ExitCode { get; private set; }
        public static event Action Quitting;

        public static void RegisterResource(string path, Object asset) => Resources.Register(path, asset);
        public static GameObject CreatePrefab(string name) => new GameObject(name, true);

        public static void Step(float deltaTime)
        {
            lock (inputGate) Input.BeginFrame();
            Engine.Step(deltaTime);
        }
        internal static void RequestQuit(int exitCode)
        {
            if (QuitRequested) return;
            QuitRequested = true;
            ExitCode = exitCode;
            Engine.Broadcast("OnApplicationQuit", null, false);
            try
            {
                Quitting?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        public static void SetFocus(bool focused)
        {
            Application.isFocused = focused;
            Engine.Broadcast("OnApplicationFocus", focused, true);
        }
        public static void SetScreenSize(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void Reset()
        {
            Engine.Reset();
            SceneManager.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
            Time.Reset();
            lock (inputGate) Input.Reset();
            MouseEvents.Reset();
            PointedObject = null;
            Screen.Reset();
            QuitRequested = false;
            ExitCode = 0;
        }

        public static void PressKey(KeyCode key)
        {
            lock (inputGate) Input.PressKey(key);
        }
        public static void SetKey(KeyCode key, bool down)
        {
            lock (inputGate) Input.SetKey(key, down);
        }
        /// <summary>
        /// The object the host put the pointer on, null after a move to coordinates: where colliders overlap (nothing
        /// lays the boot scene's widgets out), it is the one under the pointer.
        /// </summary>
        public static GameObject PointedObject { get; private set; }
        public static void MoveMouse(Vector3 position, GameObject onto)
        {
            lock (inputGate) Input.SetMouse(position);
            PointedObject = onto;
        }
        /// <summary>
        /// Where the object is on the screen: the centre of its colliders (else its position) as the first camera that
        /// draws their layer, the highest depth first, shows it. False when no camera draws it.
        /// </summary>
        public static bool ScreenPointOf(GameObject go, out Vector3 point)
        {
            Collider[] colliders = Array.FindAll(go.GetComponentsInChildren<Collider>(), c => c.enabled);
            Bounds bounds = colliders.Length > 0 ? colliders[0].bounds : new Bounds(go.transform.position, Vector3.zero);
            foreach (Collider c in colliders) bounds.Encapsulate(c.bounds);
            int layer = colliders.Length > 0 ? colliders[0].gameObject.layer : go.layer;
            List<Camera> cameras = MouseEvents.Cameras();
            Camera camera = cameras.FindLast(c => (c.cullingMask & (1 << layer)) != 0);
            point = camera != null ? camera.WorldToScreenPoint(bounds.center) : Vector3.zero;
            point.z = 0f;
            return camera != null;
        }
        /// <summary>
        /// Turns the mouse wheel by delta for the next frame (positive away from the user).
        /// </summary>
        public static void Scroll(float delta)
        {
            lock (inputGate) Input.Scroll(delta);
        }
        public static void AddInputString(string text)
        {
            lock (inputGate) Input.AddText(text);
        }
    }
}
