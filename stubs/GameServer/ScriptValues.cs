// Stand-in game server (not the game's real server): named values for the client's MessageRouter, and the commands answered with one.
using System.Linq;

namespace GameServer
{
    internal partial class Session
    {
        // Sends one named value (a string, int, ulong, float, bool or double) as Client.IncomingScriptClientMessage; the
        // client's MessageRouter hands it to the part of the client that takes that name.
        internal void SendValue(string name, object value)
        {
            Send(PayloadSet.IncomingMessageName, new PayloadSet { Items = new[] { new PayloadItem { Name = name, Node = DynamicValue.CreateDynamic(value) } } });
        }

        // The script commands answered with a named value: OpenStore (the HUD's Shop button) with the store page's address;
        // markers with the map's markers (label|sprite|x|z|tooltip a line): by the well, at the camp, the tower far off;
        // keybind PROFILEID KEY and keybindname PROFILEID CAPTION, a key binding and a custom action's caption set by the server.
        private bool ValueCommand(string command, string[] args)
        {
            if (command == "OpenStore")
            {
                SendValue("OpenStore", PageAddress("store"));
                return true;
            }
            if (command == "markers")
            {
                SendValue("MapMarkers", "well|MapMarker|4|-3|The well\ncamp|Camp|-6|8|The camp\ntower|MapMarker|60|40|The old tower");
                return true;
            }
            if ((command == "keybind" || command == "keybindname") && args.Length > 1)
            {
                SendValue(command == "keybind" ? "KeyMapping" : "KeyBindName", args[0] + "|" + string.Join(" ", args.Skip(1)));
                return true;
            }
            return false;
        }
    }
}
