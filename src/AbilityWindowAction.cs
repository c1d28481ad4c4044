/*
 * Toggles the ability window by playing the button-click sound and sending the
 * "toggleabilitywindow" script command through the game client. Whether the window is open is read
 * from whether the floating panel manager currently holds a panel named "PrestigeBook".
 */
using UnityEngine;

/// <summary>
/// Opens and closes the ability window.
/// </summary>
public class AbilityWindowAction : ToggleAction
{
	public override string Caption
	{
		get { return "Toggle Ability Window"; }
		// Assignments are ignored, so the caption always stays fixed.
		set { }
	}

	public override string Category
	{
		get { return ""; }
		set { }
	}

	public override string Label
	{
		get { return "[0099FF]Ability Window" + CheckShortcut() + "[-]"; }
	}

	public override bool IsWindowOpen
	{
		get
		{
			FloatingPanelManager fpm = FloatingPanelManager.Instance;
			// A missing panel manager counts as a closed window.
			return fpm != null && fpm.HasPanel("PrestigeBook");
		}
	}
	public override bool IsEnabled { get { return true; } }
	public override bool IsHoldable { get { return true; } }
	public override string ActionName { get { return "ToggleAbilityWindowAction"; } }

    public override void Execute()
    {
        // IsHoldable always returns true here, so the sound and the command are always sent.
        if (IsHoldable)
        {
            GameObjectSingleton<ApplicationController>.Instance.PlayOnButtonClick();
            GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("toggleabilitywindow", 0ul);
        }
    }

	public override bool Equals(object obj)
	{
		return obj is AbilityWindowAction;
	}
}
