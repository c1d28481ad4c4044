// Stand-in for Runtime Transform Gizmos' MonoSingletonBase<T>: the scene's one T, found or created on first use.
using UnityEngine;

namespace RTEditor
{
    public class MonoSingletonBase<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null) instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return instance;
            }
        }
    }
}
