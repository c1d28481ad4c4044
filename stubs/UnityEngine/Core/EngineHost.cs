// Not a Unity type: the host-facing control of the engine stand-in (data folders, resources, prefabs, frames, input feed).
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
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
        public static Vector3 MousePosition
        {
            set
            {
                lock (inputGate) Input.SetMouse(value);
            }
        }
        public static void SetMouseButton(int button, bool down) => SetKey(KeyCode.Mouse0 + button, down);
        public static void AddInputString(string text)
        {
            lock (inputGate) Input.AddText(text);
        }
        public static void SetAxis(string axisName, float value)
        {
            lock (inputGate) Input.SetAxis(axisName, value);
        }
    }
}
