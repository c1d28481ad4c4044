// Stand-in game server (not the game's real server): the anti-cheat relay at login, scripts run in the help-report window, and event announcements.
using System;
using System.Linq;
using System.Security.Cryptography;

namespace GameServer
{
    internal partial class Session
    {
        private byte[] antiCheatChallenge;

        // At login: a challenge for the client's anti-cheat, whose answer comes back as Gameplay.EACMessage.
        private void SendAntiCheatChallenge()
        {
            antiCheatChallenge = RandomNumberGenerator.GetBytes(16);
            Send(PayloadMessage.ServerEacMessageType, new PayloadMessage { PayloadBytes = antiCheatChallenge, PayloadLength = antiCheatChallenge.Length });
        }

        // False when the route is not the client's anti-cheat message.
        private bool AntiCheatAnswer(string route, byte[] body)
        {
            if (route != PayloadBlock.EacMessageTypeName)
            {
                return false;
            }
            byte[] answer = Read<PayloadBlock>(body).Bytes ?? Array.Empty<byte>();
            bool relayed = antiCheatChallenge != null && answer.SequenceEqual(antiCheatChallenge);
            Log("anti-cheat answer " + Convert.ToHexString(answer) + (relayed ? " (the challenge, relayed)" : " (not the challenge)"));
            return true;
        }

        // The chat commands js SCRIPT (run in the help-report window) and event TEXT (announced as an event).
        private bool MessageCommand(string command, string[] args)
        {
            string text = string.Join(" ", args);
            if (command == "js" && text != "")
            {
                Send(KeyDescription.MessageName, new KeyDescription { Key = "HelpReport", Description = text });
            }
            else if (command == "event" && text != "")
            {
                Send(ConfigEntry.SystemMessageName, new ConfigEntry { Key = text, Value = "event" });
            }
            else
            {
                return false;
            }
            return true;
        }
    }
}
