// Stand-in game server (not the game's real server): the world's object properties, stats, appearances and bounds; the
// objects whose properties the client's handlers show, a door among them; a second player far off.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CoreUtil.ShardEngineMath;

namespace GameServer
{
    public partial class Server
    {
        public const uint DoorId = 2005;
        public const uint DoorClientId = 8;
        public const uint MonolithId = 2015;
        public const uint OtherPlayerId = 2020;

        // The objects beside Objects whose properties the client's handlers show: object id, client (prefab) id, name,
        // position, is a mobile.
        internal static readonly (uint Id, uint ClientId, string Name, Vec3 Position, bool Mobile)[] Props =
        {
            (DoorId, DoorClientId, "Door", new Vec3(6f, 0f, 6f), false),
            (2006, 9, "Keep Gate", new Vec3(-6f, 0f, 6f), false),
            (2007, 10, "Lever", new Vec3(6f, 0f, -4f), false),
            (2008, 11, "Trap", new Vec3(-6f, 0f, -2f), false),
            (2009, 12, "Bookshelf", new Vec3(8f, 0f, 2f), false),
            (2010, 13, "Lumber Pile", new Vec3(-8f, 0f, 2f), false),
            (2011, 14, "Pendulum", new Vec3(8f, 0f, -6f), false),
            (2012, 15, "Windmill", new Vec3(-8f, 0f, -6f), false),
            (2013, 16, "Automaton", new Vec3(3f, 0f, -6f), false),
            (2014, 17, "Area Marker", new Vec3(-3f, 0f, -6f), false),
            (MonolithId, 18, "Monolith", new Vec3(0f, 0f, 10f), true),
            (2016, 19, "Golem", new Vec3(-4f, 0f, 10f), true)
        };

        // The properties of an object of each client id (bool, int, double or string), all sent in its spawn: the
        // client compares an update with the value it holds.
        internal static readonly Dictionary<uint, (string Name, object Value)[]> Properties = new Dictionary<uint, (string, object)[]>
        {
            [1] = new (string, object)[] { ("CombatMode", false), ("CombatStance", "Passive"), ("Autotarget", false) },
            [2] = new (string, object)[] { ("Variation", "Oak"), ("Text", "Valley"), ("Style", "Post"), ("EmissionColor", "#000000"), ("IsLit", false) },
            [4] = new (string, object)[] { ("Title", "Farmer") },
            [6] = new (string, object)[] { ("TooltipString", "Holds what you carry") },
            [8] = new (string, object)[] { ("IsOpen", false), ("IsLocked", false) },
            [9] = new (string, object)[] { ("IsDestroyed", false), ("DoorState", "Default"), ("VisualState", "Intact") },
            [10] = new (string, object)[] { ("IsActivated", false) },
            [11] = new (string, object)[] { ("IsTriggered", false) },
            [12] = new (string, object)[] { ("Variation", "1,0,1;2,0,1;3,0,0"), ("Weight", 40.0) },
            [13] = new (string, object)[] { ("VisualState", "Stage1"), ("Weight", 60.0) },
            [14] = new (string, object)[] { ("AnimationParamater", 0.0) },
            [15] = new (string, object)[] { ("AnimationParamater", 0.0) },
            [16] = new (string, object)[] { ("AnimationState", "Idle"), ("Animation", "Idle"), ("AnimationParameter", "Rest") },
            [17] = new (string, object)[] { ("Marker:COLOR:_Color", "#FFFFFF") },
            [18] = new (string, object)[] { ("EndTurn", false) }
        };

        // What a use switches on an object of each client id: the property and its two values.
        internal static readonly Dictionary<uint, (string Name, object Off, object On)> Uses = new Dictionary<uint, (string, object, object)>
        {
            [8] = ("IsOpen", false, true), [9] = ("DoorState", "Default", "Open"), [10] = ("IsActivated", false, true), [11] = ("IsTriggered", false, true)
        };

        // The door's leaf, in its own space, while it is shut.
        internal static readonly Rect3 DoorLeaf = new Rect3(new Vec3(-1f, 0f, -0.75f), new Vec3(1f, 3f, 0.75f));
    }

    internal partial class Session
    {
        // Each object sent to this client: its client id, name and properties.
        private readonly Dictionary<ulong, (uint ClientId, string Name, Dictionary<string, object> Properties)> world =
            new Dictionary<ulong, (uint, string, Dictionary<string, object>)>();

        // The props, and another player far from this one.
        private IEnumerable<ObjectChange> Props()
        {
            foreach ((uint id, uint clientId, string name, Vec3 position, bool mobile) in Server.Props)
            {
                yield return Created(id, clientId, name, position, 0f, mobile, null);
            }
            yield return Created(Server.OtherPlayerId, 1, "Dana", new Vec3(60f, 0f, 60f), 0f, true, new NamedFlag { Label = "Dana", IsEnabled = false });
        }

        // The spawn's share of what the world holds of an object: its properties and, for the door, the bounds it blocks.
        private IEnumerable<NetMessage> State(ulong id, uint clientId, string name)
        {
            Dictionary<string, object> properties = Held(id, clientId).Properties;
            world[id] = (clientId, name, properties);
            if (properties.Count > 0)
            {
                yield return Settings(properties.ToArray());
            }
            if (clientId == Server.DoorClientId)
            {
                yield return Bounds(id);
            }
        }

        // What the world holds of an object, its client id's properties until it is first sent.
        private (uint ClientId, string Name, Dictionary<string, object> Properties) Held(ulong id, uint clientId)
        {
            if (!world.TryGetValue(id, out var held))
            {
                world[id] = held = (clientId, "", (Server.Properties.GetValueOrDefault(clientId) ?? new (string, object)[0]).ToDictionary(p => p.Name, p => p.Value));
            }
            return held;
        }

