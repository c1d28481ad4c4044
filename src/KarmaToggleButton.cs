/*
 * Cycles through a serialized list of karma states, showing only the button object of the current
 * state and sending a "karmastate" script command with each click. A static InitialValue assigned
 * before Start is applied when the component starts, and Instance refers to the most recently
 * started component. Hovering shows the tooltip of the option whose state matches the hovered
 * object's name.
 */
using System;
using System.Linq;
using UnityEngine;

public class KarmaToggleButton : MonoBehaviour
{
	[Serializable]
	public class KarmaOption
	{
		public string KarmaState;

		public GameObject KarmaButton;

		public string Tooltip;
	}

	public static KarmaToggleButton Instance;

	public static string InitialValue;

	public KarmaOption[] KarmaOptionRefs;

	private int currentIndex;

	private ContextMenuPanel myPanel;

	public void Start()
	{
		Instance = this;
		if (InitialValue != null)
		{
			SetKarmaState(InitialValue);
		}
	}

	private KarmaOption GetKarmaOption(string karmaState)
	{
		return KarmaOptionRefs.FirstOrDefault((KarmaOption x) => x.KarmaState == karmaState);
	}

	public void SetKarmaState(string karmaState)
	{
		// If no option matches, every button is hidden and currentIndex keeps its old value.
		int num = 0;
		KarmaOption[] karmaOptionRefs = KarmaOptionRefs;
		foreach (KarmaOption karmaOption in karmaOptionRefs)
		{
			if (karmaOption.KarmaState == karmaState)
			{
				currentIndex = num;
				karmaOption.KarmaButton.SetActive(value: true);
			}
			else
			{
				karmaOption.KarmaButton.SetActive(value: false);
			}
			num++;
		}
	}

	public void OnClicked(GameObject go)
	{
		// Only touch ID -1 advances the state.
		if (UICamera.currentTouchID == -1)
		{
			// Wraps around: with three options and currentIndex 2, (2+1)%3 gives 0.
			int num = (currentIndex + 1) % KarmaOptionRefs.Length;
			string karmaState = KarmaOptionRefs[num].KarmaState;
			SetKarmaState(karmaState);
			GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("karmastate " + karmaState, 0ul);
		}
	}

	public void OnMouseOver(GameObject go)
	{
		// Hovered objects must be named exactly like their KarmaState to find a tooltip.
		KarmaOption karmaOption = GetKarmaOption(((UnityEngine.Object)go).name);
		if (karmaOption != null && karmaOption.Tooltip != null && karmaOption.Tooltip != "")
		{
			Tooltip.ShowText(karmaOption.Tooltip, "", null);
		}
	}

	public void OnMouseOut(GameObject go)
	{
		Tooltip.ShowText("", "", null);
	}
}
