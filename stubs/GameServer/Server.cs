// Stand-in game server (not the game's real server): one port on 127.0.0.1 serving the client's login and gameplay links.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using CoreUtil.ShardEngineMath;
using MessageCore;
using ProtoBuf;
using ProtoBuf.Meta;

namespace GameServer
{
    public class ServerOptions
    {
        // When set, every handshake is answered with ClientLogin.LoginFailed carrying this reason.
        public string RefuseLogin;

        // When above 0, a login first reports this queue position and size, a wait text, and waits a second.
        public int Queue;

        // The region a selected character enters first (default Valley); from "Login" it is moved on to the Valley once loaded.
        public string StartRegion;

        // The character class every character is given (God, Demigod, Immortal ... get the staff tools).
        public string CharacterClass = "Mortal";

        // When set, the world state turns the client's edit mode on.
        public bool EditMode;
    }

    public partial class Server
    {
        public const string Region = "Valley";

        // World objects spawned beside the player: object id, client (prefab) id, name, position, is a mobile.
        internal static readonly (uint Id, uint ClientId, string Name, Vec3 Position, bool Mobile)[] Objects =
        {
            (2001, 2, "Signpost", new Vec3(3f, 0f, 2f), false),
            (2002, 3, "Chest", new Vec3(-3f, 0f, 2f), false),
            (2003, 4, "Villager", new Vec3(0f, 0f, 6f), true),
            (2004, MarkerClientId, "Marker", new Vec3(6f, 0f, -2f), false)
        };

        public const uint ChestId = 2002;

        // The chest's contents (object id, name, client id), sent when the chest is first opened: two items and a hat to wear.
        internal static readonly (uint Id, string Name, uint ClientId)[] ChestContents = { (2101, "Apple", ItemClientId), (2102, "Gold Coins", ItemClientId), (HatId, "Hat", HatClientId) };
        public const uint ItemClientId = 5;
        public const uint BackpackClientId = 6;
        public const uint HatId = 2103;
        public const uint HatClientId = 20;

        internal readonly object Sync = new object();
        internal readonly Dictionary<ulong, string> Accounts = new Dictionary<ulong, string>();
        internal readonly Dictionary<string, List<Character>> Characters = new Dictionary<string, List<Character>>();
        // Transfers under way, by account: the character and the region its reconnecting client is put into.
        internal readonly Dictionary<string, (Character Character, string Region)> Transfers = new Dictionary<string, (Character, string)>();
        internal readonly ServerOptions Options;
        private readonly TcpListener listener;
        private readonly List<Session> sessions = new List<Session>();
        private readonly List<string> received = new List<string>();
        private uint nextObjectId = 1000;
        private int nextSession;

        public int Port { get; }

        // The routes received so far, oldest first, from every connection.
        public IReadOnlyList<string> Received
        {
            get
            {
                lock (received)
                {
                    return received.ToArray();
                }
            }
        }

        private Server(int port, ServerOptions options)
        {
            Options = options ?? new ServerOptions();
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        // Listens on 127.0.0.1:port (0 picks a free port) and serves each connection on its own thread.
        public static Server Start(int port, ServerOptions options = null)
        {
            Server server = new Server(port, options);
            new Thread(server.Accept) { IsBackground = true, Name = "GameServer" }.Start();
            return server;
        }

        public void Stop()
        {
            listener.Stop();
            lock (sessions)
            {
                foreach (Session session in sessions)
                {
                    session.Close();
                }
                sessions.Clear();
            }
        }

        // Makes a SteamID known under a display name, as if it had created an account.
        public void AddAccount(ulong steamId, string name)
        {
            lock (Sync)
            {
                Accounts[steamId] = name;
            }
        }

        internal uint NewObjectId()
        {
            return Interlocked.Increment(ref nextObjectId);
        }

        internal void Record(string route)
        {
            lock (received)
            {
                received.Add(route);
            }
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient tcp;
                try
                {
                    tcp = listener.AcceptTcpClient();
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                Session session = new Session(this, tcp, Interlocked.Increment(ref nextSession));
                lock (sessions)
                {
                    sessions.Add(session);
                }
                new Thread(() =>
                {
                    session.Run();
                    lock (sessions)
                    {
                        sessions.Remove(session);
                    }
                }) { IsBackground = true, Name = "GameServer#" + session.Id }.Start();
            }
        }
    }

