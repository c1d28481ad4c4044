/*
 * Flips whether the DebugUI component on the application controller's game UI is enabled, looking
 * that component up lazily and reusing it once found.
 */
using UnityEngine;

public class FpsToggleAction : ToggleAction
{
	private DebugUI debugUI;

	public override string Label => "";

	public override string ActionName => "ToggleFPSWindowAction";

	public override string Caption
	{
		get
		{
			return "Toggle FPS UI";
		}
		set
		{
		}
	}

	public override bool IsHoldable => true;

	public override void Execute()
	{
		// The lookup repeats on every call until a DebugUI is found.
		if (debugUI == null)
		{
			debugUI = GameObjectSingleton<ApplicationController>.Instance.GameUI.GetComponent<DebugUI>();
		}
		if ((debugUI != null))
		{
			debugUI.enabled = !debugUI.enabled;
		}
	}

	public override bool IsEnabled => true;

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
	/// Equality depends on type alone, so any two instances of this action compare equal.
	/// </summary>
	public override bool Equals(object obj)
	{
		return obj is FpsToggleAction;
	}

	public FpsToggleAction()
	{
	}
}
