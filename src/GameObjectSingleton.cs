using UnityEngine;

/// <summary>
/// Base of a component that exists once: the subclass sets Instance when it wakes, and a second one checks HasInstance.
/// </summary>
public class GameObjectSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance { get; set; }

    public static bool HasInstance()
    {
        return Instance != null;
    }
}