    internal partial class Character
    {
        public string Name;
        public uint ObjectId;
        public uint BackpackId;
        public Vec3 Position;
        public float Facing;
    }

    // One client connection: the login link or the gameplay link, told apart by its first message.
    internal partial class Session
    {
        // The window each toggle command opens, titled with the panel id its client action looks for.
        private static readonly Dictionary<string, string> WindowCommands = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["ToggleCharacterWindow"] = "Character", ["toggleskillwindow"] = "SkillWindow", ["help"] = "HelpWindow", ["toggleabilitywindow"] = "PrestigeBook",
            ["achievement"] = "PlayerAchievementWindow", ["friend"] = "FriendWindow", ["guild"] = "GuildWindow", ["allegiance"] = "Allegiance",
            ["map"] = "MapWindow", ["profession"] = "ProfessionGuideWindow"
        };
        private const uint VillagerId = 2003;
        private static readonly string[] Skills = { "Swordsmanship 50.0", "Archery 35.5", "Magery 20.0", "Healing 12.5", "Fishing 5.0" };
        private readonly Server server;
        private readonly TcpClient tcp;
        private readonly object writeLock = new object();
        private readonly HashSet<string> openWindows = new HashSet<string>();
        private NetworkStream stream;
        private string link = "?";
        private ulong steamId;
        private bool handshaken;
        private string accountId;
        private Character character;
        private string region;
        private bool spawned;
        private ulong nextWindowId = 1;
        // Where each of the chest's items is (its container), once the chest has been opened and filled.
        private readonly Dictionary<ulong, ulong> itemPlaces = new Dictionary<ulong, ulong>();
        private bool helpReportOpen;

        public int Id { get; }

        public Session(Server server, TcpClient tcp, int id)
        {
            this.server = server;
            this.tcp = tcp;
            Id = id;
            tcp.NoDelay = true;
        }

        public void Close()
        {
            tcp.Close();
        }

