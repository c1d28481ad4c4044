/*
 * Shows one event message at a time and queues the others. AddEvent shows a message at once when
 * the panel is idle. EventMessageComplete hides the contents, then shows the next queued message
 * or clears the busy flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventSystemMessagePanel : MonoBehaviour
{
	public void Start()
	{
	}

	public void AddEvent(string message)
	{
		if (!this.isShowingEvent)
		{
			this.ShowEvent(message);
		}
		else
		{
			this.eventQueue.Enqueue(message);
		}
	}

	public void ShowEvent(string message)
	{
		this.Contents.SetActive(true);
		UITweener[] tweeners = this.Contents.transform.GetComponents<UITweener>();
		for (int i = 0; i < tweeners.Length; i++)
		{
			UITweener uitweener = tweeners[i];
			// Each tweener on the contents is reset and re-enabled so its animation plays again
			// for this message, including queued messages shown back to back.
			uitweener.Reset();
			uitweener.enabled = true;
		}
		this.EventLabel.text = message;
		this.isShowingEvent = true;
		// The sound is skipped when there is no player, but the message is still shown.
		if (GameObjectSingleton<ApplicationController>.Instance.Player != null)
		{
			GameObjectSingleton<ApplicationController>.Instance.Player.PlaySoundAtLoc("event:/ui/skill_gain", 0f, "", false, null);
		}
	}

	private void EventMessageComplete(UITweener tweener)
	{
		this.Contents.SetActive(false);
		if (this.eventQueue.Count > 0)
		{
			// isShowingEvent stays true while the queue drains.
			this.ShowEvent(this.eventQueue.Dequeue());
		}
		else
		{
			this.isShowingEvent = false;
		}
	}

	public EventSystemMessagePanel()
	{
	}

	public UILabel EventLabel;

	public GameObject Contents;

	private bool isShowingEvent;

	private Queue<string> eventQueue = new Queue<string>();
}
