/*
 * Holds static scene names shared by every LevelLoader instance.
 */
using UnityEngine;

public partial class LevelLoader : MonoBehaviour
{
    public static string LoadingScene = "Wormhole";

    /// <summary>
    /// Stays null until some code assigns a scene name.
    /// </summary>
    public static string SceneToLoad = null;
}
