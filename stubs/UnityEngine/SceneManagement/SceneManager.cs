// Stand-in for UnityEngine.SceneManagement.SceneManager: scenes are empty; a load clears the old scene's objects (not DontDestroyOnLoad ones) on the next frame and raises the events.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        sealed class Pending
        {
            internal Scene.Data scene;
            internal LoadSceneMode mode;
            internal bool unload;
            internal AsyncOperation op;
        }

        const string BootScene = "Boot";
        static readonly List<string> buildScenes = new List<string> { BootScene };
        static readonly List<Scene.Data> loaded = new List<Scene.Data>();
        static readonly List<Pending> pending = new List<Pending>();
        static int nextHandle;
        static Scene.Data active;
        internal static Scene.Data DontDestroyData = new Scene.Data { name = "DontDestroyOnLoad", path = "", buildIndex = -1, handle = -1, isLoaded = true };

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        static SceneManager() => Reset();

        internal static Scene.Data ActiveData => active;
        internal static void Reset()
        {
            loaded.Clear();
            pending.Clear();
            buildScenes.RemoveRange(1, buildScenes.Count - 1);
            active = Make(BootScene);
            active.isLoaded = true;
            loaded.Add(active);
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }
        static Scene.Data Make(string nameOrPath)
        {
            bool isPath = nameOrPath.IndexOf('/') >= 0 || nameOrPath.EndsWith(".unity", StringComparison.OrdinalIgnoreCase);
            string name = isPath ? Path.GetFileNameWithoutExtension(nameOrPath) : nameOrPath;
            int index = buildScenes.IndexOf(name);
            if (index < 0 && !isPath)
            {
                buildScenes.Add(name);
                index = buildScenes.Count - 1;
            }
            return new Scene.Data { name = name, path = isPath ? nameOrPath : "Assets/Scenes/" + name + ".unity", buildIndex = index, handle = ++nextHandle };
        }

        public static int sceneCount => loaded.Count;
        public static int sceneCountInBuildSettings => buildScenes.Count;
        public static Scene GetActiveScene() => new Scene(active);
        public static bool SetActiveScene(Scene scene)
        {
            if (scene.d == null || !scene.d.isLoaded || !loaded.Contains(scene.d)) return false;
            if (scene.d == active) return true;
            Scene old = new Scene(active);
            active = scene.d;
            Raise(() => activeSceneChanged?.Invoke(old, scene));
            return true;
        }
        public static Scene GetSceneAt(int index) => new Scene(loaded[index]);
        public static Scene GetSceneByName(string name)
        {
            foreach (Scene.Data s in All()) if (s.name == name || s.path == name) return new Scene(s);
            return default;
        }
        public static Scene GetSceneByPath(string scenePath)
        {
            foreach (Scene.Data s in All()) if (s.path == scenePath || s.name == scenePath) return new Scene(s);
            return default;
        }
        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            foreach (Scene.Data s in All()) if (s.buildIndex == buildIndex) return new Scene(s);
            return default;
        }
        static IEnumerable<Scene.Data> All()
        {
            foreach (Scene.Data s in loaded) yield return s;
            foreach (Pending p in pending) if (!p.unload) yield return p.scene;
        }
        public static Scene CreateScene(string sceneName)
        {
            Scene.Data s = Make(sceneName);
            s.isLoaded = true;
            loaded.Add(s);
            return new Scene(s);
        }
        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            // A child object is silently left where it is here, unlike Unity, which reports an
            // error for an object that is not a root.
            if (go == null || scene.d == null || go.m_Transform.m_Parent != null) return;
            var stack = new Stack<Transform>();
            stack.Push(go.m_Transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                t.m_GameObject.m_Scene = scene.d;
                foreach (Transform c in t.m_Children) stack.Push(c);
            }
        }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName, mode);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => LoadSceneAsync(sceneBuildIndex, mode);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (string.IsNullOrEmpty(sceneName))
            {
                Debug.LogError("Scene '' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            // Any name is taken here, and a new plain name is appended to the build list; Unity
            // logs an error and returns null for a scene not in the build settings.
            var p = new Pending { scene = Make(sceneName), mode = mode, op = new AsyncOperation() };
            pending.Add(p);
            return p.op;
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= buildScenes.Count)
            {
                Debug.LogError("Scene with build index: " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            return LoadSceneAsync(buildScenes[sceneBuildIndex], mode);
        }
        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex));
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (scene.d == null || !loaded.Contains(scene.d) || loaded.Count == 1) return null;
            var p = new Pending { scene = scene.d, unload = true, op = new AsyncOperation() };
            pending.Add(p);
            return p.op;
        }
        [Obsolete("Use SceneManager.UnloadSceneAsync. This function is not safe to use during triggers and under other circumstances.")]
        public static bool UnloadScene(string sceneName) => UnloadSceneAsync(sceneName) != null;

        // Runs at the start of a frame: loads and unloads asked for on an earlier frame.
        internal static void RunPending()
        {
            foreach (Pending p in pending.ToArray())
            {
                if (!p.unload && !p.op.allowSceneActivation)
                {
                    p.op.m_Progress = 0.9f;
                    continue;
                }
                pending.Remove(p);
                if (p.unload) Unload(p.scene);
                else Load(p.scene, p.mode);
                p.op.Complete();
            }
        }
        static void Unload(Scene.Data s)
        {
            foreach (GameObject go in new Scene(s).GetRootGameObjects()) Engine.DestroyNow(go);
            s.isLoaded = false;
            loaded.Remove(s);
            if (active == s && loaded.Count > 0)
            {
                active = loaded[0];
                Raise(() => activeSceneChanged?.Invoke(new Scene(s), new Scene(active)));
            }
            Raise(() => sceneUnloaded?.Invoke(new Scene(s)));
        }
        static void Load(Scene.Data s, LoadSceneMode mode)
        {
            Scene.Data old = active;
            if (mode == LoadSceneMode.Single)
                foreach (Scene.Data o in loaded.ToArray())
                {
                    foreach (GameObject go in new Scene(o).GetRootGameObjects()) Engine.DestroyNow(go);
                    o.isLoaded = false;
                    loaded.Remove(o);
                    Raise(() => sceneUnloaded?.Invoke(new Scene(o)));
                }
            s.isLoaded = true;
            loaded.Add(s);
            if (mode == LoadSceneMode.Single)
            {
                active = s;
                Time.LevelLoaded();
                Raise(() => activeSceneChanged?.Invoke(new Scene(old), new Scene(s)));
            }
            Raise(() => sceneLoaded?.Invoke(new Scene(s), mode));
            if (mode == LoadSceneMode.Single) Engine.Broadcast("OnLevelWasLoaded", s.buildIndex, true);
        }
        static void Raise(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
