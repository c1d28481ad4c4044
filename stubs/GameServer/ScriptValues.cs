// Stand-in game server (not the game's real server): named values for the client's MessageRouter, and the commands answered with one.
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

        // The script commands answered with a named value: OpenStore (the HUD's Shop button) with the store page's address.
        private bool ValueCommand(string command, string[] args)
        {
            if (command == "OpenStore")
            {
                SendValue("OpenStore", PageAddress("store"));
                return true;
            }
            return false;
        }
    }
}
