/*
 * Parks the player at a safe transform while the streamers load, then puts it back. In Awake, if
 * the first streamer did not spawn the player, it moves the player at once; otherwise Update
 * searches each frame, by that streamer's tag, until the player is found. MovePlayer stores the
 * player's pose in a temporary object, and the streamers follow that object instead of the player.
 * Update averages the streamers' progress, and Done restores the player and deactivates this
 * object.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class PlayerMover : MonoBehaviour
{

    [Tooltip("List of streamers objects that should affect loading screen. Drag and drop here all your streamer objects from scene hierarchy which should be used in loading screen.")]
    public Streamer[] streamers;

    [Space(10)]
    [Tooltip("Drag and drop here, an object that system have to follow during streaming process.")]
    public Transform player;

    [Tooltip("The player safe position during loading.")]
    public Transform safePosition;

    [Space(10)]
    public UnityEvent onDone;

    GameObject dummy;
    float progress;
    /// <summary>
    /// startFind marks that the player is still being searched for by tag; moved becomes true in
    /// Done and stops further progress checks.
    /// </summary>
    bool startFind, moved;

    // Use this for initialization
    void Awake()
    {
        // With an empty array, nothing runs here, and Update logs a message every frame.
        if (streamers.Length > 0)
        {
            if (streamers[0].spawnedPlayer == false)
                MovePlayer();
            else
                startFind = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (startFind)
        {
            if (player == null && !string.IsNullOrEmpty(streamers[0].playerTag))
            {
                GameObject playerObject = GameObject.FindGameObjectWithTag(streamers[0].playerTag);
                if (playerObject != null)
                {
                    player = playerObject.transform;

                    MovePlayer();

                    startFind = false;
                }
            }
        }
        else
        {
            if (moved == false)
            {
                if (streamers.Length > 0)
                {
                    bool allInitialized = true;
                    progress = 0.0f;
                    foreach (Streamer streamer in streamers)
                    {
                        // Each streamer adds its share: two streamers at 1.0 and 0.5 give 0.5 +
                        // 0.25 = 0.75.
                        progress += (streamer.progress / streamers.Length);
                        allInitialized = allInitialized && streamer.initialized;
                    }

                    if (allInitialized && progress >= 1.0f)
                    {
                        if (onDone != null)
                            onDone.Invoke();

                        Done();
                    }
                }
                else
                {
                    Debug.Log("No streamer Attached");
                }
            }
        }
    }

    public void MovePlayer()
    {
        // Streamers load around the player's real pose, not around the safe position.
        dummy = new GameObject("Temporary");
        dummy.transform.position = player.position;
        dummy.transform.rotation = player.rotation;

        foreach (Streamer streamer in streamers)
            streamer.player = dummy.transform;

        player.position = safePosition.position;
        player.rotation = safePosition.rotation;

        // This object stays active during loading so that Update keeps polling.
        gameObject.SetActive(true);

        moved = false;
    }

    public void Done()
    {
        // Relies on MovePlayer having created dummy first.
        player.position = dummy.transform.position;
        player.rotation = dummy.transform.rotation;
        foreach (Streamer streamer in streamers)
            streamer.player = player;
        Destroy(dummy);
        moved = true;
        gameObject.SetActive(false);
    }
}
