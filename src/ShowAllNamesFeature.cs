/*
 * Sets the public static IsShowingNames flag to true while its key is held (HoldKey) and back to
 * false on Execute.
 */
using UnityEngine;

public class ShowAllNamesFeature : ToggleAction
{
	public override bool IsEnabled
	{
		get { return true; }
	}

	public override string ActionName { get { return "ShowAllNamesAction"; } }
	public override string Caption
	{
		get { return "Show All Names"; }
		set { }
	}
	public override string Label { get { return "[0099FF]Show All Names" + CheckShortcut() + "[-]\nWhen key is pressed, all names and healthbars will appear on the screen."; } }
	public override string Category
	{
		get { return ""; }
		set { }
	}

	public override bool IsHoldable { get { return true; } }

	public static bool IsShowingNames = false;

	public override void Execute() { IsShowingNames = false; }
	public override void HoldKey() { IsShowingNames = true; }

	/// <summary>
	/// All instances compare equal, so only one such action is told apart from others.
	/// </summary>
	public override bool Equals(object obj)
	{
		return obj is ShowAllNamesFeature;
	}
}
