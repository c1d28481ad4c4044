/*
 * Loads the scene named in the Inspector when the component starts, or logs a warning if no name
 * is set.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

namespace RTEditor
{
    public class Bootstrap : MonoBehaviour
    {
        void Start()
        {
            if (!string.IsNullOrEmpty(_startupSceneName))
                SceneManager.LoadScene(_startupSceneName);
            else
                Debug.LogWarning("Bootstrap.Start: You must specify the name of your application's startup scene.");
        }
        /// <summary>
        /// The default text is not empty, so Start tries to load it unless it is replaced.
        /// </summary>
        [SerializeField] private string _startupSceneName = "(Write the name of startup scene here).";
    }
}
