// Stand-in for World Streamer: there are no scene cells to stream, so the world counts as loaded and an active streamer is loaded at once; it holds the player, tag and state flags the game reads and writes.
using System;
using UnityEngine;

public class SceneCollection : ScriptableObject
{
    public int xSize;
    public int zSize;
}

public class Streamer : MonoBehaviour
{
    public static bool IsLoaded = true;

    public Transform player;
    public string playerTag;
    public bool spawnedPlayer;
    public bool streamerActive = true;
    public bool initialized;
    public float progress;
    // Set while cells are being loaded.
    public bool CMOBLJEHEDK;
    public Action<SceneCollection, int, int, int> OnSceneUnloaded;

    private void Update()
    {
        if (streamerActive && !initialized)
        {
            initialized = true;
            progress = 1f;
            IsLoaded = true;
        }
    }
}
