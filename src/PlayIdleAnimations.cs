/*
 * Loops the "idle" clip on layer 0 and collects other clips whose names start with "idle" as
 * breaks on layer 1. Update cross-fades to a break once its scheduled time passes, then schedules
 * the next.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Attach this script to an animated character and it will play idle animations.
/// </summary>

[AddComponentMenu("NGUI/Examples/Play Idle Animations")]
public class PlayIdleAnimations : MonoBehaviour
{
	private List<AnimationClip> breakClips = new List<AnimationClip>();

	private Animation animationComponent;

	private AnimationClip idleClip;

	private float nextBreakTime;

	private int lastBreakIndex;

	private void Start()
	{
		animationComponent = GetComponentInChildren<Animation>();
		if (animationComponent == null)
		{
			Debug.LogWarning(CameraLookup.GetHierarchy(gameObject) + " has no Animation component");
			Destroy(this);
			return;
		}
		foreach (AnimationState item in animationComponent)
		{
			if (item.clip.name == "idle")
			{
				item.layer = 0;
				idleClip = item.clip;
				animationComponent.Play(idleClip.name);
			}
			else if (item.clip.name.StartsWith("idle"))
			{
				// The higher layer lets a break play over the idle loop without stopping it.
				item.layer = 1;
				breakClips.Add(item.clip);
			}
		}
		// With no break clips the component removes itself, so Update never runs.
		if (breakClips.Count == 0)
		{
			Destroy(this);
		}
	}

	private void Update()
	{
		// nextBreakTime starts at zero, so the first break plays on the first Update.
		if (nextBreakTime < Time.time)
		{
			AnimationClip animationClip;
			if (breakClips.Count == 1)
			{
				animationClip = breakClips[0];
				// A 3-second clip schedules the next break 8 to 18 seconds ahead.
				nextBreakTime = Time.time + animationClip.length + Random.Range(5f, 15f);
				animationComponent.CrossFade(animationClip.name);
				return;
			}
			int num = Random.Range(0, breakClips.Count - 1);
			// A repeat of the previous index moves to the next index, wrapping to 0.
			if (lastBreakIndex == num)
			{
				num++;
				if (num >= breakClips.Count)
				{
					num = 0;
				}
			}
			lastBreakIndex = num;
			AnimationClip animationClip2 = breakClips[num];
			nextBreakTime = Time.time + animationClip2.length + Random.Range(2f, 8f);
			animationComponent.CrossFade(animationClip2.name);
		}
	}
}
