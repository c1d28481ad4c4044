/*
 * A holdable action that, while its key is held, makes the object under the mouse the current
 * target if it qualifies. The caption and label are fixed, and the category is empty.
 */
using UnityEngine;

public class TargetHighlightCommand : ToggleAction
{
	public override void HoldKey()
	{
		ClientObject clientObject = InputController.Instance.HoverTarget;
		// Skips if nothing is hovered, the hovered object is already the target or is
		// untargetable, or it is not a living MobileInstance. The Object casts use Unity's
		// overloaded null check, which also treats destroyed objects as null.
		if (!((Object)(object)clientObject == (Object)null) && !((Object)(object)clientObject == (Object)(object)InputController.Instance.CurrentTarget) && !clientObject.IsUntargetable && clientObject.DynamicInst is MobileInstance && !((MobileInstance)clientObject.DynamicInst).IsDead)
		{
			InputController.Instance.SetCurrentTarget(clientObject.DynamicInst);
		}
	}

	public override string Category
	{
		get{
			return "";
		}
		set{
		}
	}

	public override bool IsHoldable => true;

	public override string Label => "[0099FF]Target Highlighted Player/NPC" + CheckShortcut() + "[-]\nThis sets the player/NPC highlighted by your mouse as your combat/spell/ability target.";

	public override bool IsEnabled => true;

	public override string Caption
	{
		get{
			return "Target Highlighted Player/NPC";
		}
		set{
		}
	}

	/// <summary>
	/// Any two instances compare equal.
	/// </summary>
	public override bool Equals(object other)
	{
		return other is TargetHighlightCommand;
	}
}