        public void Run()
        {
            try
            {
                stream = tcp.GetStream();
                bool page = ServedPage();
                while (!page && MessageFrame.TryRead(stream, out string route, out byte[] body))
                {
                    server.Record(route);
                    if (link == "?")
                    {
                        link = route.StartsWith("Login.") ? "login" : route == LoginMessage.LoginMessageTypeName ? "gameplay" : "?";
                    }
                    Log("<- " + route);
                    Handle(route, body);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidDataException || e is SocketException)
            {
            }
            Log("closed");
            tcp.Close();
        }

        private void Log(string text)
        {
            Console.WriteLine("[GameServer] #" + Id + " " + link + " " + text);
        }

        private static T Read<T>(byte[] body)
        {
            using (MemoryStream data = new MemoryStream(body))
            {
                return Serializer.Deserialize<T>(data);
            }
        }

        private void Send(string route, object message)
        {
            using (MemoryStream data = new MemoryStream())
            {
                RuntimeTypeModel.Default.Serialize(data, message);
                lock (writeLock)
                {
                    MessageFrame.Write(stream, route, data.ToArray());
                }
            }
            Log("-> " + route);
        }

        private void Handle(string route, byte[] body)
        {
            if (link == "login")
            {
                HandleLogin(route, body);
            }
            else if (link == "gameplay" && (accountId != null || route == LoginMessage.LoginMessageTypeName))
            {
                HandleGameplay(route, body);
            }
            else
            {
                Log("ignored " + route);
            }
        }

        private void HandleLogin(string route, byte[] body)
        {
            if (route == HandshakeRequest.LoginHandshakeName)
            {
                HandshakeRequest handshake = Read<HandshakeRequest>(body);
                if (server.Options.RefuseLogin != null)
                {
                    Send(LoginFailureStrings.LoginFailedName, new LoginFailureStrings { ValueText = server.Options.RefuseLogin });
                    return;
                }
                if (server.Options.Queue > 0)
                {
                    Send(LoginQueueStrings.LoginQueueUpdateName, new LoginQueueStrings { FirstIndex = server.Options.Queue, SecondIndex = server.Options.Queue });
                    Send(LoginWaitMessage.MessageTypeName, new LoginWaitMessage { Reason = "Waiting in the login queue" });
                    Thread.Sleep(1000);
                }
                steamId = SteamIdOf(handshake.Token ?? "");
                handshaken = true;
                string name;
                lock (server.Sync)
                {
                    server.Accounts.TryGetValue(steamId, out name);
                }
                if (name == null)
                {
                    Send(PatchStrings.LoginLinkOrCreateAccountMessageName, new PatchStrings());
                }
                else
                {
                    LoginSucceeded(name);
                }
            }
            else if (!handshaken && (route == CreateAccountMessage.CreateAccountCommandName || route == LinkAccountMessage.LinkAccountCommandName))
            {
                Send(LoginFailureStrings.LoginFailedName, new LoginFailureStrings { ValueText = "No handshake on this connection" });
            }
            else if (route == CreateAccountMessage.CreateAccountCommandName)
            {
                string name = Read<CreateAccountMessage>(body).Payload?.Trim();
                if (string.IsNullOrEmpty(name))
                {
                    Send(LoginLinkStrings.LoginLinkAccountFailedMessageName, new LoginLinkStrings { ValueText = "Enter an account name" });
                    return;
                }
                server.AddAccount(steamId, name);
                LoginSucceeded(name);
            }
            else if (route == LinkAccountMessage.LinkAccountCommandName)
            {
                string name = Read<LinkAccountMessage>(body).FirstText;
                bool known;
                lock (server.Sync)
                {
                    known = server.Accounts.ContainsValue(name);
                }
                if (!known)
                {
                    Send(LoginLinkStrings.LoginLinkAccountFailedMessageName, new LoginLinkStrings { ValueText = "No account named " + name });
                    return;
                }
                server.AddAccount(steamId, name);
                LoginSucceeded(name);
            }
            else if (route == ServerSelectedMessage.ServerSelectedCommandName)
            {
                string target = Read<ServerSelectedMessage>(body).Payload ?? "";
                bool ours = target == "127.0.0.1:" + server.Port || target == "localhost:" + server.Port;
                Send(ClientStrings2.ServerSelectMessageType, new ClientStrings2 { IsActive = ours, Label = ours ? "" : "Unknown server " + target });
            }
            else
            {
                Log("unhandled " + route);
            }
        }

        // The stand-in Steam ticket starts with the SteamID (little-endian); any other token is hashed.
        private static ulong SteamIdOf(string token)
        {
            try
            {
                byte[] ticket = Convert.FromHexString(token);
                if (ticket.Length >= 8)
                {
                    return BinaryPrimitives.ReadUInt64LittleEndian(ticket);
                }
            }
            catch (FormatException)
            {
            }
            return BinaryPrimitives.ReadUInt64LittleEndian(SHA256.HashData(Encoding.UTF8.GetBytes(token)));
        }

        private void LoginSucceeded(string name)
        {
            Send(MessageStrings2.LoginSuccessName, new MessageStrings2 { PrimaryText = name, SecondaryText = Guid.NewGuid().ToString("N") });
            string address = "127.0.0.1:" + server.Port;
            // The client hides entries whose IsEnabled is set (its lock flag) and lists IsHidden ones on its default "Official" tab.
            SettingsEntry entry = new SettingsEntry
            {
                EntryId = address,
                EntryName = "Stand-in server",
                EntryPath = "Local stand-in server at " + address,
                EntryTag = "Default",
                EntryGroup = "Welcome to the stand-in server",
                Priority = 1,
                Weight = 100,
                IsHidden = true
            };
            Send(SettingsEntryList.ServerListMessageType, new SettingsEntryList { Entries = new[] { entry } });
        }

        private List<Character> CharactersOfAccount()
        {
            if (!server.Characters.TryGetValue(accountId, out List<Character> list))
            {
                server.Characters[accountId] = list = new List<Character>();
            }
            return list;
        }

        // One world entry per character: its name, class and preview appearance (the player's mobile, client id 1).
        private void SendCharacterList()
        {
            WorldInfo[] worlds;
            lock (server.Sync)
            {
                worlds = CharactersOfAccount().Select(c => new WorldInfo
                {
                    WorldName = c.Name,
                    WorldAddress = server.Options.CharacterClass,
                    EntityList = new EntityList { Entities = new[] { new EntityRecord { EntityId = 1, Position = new Vec3(1f, 1f, 1f) } } }
                }).ToArray();
            }
            Send(CharacterListResponse.MessageTypeName, new CharacterListResponse { Worlds = worlds, DefaultWorld = Server.Region });
        }

        private void HandleGameplay(string route, byte[] body)
        {
            if (route == LoginMessage.LoginMessageTypeName)
            {
                LoginMessage login = Read<LoginMessage>(body);
                accountId = login.PrimaryText ?? "";
                SendAntiCheatChallenge();
                bool transferring;
                lock (server.Sync)
                {
                    transferring = server.Transfers.Remove(accountId, out (Character Character, string Region) transfer);
                    (character, region) = transfer;
                }
                if (transferring)
                {
                    SendWorldState();
                }
                else
                {
                    SendCharacterList();
                }
            }
            else if (route == CreateCharacterMessage.CreateCharacterTypeName)
            {
                string name = Read<CreateCharacterMessage>(body).LabelText;
                lock (server.Sync)
                {
                    CharactersOfAccount().Add(new Character { Name = string.IsNullOrWhiteSpace(name) ? "Nameless" : name.Trim(), ObjectId = server.NewObjectId(), BackpackId = server.NewObjectId() });
                }
                SendCharacterList();
            }
            else if (route == ClientStrings.MessageTypeName)
            {
                int index = Read<ClientStrings>(body).Id;
                lock (server.Sync)
                {
                    List<Character> list = CharactersOfAccount();
                    character = index >= 0 && index < list.Count ? list[index] : null;
                }
                if (character == null)
                {
                    Send(RegionLoginError.MessageTypeName, new RegionLoginError { Title = "No such character", Detail = "Character " + index + " does not exist" });
                    return;
                }
                region = server.Options.StartRegion ?? Server.Region;
                SendWorldState();
            }
            else if (route == LabelStrings.GameLoadedMessageType)
            {
                if (region == "Login")
                {
                    Transfer(Server.Region);
                }
                else if (region != null && !spawned)
                {
                    spawned = true;
                    SendWorld();
                }
            }
            else if (route == ResourceStrings.ChatMessageTypeName)
            {
                Chat(Read<ResourceStrings>(body).Text ?? "");
            }
            else if (route == EffectPayload.PlayerMoveMessageType && character != null)
            {
                character.Position = Read<EffectPayload>(body).Position;
            }
            else if (route == StancePayload.PlayerSetFacingMessageType && character != null)
            {
                character.Facing = Read<StancePayload>(body).Scale;
            }
            else if (route == ItemSectionData.MessageRoute)
            {
                WindowResponse(Read<ItemSectionData>(body));
            }
            else if (route == KeyBindingEntry.ActionPath)
            {
                ulong id = Read<KeyBindingEntry>(body).EntityId;
                Send(ContextMenuItemsMessage.MessageType, new ContextMenuItemsMessage { Id = id, Items = id == Server.ChestId ? new[] { "Open", "Look" } : id == VillagerId ? new[] { "Look", "Talk" }
                    : world.TryGetValue(id, out var usable) && Server.Uses.ContainsKey(usable.ClientId) ? new[] { "Use", "Look" } : new[] { "Look" } });
            }
            else if (route == PickUpRequest.ActionPath && character != null && IsItem(Read<PickUpRequest>(body).EntityId))
            {
                // Picked up: held by the player, not equipped.
                MoveItem(Read<PickUpRequest>(body).EntityId, character.ObjectId, new Vec3(0f, 0f, 0f));
            }
            else if (route == DropRequest.ActionPath && IsItem(Read<DropRequest>(body).EntityId))
            {
                DropRequest drop = Read<DropRequest>(body);
                MoveItem(drop.EntityId, drop.TargetId, drop.Position);
            }
            else if (route == EquipRequest.ActionPath && Read<EquipRequest>(body).EntityId == Server.HatId && IsItem(Server.HatId))
            {
                // Worn: the hat goes onto the mobile it was dropped on, equipped.
                MoveItem(Server.HatId, Read<EquipRequest>(body).SourceId, new Vec3(0f, 0f, 0f), true);
            }
            else if (route == ContextMenuResponse.ActionPath)
            {
                ContextMenuResponse answer = Read<ContextMenuResponse>(body);
                string reply = answer.Description == "Weather" ? "Rain by nightfall." : answer.Description == "Directions" ? "The chest is by the signpost." : "Hm?";
                Send(ConfigEntry.SystemMessageName, new ConfigEntry { Key = answer.DisplayName + ": " + reply, Value = "info" });
            }
            else if (route == EntityStateMessage.MessageRoute)
            {
                // The answer to a target request, told back as an info line.
                EntityStateMessage target = Read<EntityStateMessage>(body);
                string what = !target.IsActive ? "cancelled" : target.EntityId != 0 ? target.EntityId.ToString() : target.Position.X + " " + target.Position.Z;
                Send(ConfigEntry.SystemMessageName, new ConfigEntry { Key = "Target " + what, Value = "info" });
            }
            else if (route == ContextMenuRequest.MessageRoute)
            {
                RangeOverride(Read<ContextMenuRequest>(body));
            }
            else if (route == ObjectIdMessage.MessageRoute)
            {
                Log("container " + Read<ObjectIdMessage>(body).Id + " closed by the client");
            }
            else if (!Store.Answer(route, body, Send) && !AntiCheatAnswer(route, body))
            {
                Log("unhandled " + route);
            }
        }

        private void SendWorldState()
        {
            spawned = false;
            Send(ActionDefinition.WorldStateName, new ActionDefinition { Name = region, Tooltip = "The " + region, Description = server.Options.CharacterClass, IsEnabled = server.Options.EditMode });
        }

        // Sends the client to a region of this server; it reconnects and is put there, at the region's arrival point.
        private void Transfer(string target)
        {
            character.Position = new Vec3(5f, 0f, 5f);
            lock (server.Sync)
            {
                server.Transfers[accountId] = (character, target);
            }
            Send(StateLabels.TransferRegionMessageName, new StateLabels { PrimaryLabel = "127.0.0.1:" + server.Port, SecondaryLabel = target, TertiaryLabel = target });
        }

        // The player's mobile (client id 1, tagged as this client's own) and the few world objects.
        private void SendWorld()
        {
            List<ObjectChange> changes = new List<ObjectChange>
            {
                Created(character.ObjectId, 1, character.Name, character.Position, character.Facing, true, new NamedFlag { Label = character.Name, IsEnabled = true })
            };
            foreach ((uint id, uint clientId, string name, Vec3 position, bool mobile) in Server.Objects)
            {
                changes.Add(Created(id, clientId, name, position, 0f, mobile, null));
            }
            // The player's backpack, equipped.
            ObjectChange backpack = Created(character.BackpackId, Server.BackpackClientId, "Backpack", new Vec3(0f, 0f, 0f), 0f, false, null);
            ((MoveObjectMessage)backpack.Messages[1]).Timestamp = character.ObjectId;
            ((MoveObjectMessage)backpack.Messages[1]).IsInstant = true;
            changes.Add(backpack);
            changes.AddRange(Props());
            Send(ChangeBatch.ObjectUpdateEventName, new ChangeBatch { Changes = changes.ToArray() });
            // The player's action bar and karma state, as kept from the last entry.
            SendHotbar();
            SendValue("KarmaState", character.KarmaState);
        }

        // The spawn message's Position is the scale; MoveObject carries position, rotation, container (0) and equipped (false).
        private ObjectChange Created(ulong id, uint clientId, string name, Vec3 position, float facing, bool mobile, NamedFlag tag)
        {
            List<NetMessage> messages = new List<NetMessage>
            {
                new SpawnObjectMessage { ObjectId = clientId, ObjectName = name, Position = new Vec3(1f, 1f, 1f) },
                new MoveObjectMessage { FromPosition = position, ToPosition = new Vec3(0f, facing, 0f) }
            };
            messages.AddRange(State(id, clientId, name));
            if (mobile)
            {
                messages.Add(new ViewportMessage { Width = 1f, Height = 2f, Title = name });
                messages.Add(new MobileStateMessage { Position = position, Speed = facing, IsGrounded = true });
                messages.Add(Stats());
            }
            return new ObjectChange { Tag = tag, ObjectId = id, Kind = ObjectChange.ChangeKind.Created, Messages = messages.ToArray() };
        }

        // A mobile's health, mana and stamina (current of maximum), as its status bars read them.
        private static ScriptEventsMessage Stats()
        {
            return new ScriptEventsMessage
            {
                Events = new ScriptEvent[]
                {
                    new RangedScriptEvent { EventName = "Health", Time = 75f, MinRange = 100f },
                    new RangedScriptEvent { EventName = "Mana", Time = 40f, MinRange = 50f },
                    new RangedScriptEvent { EventName = "Stamina", Time = 100f, MinRange = 100f }
                }
            };
        }

        private void Chat(string text)
        {
            if (text.StartsWith(".x ") || text.StartsWith(".xo "))
            {
                string[] words = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                int first = words[0] == ".xo" ? 2 : 1;
                if (words.Length > first)
                {
                    ScriptCommand(words[first], words.Skip(first + 1).ToArray());
                }
                return;
            }
            if (text.Trim().Length == 0 || character == null)
            {
                return;
            }
            PlayerAccount line = new PlayerAccount { Id = character.ObjectId, Username = character.Name, Key = text, Value = "PlayerChat" };
            Send(AccountList.IncomingChatMessageName, new AccountList { Accounts = new[] { line } });
        }

        private void ScriptCommand(string command, string[] args)
        {
            Watch(command, args);
            WindowCommands.TryGetValue(command, out string window);
            if (command == "use" && args.Length > 1 && args[1] == "Look")
            {
                string seen = ulong.TryParse(args[0], out ulong looked) && world.TryGetValue(looked, out var thing) ? thing.Name : "nothing";
                Send(ConfigEntry.SystemMessageName, new ConfigEntry { Key = "You see " + seen + ".", Value = "info" });
            }
            else if (command == "use" && args.Length > 1 && args[0] == VillagerId.ToString() && args[1] == "Talk")
            {
                // The villager's topics, a menu whose choice comes back as Gameplay.CustomContextMenuResponse.
                Send(OpenCustomContextMenuMessage.MessageType, new OpenCustomContextMenuMessage { Id = VillagerId, Title = "Villager", Items = new[] { "Weather", "Directions" } });
            }
            else if (command == "use" && args.Length > 0 && args[0] == Server.ChestId.ToString())
            {
                OpenChest();
            }
            else if (command == "use" && character != null && args.Length > 0 && args[0] == character.BackpackId.ToString())
            {
                Send(OpenContainerMessage.MessageType, new OpenContainerMessage { Id = character.BackpackId });
            }
            else if (command == "lootall" && character != null && args.Length > 0 && args[0] == Server.ChestId.ToString())
            {
                // Everything in the chest goes into the player's backpack, and the emptied chest closes.
                foreach (ulong id in itemPlaces.Where(item => item.Value == Server.ChestId).Select(item => item.Key).ToArray())
                {
                    MoveItem(id, character.BackpackId, new Vec3(0f, 0f, 0f));
                }
                Send(CloseContainerMessage.MessageType, new CloseContainerMessage { Id = Server.ChestId });
            }
            else if (command == "helpreport")
            {
                // The help report form is a web page in an HTML window; a second request closes it.
                helpReportOpen = !helpReportOpen;
                if (helpReportOpen)
                {
                    Send(ActionEntry.MessageName, new ActionEntry { Name = "HelpReport", Weight = nextWindowId++, Category = "http://127.0.0.1:" + server.Port + "/helpreport", Width = 600, Height = 400 });
                }
                else
                {
                    Send(MessageStrings.MessageName, new MessageStrings { Title = "HelpReport" });
                }
            }
            else if (command == "bugreport")
            {
                // A form: the text typed in goes back with the Send button's response.
                ToggleWindow("BugReport", new TextPair { OffsetX = 20, OffsetY = 20, ScaleX = 260, ScaleY = 60, First = "Report" },
                    new MessageRecord { OffsetX = 20, OffsetY = 100, ScaleX = 100, ScaleY = 30, Sender = "send", Title = "Send" });
            }
            else if (window != null && character != null)
            {
                ToggleWindow(window == "Character" ? "Character" + character.ObjectId : window);
            }
            else if (command == "stuck" && character != null)
            {
                // Back to the start: a grounded state with no waypoints, which stops a move in progress.
                character.Position = new Vec3(0f, 0f, 0f);
                MobileStateMessage state = new MobileStateMessage { Position = character.Position, Speed = character.Facing, IsGrounded = true };
                Send(ChangeBatch.ObjectUpdateEventName, new ChangeBatch { Changes = new[] { new ObjectChange { ObjectId = character.ObjectId, Kind = ObjectChange.ChangeKind.Updated, Messages = new NetMessage[] { state } } } });
            }
            else if (command == "requesttarget" && args.Length > 0 && Enum.TryParse(args[0], true, out RequestClientTargetMessage.TargetKind kind))
            {
                Send(RequestClientTargetMessage.MessageType, new RequestClientTargetMessage { Kind = kind });
            }
            else if (!WorldCommand(command, args) && !ValueCommand(command, args) && !MessageCommand(command, args) && !StaffCommand(command, args) && !PropCommand(command, args) && !HudCommand(command, args))
            {
                Log("script command not handled: " + string.Join(" ", args.Prepend(command)));
            }
        }

        // The world commands: transfer [REGION|fail], wander, anim/effect/stopeffect/sound/stopsound NAME [ID] (ids default
        // to the villager; effect ID 0 plays at the player, a second id gets a projectile, and its key=value words are the
        // effect's arguments), music [PATH] (none stops), destroy ID, state ID [N] (id 0 resets), possess ID.
        private bool WorldCommand(string command, string[] args)
        {
            string name = args.Length > 0 ? args[0] : "";
            ulong id = args.Length > 1 && ulong.TryParse(args[1], out ulong given) ? given : VillagerId;
            ulong other = args.Length > 2 && ulong.TryParse(args[2], out ulong second) ? second : 0;
            if (command == "transfer" && character != null)
            {
                // "fail" is refused, and so is Login: the client can't go back to the Login region from the game.
                Send(GameTextConstants.TransferInitiatedName, new GameTextConstants());
                if (name == "fail" || name == "Login")
                {
                    Send(MiscConstants.TransferFailedName, new MiscConstants());
                }
                else
                {
                    Transfer(name == "" ? "Highlands" : name);
                }
            }
            else if (command == "wander")
            {
                // Two legs from where the villager stands; TurnRate is the speed scale the client walks it at.
                MobileStateMessage walk = new MobileStateMessage { Position = new Vec3(0f, 0f, 6f), Waypoints = new[] { new Vec3(4f, 0f, 6f), new Vec3(4f, 0f, 10f) }, IsMoving = true, IsGrounded = true, TurnRate = 3f };
                Send(ChangeBatch.ObjectUpdateEventName, new ChangeBatch { Changes = new[] { new ObjectChange { ObjectId = VillagerId, Kind = ObjectChange.ChangeKind.Updated, Messages = new NetMessage[] { walk } } } });
            }
            else if (command == "destroy" && ulong.TryParse(name, out ulong doomed))
            {
                Send(ChangeBatch.ObjectUpdateEventName, new ChangeBatch { Changes = new[] { new ObjectChange { ObjectId = doomed, Kind = ObjectChange.ChangeKind.Destroyed } } });
            }
            else if (command == "state" && uint.TryParse(name, out uint permanentId))
            {
                byte state = args.Length > 1 && byte.TryParse(args[1], out byte n) ? n : (byte)0;
                Send(SlotCollection.PermanentObjectStateUpdateName, new SlotCollection { Slots = new[] { new ItemSlot { Id = permanentId, Count = state } } });
            }
            else if (command == "possess" && ulong.TryParse(name, out ulong mobile))
            {
                Send(ClientConstants.MessageName, new ClientConstants { Revision = mobile });
            }
            else
            {
                ActorMessage happening = command == "anim" ? new ActorRemovedMessage { ActorId = id, Reason = name }
                    : command == "effect" ? new ActorSpawnedMessage { ActorName = name, ActorId = id, OwnerId = other, Position = character?.Position ?? default, Scale = 8f, Model = string.Join(";", args.Where(arg => arg.Contains('='))) }
                    : command == "stopeffect" ? new ActorMovedMessage { ActorName = name, ActorId = id }
                    : command == "sound" ? new ActorEquipmentMessage { ActorId = id, ActorName = name }
                    : command == "stopsound" ? new ActorStatusMessage { ActorId = id, ActorName = name }
                    : command == "music" ? new PositionRecord { Label = name }
                    : null;
                if (happening == null || (name == "" && command != "music"))
                {
                    return false;
                }
                Send(StringTable2.ObjectEventName, new StringTable2 { Items = new[] { happening } });
            }
            return true;
        }

        // Opens a window titled with the panel id (by default its standard contents), or closes it if open.
        private void ToggleWindow(string title, params RecordBase[] children)
        {
            if (openWindows.Remove(title))
            {
                Send(CloseDynamicWindowMessage.MessageType, new CloseDynamicWindowMessage { Url = title });
                return;
            }
            OpenWindow(title, children.Length > 0 ? children : Contents(title));
        }

        // A line naming the window and the player; the character's stats, paperdoll (the body with what it wears) and
        // backpack button, or the skill list and a countdown; a Close button.
        private RecordBase[] Contents(string title)
        {
            List<RecordBase> items = new List<RecordBase> { new ItemRecord { OffsetX = 20, OffsetY = 20, ScaleX = 260, Name = title + ": " + character.Name } };
            if (title.StartsWith("Character"))
            {
                items.Add(new ItemRecord { OffsetX = 20, OffsetY = 50, ScaleX = 260, Name = "Health: [STAT:Health]" });
                items.Add(new ItemRecord { OffsetX = 20, OffsetY = 80, ScaleX = 260, Name = "Mana and stamina: [STAT:Mana+Stamina]" });
                items.Add(new ObjectReference { OffsetX = 20, OffsetY = 110, ScaleX = 100, ScaleY = 150, TargetId = character.ObjectId, TargetName = "body", IsActive = true });
                items.Add(new MessageRecord { OffsetX = 140, OffsetY = 110, ScaleX = 100, ScaleY = 30, Suffix = "Backpack", Title = "Backpack" });
            }
            else if (title == "SkillWindow")
            {
                items.Add(new RowCollection { OffsetX = 20, OffsetY = 50, ScaleX = 260, ScaleY = 90, Height = 30, Cells = Skills.Select(skill => new RecordRow { Cells = new RecordBase[] { new ItemRecord { ScaleX = 240, Name = skill } } }).ToArray() });
                items.Add(new ItemRecord { OffsetX = 20, OffsetY = 150, ScaleX = 260, Name = "Next gain in [CLOCK:90]" });
            }
            items.AddRange(Elements(title));
            items.Add(new MessageRecord { OffsetX = 100, OffsetY = 200, ScaleX = 100, ScaleY = 30, Sender = "close", Title = "Close", IsPrivate = true });
            return items.ToArray();
        }

        // Opens or refreshes a window titled with the panel id.
        private void OpenWindow(string title, params RecordBase[] children)
        {
            openWindows.Add(title);
            TreeNode node = new TreeNode { NodeId = title, NodeName = title, Width = 300, Height = 160, Label = FrameOf(title), Children = children };
            Send(OpenWindowMessage.OpenDynamicWindowName, new OpenWindowMessage { WindowId = nextWindowId++, Title = title, Node = node });
        }

        // A button or close of a window: an empty response is its close; the bug report's Send answers in the window.
        private void WindowResponse(ItemSectionData response)
        {
            string title = response.SectionName ?? "";
            if (string.IsNullOrEmpty(response.SectionDescription))
            {
                openWindows.Remove(title);
            }
            else if (title == "BugReport" && response.SectionDescription == "send" && openWindows.Contains(title))
            {
                string report = response.Entries?.FirstOrDefault(e => e.Key == "Report")?.Value ?? "";
                OpenWindow(title, new ItemRecord { OffsetX = 20, OffsetY = 20, ScaleX = 260, Name = "Report received: " + report },
                    new MessageRecord { OffsetX = 100, OffsetY = 100, ScaleX = 100, ScaleY = 30, Sender = "close", Title = "Close", IsPrivate = true });
            }
            else
            {
                WindowAnswer(title, response);
            }
        }

        private bool IsItem(ulong id) => itemPlaces.ContainsKey(id);

        // An item's new place: inside a container (0: on the ground) at a position, or worn by the mobile it is equipped on.
        private void MoveItem(ulong id, ulong container, Vec3 position, bool equipped = false)
        {
            itemPlaces[id] = container;
            MoveObjectMessage move = new MoveObjectMessage { FromPosition = position, ToPosition = new Vec3(0f, 0f, 0f), Timestamp = container, IsInstant = equipped };
            Send(ChangeBatch.ObjectUpdateEventName, new ChangeBatch { Changes = new[] { new ObjectChange { ObjectId = id, Kind = ObjectChange.ChangeKind.Updated, Messages = new NetMessage[] { move } } } });
        }

        // Sends the chest's contents the first time, then opens it.
        private void OpenChest()
        {
            if (itemPlaces.Count == 0)
            {
                List<ObjectChange> changes = new List<ObjectChange>();
                foreach ((uint id, string name, uint clientId) in Server.ChestContents)
                {
                    ObjectChange item = Created(id, clientId, name, new Vec3(0f, 0f, 0f), 0f, false, null);
                    ((MoveObjectMessage)item.Messages[1]).Timestamp = itemPlaces[id] = Server.ChestId;
                    changes.Add(item);
                }
                Send(ChangeBatch.ObjectUpdateEventName, new ChangeBatch { Changes = changes.ToArray() });
            }
            Send(OpenContainerMessage.MessageType, new OpenContainerMessage { Id = Server.ChestId });
        }
    }
}
