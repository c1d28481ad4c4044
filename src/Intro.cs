/*
 * Plays the intro stages in order, each either a video or an alpha tween. A stage advances when
 * its video ends, when its tween's duration elapses, or on any key or mouse press. After the last
 * stage, it loads the Login scene.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

public class Intro : MonoBehaviour
{
	void Awake()
	{
		Advance();
	}

	void Update()
	{
		if (Input.anyKeyDown || Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
		{
			Advance();
		}
	}

	public GameObject[] Stages;

	VideoPlayer videoPleyer;
	TweenAlpha tween;
	int stageIndex;

	void Advance()
	{
		if (videoPleyer)
		{
			videoPleyer.Stop();
			// Unsubscribing keeps a stopped video from triggering another advance.
			videoPleyer.loopPointReached -= EndVideoReached;
		}
		
		if (tween)
		{
			tween.enabled = false;
		}

		if (stageIndex < Stages.Length)
		{
			videoPleyer = Stages[stageIndex].GetComponent<VideoPlayer>();
			tween = Stages[stageIndex].GetComponent<TweenAlpha>();

			++stageIndex;

			// A stage with neither component plays nothing and waits for input.
			if (videoPleyer != null)
			{
				PlayVideoStage();
			}
			else if (tween != null)
			{
				PlayAnimationStage();
			}
		}
		else
		{
			//login
			Application.LoadLevel("Login");
		}
	}

	void PlayVideoStage()
	{
		videoPleyer.loopPointReached += EndVideoReached;
		videoPleyer.Play();
	}

	void PlayAnimationStage()
	{
		tween.enabled = true;
		Invoke("Advance", tween.duration);
	}

	void EndVideoReached(VideoPlayer vp)
	{
		Advance();
    }

    private void EndAnimationReached()
    {
	    Advance();
    }
}
