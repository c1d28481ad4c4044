/// <summary>
/// Toggles sneaking by sending "sneak on" or "sneak off" to the game client, choosing the opposite
/// of the static SneakingEnabled flag, which nothing in this class sets.
/// </summary>
public class SneakToggle : ToggleAction
{
	/// <summary>
	/// Static, so every instance reads the same state; IsWindowOpen reports it as the toggle's on
	/// state.
	/// </summary>
	public static bool SneakingEnabled;
	public override string Label
	{
		get
		{
			return "[0099FF]Toggle Sneak" + base.CheckShortcut() + "[-]\nAttempt to hide in the shadows.";
		}
	}
	static SneakToggle()
	{
	}
	public void SetActive(bool enabled)
	{
		if (enabled)
		{
			GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("sneak on", 0UL);
			return;
		}
		GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("sneak off", 0UL);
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
	/// <summary>
	/// Any two SneakToggle instances compare equal.
	/// </summary>
	public override bool Equals(object obj)
	{
		return obj is SneakToggle;
	}
	public override void Execute()
	{
		// IsHoldable always returns true, so every Execute sends a command.
		if (this.IsHoldable)
		{
			this.SetActive(!SneakToggle.SneakingEnabled);
		}
	}
	public override bool IsEnabled
	{
		get
		{
			return true;
		}
	}
	public override bool IsWindowOpen
	{
		get
		{
			return SneakToggle.SneakingEnabled;
		}
	}
	public override bool IsHoldable
	{
		get
		{
			return true;
		}
	}
	public override string Caption
	{
		get
		{
			return "Toggle Sneak";
		}
		set
		{
		}
	}
}
