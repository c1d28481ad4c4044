// Stand-in for UnityEngine.SceneManagement.Scene: a handle on a loaded (empty) scene and its root objects.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal sealed class Data
        {
            internal string name, path;
            internal int buildIndex, handle;
            internal bool isLoaded;
        }

        internal readonly Data d;
        internal Scene(Data data) => d = data;

        public string name => d?.name;
        public string path => d?.path;
        public int buildIndex => d != null ? d.buildIndex : -1;
        public int handle => d != null ? d.handle : 0;
        public bool isLoaded => d != null && d.isLoaded;
        /// <summary>
        /// Always false here; in Unity it reports unsaved edits in the editor.
        /// </summary>
        public bool isDirty => false;
        public int rootCount => GetRootGameObjects().Length;
        public bool IsValid() => d != null;

        public GameObject[] GetRootGameObjects()
        {
            var l = new List<GameObject>();
            GetRootGameObjects(l);
            return l.ToArray();
        }
        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            if (d == null) return;
            foreach (GameObject go in Engine.LiveObjects())
                if (go.m_Scene == d && go.m_Transform.m_Parent == null) rootGameObjects.Add(go);
        }

        public static bool operator ==(Scene lhs, Scene rhs) => lhs.d == rhs.d;
        public static bool operator !=(Scene lhs, Scene rhs) => lhs.d != rhs.d;
        public override bool Equals(object other) => other is Scene s && s.d == d;
        public override int GetHashCode() => handle;
    }

    public enum LoadSceneMode
    {
        Single, Additive
    }

    public enum UnloadSceneOptions
    {
        None, UnloadAllEmbeddedSceneObjects
    }
}
