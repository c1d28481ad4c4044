/*
 * Clears the hide flags on every GameObject FindObjectsOfType returns whenever this component is
 * enabled, in the editor as well as in play mode.
 */
using UnityEngine;

namespace AwesomeTechnologies.Utility
{
    [ExecuteInEditMode]
    public class MakeVisible : MonoBehaviour
    {
        void OnEnable()
        {
            var gameObjects = FindObjectsOfType(typeof(GameObject));
            foreach (GameObject go in gameObjects)
            {
                go.hideFlags = HideFlags.None;
            }
        }
    }
}
