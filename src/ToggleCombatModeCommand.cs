/*
 * Defines an always-enabled, holdable toggle action that sends the "toggleCombat" script command
 * through the game client and supplies its display texts.
 */
using UnityEngine;
public class ToggleCombatModeCommand : ToggleAction
{
public override bool IsHoldable{ 
 get { 
 return true;
} } 
public override bool IsEnabled{ 
 get { 
 return true;
} } 
public override void Execute()
{
GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("toggleCombat", 0ul);
}
public override string Label {
 get {
 // Bracketed colour markup wraps the whole text, with CheckShortcut's text placed right after the
 // title.
 return "[0099FF]Toggle Combat Mode" + CheckShortcut() + "[-]\nThis takes your character into and out of combat mode. When your character is in combat mode, he will automatically swing at his current target when it is in range.";
 }
}
public override string Category {
 get {
 return "attack_target";
}
set {}
}
public override string Caption {
 get {
 return "Toggle Combat Mode";
}
set {}
}
public override bool Equals(object other)
{
return other is ToggleCombatModeCommand;
}
public override string ActionName {
 get {
 return "ToggleCombatModeAction";
}
}
}
