/*
 * Looks up a UITexture component on its own game object when awakened.
 */
using UnityEngine;

public class PlayMovieOnWake : MonoBehaviour
{

	private void Awake()
	{
		gameObject.GetComponent<UITexture>();
	}

}
