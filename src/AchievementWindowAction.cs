/// <summary>
/// Shows or hides player achievement window.
/// </summary>
public class AchievementWindowAction : ToggleAction
{
	public override string Caption { 
		get { return "Toggle Achievement Window"; }
		set {} // do nothing
	}

	public override string Category
	{
		get { return ""; }
		set { } // do nothing
	}

	public override string Label
	{
		// The CheckShortcut text sits inside the [0099FF]...[-] colour tag, so it takes the
		// label's colour.
		get { return "[0099FF]Achievement Window" + CheckShortcut() + "[-]"; }
	}
	public override bool IsWindowOpen {
		get {
			FloatingPanelManager fpm = FloatingPanelManager.Instance;
			// Returns false when no FloatingPanelManager instance exists, instead of dereferencing
			// null.
			return fpm != null && fpm.HasPanel("PlayerAchievementWindow");
		}
	}
	public override bool IsEnabled { get { return true; } }
	public override bool IsHoldable { get { return true; } }
	public override string ActionName { get { return "ToggleAchievementWindowAction"; } }

	public override void Execute()
	{
		if (IsHoldable) {
			GameObjectSingleton<ApplicationController>.Instance.PlayOnButtonClick();
			// The window is not opened here; the "achievement" script command with argument 0 is
			// sent through the game client.
			GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("achievement", 0u);
		}
	}

	public override bool Equals(object obj)
	{
		// Equality depends only on type, so any two instances compare equal.
		return obj is AchievementWindowAction;
	}
}
