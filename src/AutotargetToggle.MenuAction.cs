/*
 * Keeps one static on/off flag for automatic targeting and stores it in PlayerPrefs under
 * "AutotargetEnabled" as 1 or 0. LoadSetting reads the stored value if there is one and then
 * passes the flag through SetActive, so the game client gets the matching script command at
 * startup. Execute flips the flag, but only while a player exists. SetActive sets the flag, sends
 * the command and writes the preference together.
 */
using MessageCore;

public class AutotargetToggle : ToggleAction
{
    /// <summary>
    /// Static, so a throwaway instance in LoadSetting and menu instances all read and write the
    /// same state.
    /// </summary>
    public static bool IsAutotargetOn = false;

    public override void Execute()
    {
        // Without an application controller and a player, the click does nothing and the flag
        // keeps its value.
        if (IsHoldable)
        {
            SetActive(!IsAutotargetOn);
        }
    }

    public static void LoadSetting()
    {
        // If the key is missing, the flag keeps its current value, false by default, and SetActive
        // then writes the key.
        if (UnityEngine.PlayerPrefs.HasKey("AutotargetEnabled"))
        {
            IsAutotargetOn = UnityEngine.PlayerPrefs.GetInt("AutotargetEnabled") == 1;
        }
        (new AutotargetToggle()).SetActive(IsAutotargetOn);
    }

    public void SetActive(bool b)
    {
        IsAutotargetOn = b;
        if (b)
        {
            ApplicationController.Instance.GameClient.SendScriptCommand(@"autotarget on",0);
            UnityEngine.PlayerPrefs.SetInt("AutotargetEnabled",1);
            if (InputController.Instance != null && InputController.Instance.CurrentTarget != null)
            {
                InputController.Instance.CurrentTarget.SetTargetted(true);
            }
        }
        else
        {
            ApplicationController.Instance.GameClient.SendScriptCommand(@"autotarget off",0);
            UnityEngine.PlayerPrefs.SetInt("AutotargetEnabled",0);
            if (InputController.Instance != null && InputController.Instance.CurrentTarget != null)
            {
                InputController.Instance.CurrentTarget.SetTargetted(true);
            }
        }
    }

    public override bool IsHoldable
    {
        get
        {
            return ApplicationController.Instance != null && ApplicationController.Instance.Player != null;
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
            return "[0099FF]Toggle Autotarget" + CheckShortcut() + "[-]" + "\nThis option will cause all spells and targetted abilities to automatically fire on your current combat focus.\n\nThis will make the game play more like traditional MMOs, however you lose the ability to attack one thing and cast on something else without constantly switching targets.";
        }
    }
    public override string Caption
    {
        get
        {
            return "Toggle Autotarget";
        }
        set
        {
        }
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
    /// Any AutotargetToggle equals any other, since they all share the one static flag.
    /// </summary>
    public override bool Equals(object obj)
    {
        return obj is AutotargetToggle;
    }
}
