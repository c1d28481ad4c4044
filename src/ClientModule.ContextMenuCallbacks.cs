/*
 * Sends player choices through the shared game client, as a script command or as a custom context
 * menu response.
 */
using UnityEngine;

public partial class ClientModule : ModuleBase
{
    private sealed partial class ScriptCommandSender
    {
        internal void UseItem(string argument)
        {
            // Target id 42 and argument "x" send "use 42 x".
            GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("use " + Target.Id + " " + argument, 0);
        }
    }
    private sealed class ContextMenuState
    {
        public OpenCustomContextMenuMessage Menu;
        internal void RelayMenuChoice45(string choice)
        {
            // Menu must be set first, because its Id and Title go back with the choice.
            GameObjectSingleton<ApplicationController>.Instance.GameClient.SendCustomContextMenuResponse(Menu.Id, Menu.Title, choice);
        }
    }
}
