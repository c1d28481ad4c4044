/*
 * Toggles a god command window by sending the "ToggleGodWindow" script command through the game
 * client, but only when the current character class is "God". IsHoldable forwards to IsEnabled, so
 * Execute depends on the class check. Open state comes from the floating panel manager's
 * "GodCommandWindow" panel.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class ToggleGodWindowCommand : ToggleAction
{
    public override void Execute()
    {
        if(IsHoldable)
        {
			GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("ToggleGodWindow", 0ul);
        }
    }

    public override bool Equals(object other)
    {
        // Instances hold no state, so any two compare equal.
        return other is ToggleGodWindowCommand;
    }

    public override string Label
    {
      get
      {
			return "[0099FF]God Window" + CheckShortcut() + "[-]";
      }
    }

    public override bool IsEnabled
    {
      get
      {
        // The cast through UnityEngine.Object uses Unity's bool conversion, so a destroyed
        // controller counts as absent before CharacterClass is read.
        return (bool) (Object) GameObjectSingleton<ApplicationController>.Instance && GameObjectSingleton<ApplicationController>.Instance.CharacterClass == "God";
      }
    }

    public override string Caption
    {
      get
      {
        return "Toggle God Window";
      }
      // Assignments are ignored, so the caption stays fixed.
      set
      {
      }
    }

    public ToggleGodWindowCommand()
    {
    }

    public override bool IsWindowOpen
    {
      get
      {
        FloatingPanelManager _instance = FloatingPanelManager.Instance;
        // The same Unity null comparison treats a destroyed manager as missing.
        return (Object) _instance != (Object) null && _instance.HasPanel("GodCommandWindow");
      }
    }

    public override bool IsHoldable
    {
      get
      {
        return IsEnabled;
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
}
