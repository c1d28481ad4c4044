/*
 * Defines a toggle action that asks the input controller to aim the pending target request at the
 * last targeted object. It mirrors the current-target command except that IsHoldable requires
 * LastTarget rather than CurrentTarget, and Execute does nothing unless IsHoldable holds.
 */
using UnityEngine;

public class TargetLastCommand : ToggleAction
{
    public override string Category
    {
        get
        {
            return "blank";
        }
        set
        {
        }
    }

    public override string Label
    {
        get
        {
            return "[0099FF]Target Last" + CheckShortcut() + "[-]\nTargets the last targetted object for the current action.";
        }
    }

    public override bool IsEnabled
    {
        get
        {
            return true;
        }
    }

    public override bool Equals(object other)
    {
        // Comparison ignores state, so every TargetLastCommand equals every other.
        return other is TargetLastCommand;
    }

    public override string Caption
    {
        get
        {
            return "Target Last";
        }
        set
        {
        }
    }

    public override void Execute()
    {
        // Re-checking here keeps TargetLast from running with no last target or during an
        // unsupported request kind.
        if (IsHoldable)
        {
            InputController.Instance.TargetLast();
        }
    }

    public override string ActionName
    {
        get
        {
            return "TargetLastAction";
        }
    }

    public override bool IsHoldable
    {
        get
        {
            // Accepts only the ServerAnyObj, ServerDynObj, ServerLoc and Attack request kinds; any
            // other value makes the command unavailable even when a last target exists.
            return (bool)GameObjectSingleton<ApplicationController>.Instance && (bool)InputController.Instance && InputController.Instance.LastTarget != null && (InputController.Instance.TargetRequestType == InputController.TargetRequestType2.ServerAnyObj || InputController.Instance.TargetRequestType == InputController.TargetRequestType2.ServerDynObj || InputController.Instance.TargetRequestType == InputController.TargetRequestType2.ServerLoc || InputController.Instance.TargetRequestType == InputController.TargetRequestType2.Attack);
        }
    }

    public TargetLastCommand() : base()
    {
    }
}
