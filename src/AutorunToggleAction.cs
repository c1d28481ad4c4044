using System.Runtime.CompilerServices;
#if UNITY_STANDALONE || UNITY_EDITOR
using UnityEngine;
#endif
public class AutorunToggleAction : ToggleAction
{
	public static bool AutorunActive;

	public override string Label => "[0099FF]Toggle Autorun" + CheckShortcut() + "[-]\nWhen Autorun is active you automatically run in the direction your character is facing.";

	public override bool IsHoldable => true;

	static AutorunToggleAction()
	{
	}

	public override bool Equals(object obj)
	{
		return obj is AutorunToggleAction;
	}

	public override string Caption
	{
		get
		{
			return "Toggle Autorun";
		}
		set
		{
		}
	}

	public override string ActionName => "ToggleAutorunAction";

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

	public override void Execute()
	{
		AutorunActive = !AutorunActive;
		GameObjectSingleton<ApplicationController>.Instance.GameUI.ChatWindow.SystemMessage("Autorun: " + (AutorunActive ? "Enabled" : "Disabled"), null);
	}

	public AutorunToggleAction()
	{
	}
}
