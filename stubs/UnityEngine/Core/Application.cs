// Stand-in for UnityEngine.Application: paths under EngineHost.DataFolder, platform facts, Quit and the old level-loading calls.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16,
        WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20, PS4 = 25, XboxOne = 27, tvOS = 31, Switch = 32
    }

    public class Application
    {
        public static string persistentDataPath => EngineHost.DataFolder;
        public static string dataPath => Path.Combine(EngineHost.DataFolder, "Data");
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static string temporaryCachePath => Path.Combine(Path.GetTempPath(), "UnityCache");
        public static RuntimePlatform platform
            => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => false;
        public static bool isFocused { get; internal set; } = true;
        public static string version { get; set; } = "1.0";
        public static string unityVersion => "2018.4.0f1";
        public static string productName { get; set; } = "Game";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static void Quit() => EngineHost.RequestQuit(0);
        public static void Quit(int exitCode) => EngineHost.RequestQuit(exitCode);
        /// <summary>
        /// Only logs the URL; Unity opens it in the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
        /// <summary>
        /// True for any non-empty name; Unity also requires the scene to be in the build.
        /// </summary>
        public static bool CanStreamedLevelBeLoaded(string levelName) => !string.IsNullOrEmpty(levelName);
        public static bool CanStreamedLevelBeLoaded(int levelIndex) => levelIndex >= 0 && levelIndex < SceneManager.sceneCountInBuildSettings;

        [Obsolete("Use SceneManager.GetActiveScene")]
        public static string loadedLevelName => SceneManager.GetActiveScene().name;
        [Obsolete("Use SceneManager.GetActiveScene")]
        public static int loadedLevel => SceneManager.GetActiveScene().buildIndex;
        [Obsolete("Use SceneManager.sceneCountInBuildSettings")]
        public static int levelCount => SceneManager.sceneCountInBuildSettings;
        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(string name) => SceneManager.LoadScene(name, LoadSceneMode.Single);
        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(int index) => SceneManager.LoadScene(index, LoadSceneMode.Single);
        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevelAdditive(string name) => SceneManager.LoadScene(name, LoadSceneMode.Additive);
        [Obsolete("Use SceneManager.LoadSceneAsync")]
        public static AsyncOperation LoadLevelAsync(string levelName) => SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Single);
        [Obsolete("Use SceneManager.LoadSceneAsync")]
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) => SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Additive);
        [Obsolete("Use SceneManager.LoadSceneAsync")]
        public static AsyncOperation LoadLevelAdditiveAsync(int index) => SceneManager.LoadSceneAsync(index, LoadSceneMode.Additive);
    }
}
