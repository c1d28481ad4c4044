/*
 * Forwards page-up and page-down button presses to new action objects, and rewrites the page label
 * every frame.
 */
using UnityEngine;

public class ActionPanel : MonoBehaviour
{
	public void OnPageUp(GameObject button)
	{
		new PageUpAction().Execute();
	}

	public void OnPageDown(GameObject button)
	{
		new HotbarPageDownCommand().Execute();
	}

	private void Update()
	{
		// Adds one so a CurrentPage of 0 displays as 1.
		this.PageLabel.text = (HotbarSlot.CurrentPage + 1).ToString();
	}

	public UserActionElement[] HotbarSlots;

	public UILabel PageLabel;
}
