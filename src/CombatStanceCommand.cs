/*
 * Advances the player's combat stance one step each time it runs, Passive to Aggressive to
 * Defensive and back to Passive, by activating the matching stance element in the game UI.
 */
using UnityEngine;

public class CombatStanceCommand : ToggleAction
{
	public override bool IsEnabled
	{
		get
		{
			return true;
		}
	}
	public override bool IsHoldable
	{
		get
		{
			// Both the application controller and its player must exist before the action can be
			// held.
			return ApplicationController.Instance != null && ApplicationController.Instance.Player != null;
		}
	}
	public override string Caption
	{
		get
		{
			return "Cycle Combat Stance";
		}
		set
		{
		}
	}
	public override string Label
	{
		get
		{
			return "[0099FF]Toggle Combat Stance" + CheckShortcut() + "[-]\nThis cycles your character through the different combat stances. (Passive, Aggressive, Defensive)";
		}
	}
	public override string Category
	{
		get
		{
			return "attack_target";
		}
		set
		{
		}
	}

    public override void Execute()
    {
        // Defensive and any unrecognised stance both fall to the default and select Passive; for
        // example, a current stance of "Passive" activates "Aggressive".
        switch (GameObjectSingleton<ApplicationController>.Instance.Player.GetCombatStance())
        {
            case "Defensive":
            default:
                GameObjectSingleton<ApplicationController>.Instance.GameUI.GetStanceElement("Passive").ActivateStance();
                break;
            case "Passive":
                GameObjectSingleton<ApplicationController>.Instance.GameUI.GetStanceElement("Aggressive").ActivateStance();
                break;
            case "Aggressive":
                GameObjectSingleton<ApplicationController>.Instance.GameUI.GetStanceElement("Defensive").ActivateStance();
                break;
        }
    }

	public override bool Equals(object obj)
	{
		// Any two instances compare equal, since the class holds no state of its own.
		return obj is CombatStanceCommand;
	}
}
