/*
 * Binds a toggle action that tells the input controller to aim the pending target request at the
 * current combat target. Execute re-checks IsHoldable, so the call happens only while both
 * controllers exist, a current target is set and the request is one of four accepted kinds.
 */
using UnityEngine;

public class TargetCurrentTargetCommand : ToggleAction
{
    public override void Execute()
    {
        // Guarding here means a direct Execute call with no target or an unsupported request type
        // does nothing.
        if (IsHoldable)
        {
            InputController.Instance.TargetCurrentTarget();
        }
    }

    public override bool Equals(object other)
    {
        // Equality is by type alone, so any two instances of this command compare equal.
        return other is TargetCurrentTargetCommand;
    }

    public TargetCurrentTargetCommand() : base()
    {
    }

    public override string Category
    {
        get
        {
            return "combat_target";
        }
        // Assignments are discarded, so the category always reads combat_target.
        set
        {
        }
    }

    public override bool IsHoldable
    {
        get
        {
            // The && chain short-circuits, so InputController.Instance is tested before
            // CurrentTarget and TargetRequestType are read from it.
            return (bool)GameObjectSingleton<ApplicationController>.Instance && (bool)InputController.Instance && InputController.Instance.CurrentTarget != null && (InputController.Instance.TargetRequestType == InputController.TargetRequestType2.ServerAnyObj || InputController.Instance.TargetRequestType == InputController.TargetRequestType2.ServerDynObj || InputController.Instance.TargetRequestType == InputController.TargetRequestType2.ServerLoc || InputController.Instance.TargetRequestType == InputController.TargetRequestType2.Attack);
        }
    }

    public override string ActionName
    {
        get
        {
            return "TargetCurrentTargetAction";
        }
    }

    public override string Caption
    {
        get
        {
            return "Target Combat Target";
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

    public override string Label
    {
        get
        {
            return "[FF6666]Target Current Target" + CheckShortcut() + "[-]\nTargets the current combat target for the current action. This mostly only matters when autotarget is off, however there are some abilities that still give a target request cursor even when you have an ability/combat target";
        }
    }
}