        private static SettingsUpdateMessage Settings(params KeyValuePair<string, object>[] properties)
        {
            return new SettingsUpdateMessage
            {
                Settings = properties.Select(p => p.Value switch
                {
                    bool b => new BoolSettingEntry { Name = p.Key, BoolValue = b },
                    int i => new IntSettingEntry { Name = p.Key, IntValue = i },
                    double d => new DoubleSettingEntry { Name = p.Key, DoubleValue = d },
                    _ => (SettingEntry)new StringSettingEntry { Name = p.Key, TextValue = (string)p.Value }
                }).ToArray()
            };
        }

        // A shut door blocks its leaf; an open one nothing.
        private BoundsUpdateMessage Bounds(ulong door)
        {
            return new BoundsUpdateMessage { Bounds = (bool)world[door].Properties["IsOpen"] ? new Rect3[0] : new[] { Server.DoorLeaf } };
        }

        private void Update(ulong id, params NetMessage[] messages)
        {
            Send(ChangeBatch.ObjectUpdateEventName, new ChangeBatch { Changes = new[] { new ObjectChange { ObjectId = id, Kind = ObjectChange.ChangeKind.Updated, Messages = messages } } });
        }

        // The new value, and the door's bounds with its IsOpen; before the world is sent, the value waits in its spawn.
        private void SetProperty(ulong id, string name, object value)
        {
            world[id].Properties[name] = value;
            if (!spawned)
            {
                return;
            }
            NetMessage settings = Settings(new KeyValuePair<string, object>(name, value));
            Update(id, world[id].ClientId == Server.DoorClientId && name == "IsOpen" ? new[] { settings, Bounds(id) } : new[] { settings });
        }

        private void Info(string text)
        {
            Send(ConfigEntry.SystemMessageName, new ConfigEntry { Key = text, Value = "info" });
        }

        // The player's combat mode, stance and autotarget; use of a door, lever or trap; and the commands prop ID NAME
        // VALUE, stat ID NAME VALUE [RATE MAX], appearance ID CLIENTID, viewport ID NAME [WIDTH [HEIGHT]].
        private bool PropCommand(string command, string[] args)
        {
            ulong id = args.Length > 0 && ulong.TryParse(args[0], out ulong given) ? given : 0;
            bool known = world.TryGetValue(id, out var held);
            ulong self = character?.ObjectId ?? 0;
            if (command == "toggleCombat" && character != null)
            {
                SetProperty(self, "CombatMode", !(bool)Held(self, 1).Properties["CombatMode"]);
            }
            else if (command == "stance" && args.Length > 0 && character != null)
            {
                Held(self, 1);
                SetProperty(self, "CombatStance", char.ToUpperInvariant(args[0][0]) + args[0].Substring(1).ToLowerInvariant());
            }
            else if (command == "autotarget" && args.Length > 0 && character != null)
            {
                Held(self, 1);
                SetProperty(self, "Autotarget", args[0] == "on");
            }
            else if (command == "use" && known && Server.Uses.TryGetValue(held.ClientId, out var use))
            {
                SetProperty(id, use.Name, held.Properties[use.Name].Equals(use.On) ? use.Off : use.On);
            }
            else if (command == "prop" && args.Length > 2)
            {
                object current = known ? held.Properties.GetValueOrDefault(args[1]) : null;
                string text = string.Join(" ", args.Skip(2));
                object value = current switch
                {
                    bool _ => bool.TryParse(text, out bool b) ? b : (object)null,
                    int _ => int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : (object)null,
                    double _ => double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : (object)null,
                    string _ => text,
                    _ => null
                };
                if (value == null)
                {
                    Info(current == null ? "Object " + args[0] + " has no property " + args[1] : args[1] + " takes a " + current.GetType().Name);
                    return true;
                }
                SetProperty(id, args[1], value);
            }
            else if (command == "stat" && known && args.Length > 2 && float.TryParse(args[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
            {
                // A rate grows the value by that much a second, up to the maximum.
                float rate = 0f, max = 0f;
                bool growing = args.Length > 4 && float.TryParse(args[3], NumberStyles.Float, CultureInfo.InvariantCulture, out rate) && float.TryParse(args[4], NumberStyles.Float, CultureInfo.InvariantCulture, out max);
                ScriptEvent stat = growing ? new RangedScriptEvent { EventName = args[1], Time = value, MinRange = max, MaxRange = rate } : new ScriptEvent { EventName = args[1], Time = value };
                Update(id, new ScriptEventsMessage { Events = new[] { stat } });
            }
            else if (command == "appearance" && known && args.Length > 1 && uint.TryParse(args[1], out uint clientId))
            {
                world[id] = (clientId, held.Name, held.Properties);
                Update(id, new SpawnObjectMessage { ObjectId = clientId, ObjectName = held.Name, Position = new Vec3(1f, 1f, 1f) });
            }
            else if (command == "viewport" && known && args.Length > 1)
            {
                float width = args.Length > 2 && float.TryParse(args[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float w) ? w : 1f;
                float height = args.Length > 3 && float.TryParse(args[3], NumberStyles.Float, CultureInfo.InvariantCulture, out float h) ? h : 2f;
                world[id] = (held.ClientId, args[1], held.Properties);
                Update(id, new ViewportMessage { Title = args[1], Width = width, Height = height });
            }
            else
            {
                return false;
            }
            return true;
        }
    }
}
