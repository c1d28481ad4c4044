/*
 * Runs the cancel key's action, choosing one case in priority order. An active target request is
 * cancelled and casting stopped. Otherwise a pending target request type is cancelled. Otherwise
 * the current target is cleared and combat mode toggled, or, with no target and no combat, the
 * settings button is clicked.
 */
using System;

public class CancelActionCommand : ToggleAction
{
	private SettingsButton settingsButton;

	public override string ActionName
	{
		get
		{
			return "CancelAction";
		}
	}

	public override string Category
	{
		get
		{
			return "";
		}
		set
		{
		}
	}

	public override string Label
	{
		get
		{
			return "[0099FF]Cancel Current Action/Clear Target" + CheckShortcut() + "[-]\nCancels interaction menus, target requests or clears your current target.";
		}
	}

	public override string Caption
	{
		get
		{
			return "Cancel Current Action/Clear Target";
		}
		set
		{
		}
	}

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
			return true;
		}
	}

	public override bool Equals(object Obj)
	{
		return Obj is CancelActionCommand;
	}

	public override void Execute()
	{
		// Nothing is cancelled while the remap dialog is active.
		if (SettingsPanel.Instance != null && SettingsPanel.Instance.RemapDialog.activeInHierarchy)
		{
			return;
		}
		if (InputController.Instance.IsTargetRequestActive)
		{
			// The server gets the cancel command with argument 0 before casting and the request
			// are cleared locally.
			GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("cancelspellcast", 0ul);
			InputController.Instance.StopCasting();
			GameObjectSingleton<ApplicationController>.Instance.InputController.CancelTargetRequest();
		}
		else if (GameObjectSingleton<ApplicationController>.Instance.InputController.TargetRequestType != 0)
		{
			GameObjectSingleton<ApplicationController>.Instance.InputController.CancelTargetRequest();
		}
		else
		{
			LocalPlayer player = GameObjectSingleton<ApplicationController>.Instance.Player;
			// Entered when there is a target or the player is in combat; the target is cleared
			// first, and combat mode is toggled only while in combat.
			if (player != null && (GameObjectSingleton<ApplicationController>.Instance.InputController.CurrentTarget != null || player.IsInCombatMode()))
			{
				if (GameObjectSingleton<ApplicationController>.Instance.InputController.CurrentTarget != null)
				{
					GameObjectSingleton<ApplicationController>.Instance.InputController.SetCurrentTarget(null);
				}
				if (!player.IsInCombatMode())
				{
					return;
				}
				new ToggleCombatModeCommand().Execute();
			}
			else if (GameObjectSingleton<ApplicationController>.Instance.InputController.CurrentTarget == null)
			{
				// Cached lookup; FindObjectOfType is retried on later presses while no
				// SettingsButton is found.
				if (settingsButton == null)
				{
					settingsButton = UnityEngine.Object.FindObjectOfType<SettingsButton>();
				}
				// Unity's bool conversion also treats a destroyed button as absent.
				if (settingsButton)
				{
					settingsButton.OnClick();
				}
			}
		}
	}
}
