/*
 * Sets the input controller's current target from the mobile objects other than the player that
 * are visible, alive, interactive and not equipped, sorted by distance from the local player. With
 * no mobile target, a press picks the nearest one. Presses within the cooldown walk outward
 * through the list, and a later press returns to the nearest. The other members supply fixed menu
 * text and availability.
 */
using UnityEngine;
using System.Linq;

public class CycleTargetMenuAction : ToggleAction
{
    /// <summary>
    /// Window in seconds, shared by all instances, within which a repeat press advances instead of
    /// resetting.
    /// </summary>
    public static float CycleCooldown = 2f;

    private float lastCycleTime;

    public override void Execute()
    {
        LocalPlayer player = GameObjectSingleton<ApplicationController>.Instance != null ? GameObjectSingleton<ApplicationController>.Instance.Player : null;
        // Deferred query: each Any, First, foreach and FirstOrDefault below filters and sorts it
        // again, nearest first.
        var source = ClientObjectManager.Instance.MobileInstances
            .Where(o => o != player && !o.IsEquipped && !o.IsDead && !o.IsNonInteractive && !o.IsOffScreen())
            .OrderBy(o => Vector3.Distance(o.transform.position, player.transform.position));
        DynamicObject dynamicObject = GameObjectSingleton<ApplicationController>.Instance.InputController.CurrentTarget;
        if (dynamicObject == null || dynamicObject as MobileInstance == null)
        {
            if (source.Any())
                GameObjectSingleton<ApplicationController>.Instance.InputController.SetCurrentTarget(source.First());
        }
        else
        {
            // With CycleCooldown 2, presses at time 10 and 11 advance to the next-nearest target,
            // while a press at 13 falls through to the nearest.
            if (lastCycleTime + CycleCooldown > Time.time)
            {
                bool flag = false;
                // Once the current target is passed, the following entry becomes the target; if
                // the current one is last or absent, the loop ends and the nearest is chosen
                // below.
                foreach (MobileInstance mobileInstance in source)
                {
                    if (!flag && mobileInstance == dynamicObject)
                    {
                        flag = true;
                    }
                    else if (flag)
                    {
                        GameObjectSingleton<ApplicationController>.Instance.InputController.SetCurrentTarget(mobileInstance);
                        return;
                    }
                }
            }
            MobileInstance first = source.FirstOrDefault();
            if (first != null && first != dynamicObject)
                GameObjectSingleton<ApplicationController>.Instance.InputController.SetCurrentTarget(first);
        }
        // Set on every call, so each press inside the window extends it.
        lastCycleTime = Time.time;
    }

    public override string Caption
    {
        get { return "Cycle Target"; }
        set { }
    }

    public override bool IsHoldable
    {
        get
        {
            return GameObjectSingleton<ApplicationController>.Instance != null && GameObjectSingleton<ApplicationController>.Instance.Player != null;
        }
    }

    public override string ActionName
    {
        get { return "CycleTargetAction"; }
    }

    public override string Label
    {
        get
        {
            return "[0099FF]Cycle Target" + CheckShortcut() + "[-]\nCycles through nearby mobile targets.";
        }
    }

    public override bool IsEnabled
    {
        get
        {
            return true;
        }
    }

    public override string Category
    {
        get { return ""; }
        set { }
    }

    /// <summary>
    /// Any two instances compare equal, whatever their state.
    /// </summary>
    public override bool Equals(object other)
    {
        return other is CycleTargetMenuAction;
    }
}
