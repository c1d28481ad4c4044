/*
 * Defines an always-enabled toggle action for the profession guide window: it reads the window's
 * open state from the floating panel manager and, when executed, plays a click sound and sends a
 * "profession" script command to the game client.
 */
using UnityEngine;

public class ToggleProfessionWindowCommand : ToggleAction
{
    /// <summary>
    /// A missing panel manager counts as closed, not as an error.
    /// </summary>
    public override bool IsWindowOpen => FloatingPanelManager.Instance != null && FloatingPanelManager.Instance.HasPanel("ProfessionGuideWindow");

    public override string Caption
    {
        get => "Toggle Profession Window";
        // Assignments are discarded, so the caption stays fixed.
        set
        {
        }
    }

    public override string ActionName => "ToggleProfessionWindowAction";

    public override string Label => "[0099FF]Profession Window" + CheckShortcut() + "[-]";

    public override string Category
    {
        get => "";
        set
        {
        }
    }

    public override bool IsEnabled => true;

    public override bool IsHoldable => true;

    public override void Execute()
    {
        // IsHoldable is always true here, so both calls always run.
        if (IsHoldable)
        {
            GameObjectSingleton<ApplicationController>.Instance.PlayOnButtonClick();
            GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("profession", 0UL);
        }
    }

    public override bool Equals(object other)
    {
        // Equality is by type alone, so any two instances compare equal.
        return other is ToggleProfessionWindowCommand;
    }

    public ToggleProfessionWindowCommand()
    {
    }
}
