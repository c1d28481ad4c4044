// Stand-in game server (not the game's real server): the staff tools' side: range overrides of the free and fly
// cameras, the god command window, admin edits of world objects.
using System;
using System.Globalization;
using System.Linq;
using CoreUtil.ShardEngineMath;

namespace GameServer
{
    public partial class Server
    {
        public const uint MarkerClientId = 7;

        // Objects far out in the world, sent only to a camera whose range override comes within RangeOverrideRadius.
        internal static readonly (uint Id, uint ClientId, string Name, Vec3 Position, bool Mobile)[] OutlyingObjects =
        {
            (2201, 2, "Far Signpost", new Vec3(40f, 0f, 0f), false),
            (2202, 4, "Hermit", new Vec3(0f, 0f, -60f), true)
        };

        public const float RangeOverrideRadius = 30f;

        // A change to a world object, sent to every client in the world.
        internal void Broadcast(ObjectChange change)
        {
            lock (sessions)
            {
                foreach (Session session in sessions)
                {
                    session.SendChange(change);
                }
            }
        }
    }

    internal partial class Session
    {
        private static readonly string[] StaffClasses = { "God", "Demigod", "Immortal" };
        private Vec3? rangeOverride;
        private bool rangeOverrideSeen;

        private bool IsStaff => StaffClasses.Contains(server.Options.CharacterClass);

        // The point the client's range centres on instead of the player, or none (logged as it changes): the outlying
        // objects around it that this client has not got yet are sent.
        private void RangeOverride(ContextMenuRequest request)
        {
            Vec3? point = request.EAJIEGGAMLE ? request.MGLNECDJKHB : null;
            if (rangeOverrideSeen && Nullable.Equals(point, rangeOverride))
            {
                return;
            }
            rangeOverrideSeen = true;
            rangeOverride = point;
            if (point == null)
            {
                Log("range override off");
                return;
            }
            Vec3 at = point.Value;
            ObjectChange[] near = Server.OutlyingObjects
                .Where(o => Math.Sqrt(Math.Pow(o.Position.X - at.X, 2) + Math.Pow(o.Position.Z - at.Z, 2)) <= Server.RangeOverrideRadius && !world.ContainsKey(o.Id))
                .Select(o => Created(o.Id, o.ClientId, o.Name, o.Position, 0f, o.Mobile, null)).ToArray();
            Log("range override at " + at.X + " " + at.Y + " " + at.Z + ": " + near.Length + " objects sent");
            if (near.Length > 0)
            {
                Send(ChangeBatch.ObjectUpdateEventName, new ChangeBatch { Changes = near });
            }
        }

        internal void SendChange(ObjectChange change)
        {
            if (link == "gameplay" && spawned)
            {
                Send(ChangeBatch.ObjectUpdateEventName, new ChangeBatch { Changes = new[] { change } });
            }
        }

        // The staff's script commands: ToggleGodWindow opens or closes the god command window (for a God); edit ID SCRIPT
        // starts the client's transform editor on a world object; transform ID SCRIPT confirm X Y Z RX RY RZ SX SY SZ
        // moves it for everyone, transform ID SCRIPT cancel leaves it.
        private bool StaffCommand(string command, string[] args)
        {
            if ((command == "edit" || command == "transform") && !IsStaff)
            {
                Refuse(command);
                return true;
            }
            string name = args.Length > 1 && ulong.TryParse(args[0], out ulong id) && world.TryGetValue(id, out var held) ? held.Name : null;
            if (command == "edit" && name != null)
            {
                Log("edit of " + name + " by " + args[1]);
                SendValue("BeginTransform", args[0] + " " + args[1]);
                return true;
            }
            if (command == "transform" && name != null && args.Length > 2 && args[2] == "cancel")
            {
                Info("Edit of " + name + " cancelled.");
                return true;
            }
            float[] values = args.Skip(3).Select(a => float.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : float.NaN).ToArray();
            if (command == "transform" && name != null && args.Length > 2 && args[2] == "confirm" && values.Length == 9 && !values.Any(float.IsNaN))
            {
                Vec3 position = new Vec3(values[0], values[1], values[2]);
                MoveObjectMessage move = new MoveObjectMessage { FromPosition = position, ToPosition = new Vec3(values[3], values[4], values[5]) };
                server.Broadcast(new ObjectChange { ObjectId = ulong.Parse(args[0]), Kind = ObjectChange.ChangeKind.Updated, Messages = new NetMessage[] { move } });
                Info(name + " moved to " + values[0] + " " + values[1] + " " + values[2] + ".");
                return true;
            }
            if (command == "ToggleGodWindow" && character != null)
            {
                if (server.Options.CharacterClass != "God")
                {
                    Refuse(command);
                    return true;
                }
                ToggleWindow("GodCommandWindow");
                return true;
            }
            return false;
        }

        private void Refuse(string command)
        {
            Log("refused " + command + " to a " + server.Options.CharacterClass);
            Info("Only staff may use " + command + ".");
        }
    }
}
