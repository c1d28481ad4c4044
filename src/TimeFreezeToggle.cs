/*
 * Flips Unity's global time scale between 0 and 1 on each Execute, using a flag shared by all
 * instances, and does nothing while the application's character class is "Mortal".
 */
using UnityEngine;

public class TimeFreezeToggle : ToggleAction
{
    public override string Caption
    {
        get => "Toggle Freeze Time";
        set { }
    }

    public override string Category
    {
        get => "";
        set { }
    }

    public override bool IsEnabled => true;
    public override string Label => "";

    public override bool IsHoldable =>
        GameObjectSingleton<ApplicationController>.Instance.CharacterClass != "Mortal";

    /// <summary>
    /// Static, so every instance toggles from the same state rather than each keeping its own.
    /// </summary>
    private static bool isFrozen;

    public override bool Equals(object obj) => obj is TimeFreezeToggle;

    public override void Execute()
    {
        if (!IsHoldable)
        {
            return;
        }

        if (!isFrozen)
        {
            Time.timeScale = 0;
            isFrozen = true;
        }
        else
        {
            Time.timeScale = 1;
            isFrozen = false;
        }
    }
}
