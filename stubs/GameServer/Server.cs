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
    }

    public class Server
    {
        public const string Region = "Valley";

        // World objects spawned beside the player: object id, client (prefab) id, name, position, is a mobile.
        internal static readonly (uint Id, uint ClientId, string Name, Vec3 Position, bool Mobile)[] Objects =
        {
            (2001, 2, "Signpost", new Vec3(3f, 0f, 2f), false),
            (2002, 3, "Chest", new Vec3(-3f, 0f, 2f), false),
            (2003, 4, "Villager", new Vec3(0f, 0f, 6f), true)
        };

        public const uint ChestId = 2002;

        internal readonly object Sync = new object();
        internal readonly Dictionary<ulong, string> Accounts = new Dictionary<ulong, string>();
        internal readonly Dictionary<string, List<Character>> Characters = new Dictionary<string, List<Character>>();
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

    internal class Character
    {
        public string Name;
        public uint ObjectId;
        public Vec3 Position;
        public float Facing;
    }

    // One client connection: the login link or the gameplay link, told apart by its first message.
    internal class Session
    {
        private static readonly string[] WindowCommands = { "ToggleCharacterWindow", "toggleskillwindow", "help" };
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
                while (MessageFrame.TryRead(stream, out string route, out byte[] body))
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
                    WorldAddress = "Mortal",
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
                SendCharacterList();
            }
            else if (route == CreateCharacterMessage.CreateCharacterTypeName)
            {
                string name = Read<CreateCharacterMessage>(body).LabelText;
                lock (server.Sync)
                {
                    CharactersOfAccount().Add(new Character { Name = string.IsNullOrWhiteSpace(name) ? "Nameless" : name.Trim(), ObjectId = server.NewObjectId() });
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
                region = Server.Region;
                spawned = false;
                Send(ActionDefinition.WorldStateName, new ActionDefinition { Name = region, Tooltip = "The Valley", Description = "Mortal", IsEnabled = false });
            }
            else if (route == LabelStrings.GameLoadedMessageType)
            {
                if (region != null && !spawned)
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
                openWindows.Remove(Read<ItemSectionData>(body).SectionName ?? "");
            }
            else if (!Store.Answer(route, body, Send))
            {
                Log("unhandled " + route);
            }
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
            Send(ChangeBatch.ObjectUpdateEventName, new ChangeBatch { Changes = changes.ToArray() });
        }

        // The spawn message's Position is the scale; MoveObject carries position, rotation, container (0) and equipped (false).
        private static ObjectChange Created(ulong id, uint clientId, string name, Vec3 position, float facing, bool mobile, NamedFlag tag)
        {
            List<NetMessage> messages = new List<NetMessage>
            {
                new SpawnObjectMessage { ObjectId = clientId, ObjectName = name, Position = new Vec3(1f, 1f, 1f) },
                new MoveObjectMessage { FromPosition = position, ToPosition = new Vec3(0f, facing, 0f) }
            };
            if (mobile)
            {
                messages.Add(new ViewportMessage { Width = 1f, Height = 2f, Title = name });
                messages.Add(new MobileStateMessage { Position = position, Speed = facing, IsGrounded = true });
            }
            return new ObjectChange { Tag = tag, ObjectId = id, Kind = ObjectChange.ChangeKind.Created, Messages = messages.ToArray() };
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
            string window = WindowCommands.FirstOrDefault(c => string.Equals(c, command, StringComparison.OrdinalIgnoreCase));
            if (command == "use" && args.Length > 0 && args[0] == Server.ChestId.ToString())
            {
                Send(OpenContainerMessage.MessageType, new OpenContainerMessage { Id = Server.ChestId });
            }
            else if (window != null && character != null)
            {
                ToggleWindow(window == "ToggleCharacterWindow" ? "Character" + character.ObjectId : window == "help" ? "HelpWindow" : "SkillWindow");
            }
            else
            {
                Log("script command not handled: " + string.Join(" ", args.Prepend(command)));
            }
        }

        // Opens a small window (a line of text and a Close button) titled with the panel id, or closes it if open.
        private void ToggleWindow(string title)
        {
            if (openWindows.Remove(title))
            {
                Send(CloseDynamicWindowMessage.MessageType, new CloseDynamicWindowMessage { Url = title });
                return;
            }
            openWindows.Add(title);
            TreeNode node = new TreeNode
            {
                NodeId = title,
                NodeName = title,
                Width = 300,
                Height = 160,
                Children = new RecordBase[]
                {
                    new ItemRecord { OffsetX = 20, OffsetY = 20, ScaleX = 260, Name = title + ": " + character.Name },
                    new MessageRecord { OffsetX = 100, OffsetY = 100, ScaleX = 100, ScaleY = 30, Sender = "close", Title = "Close", IsPrivate = true }
                }
            };
            Send(OpenWindowMessage.OpenDynamicWindowName, new OpenWindowMessage { WindowId = nextWindowId++, Title = title, Node = node });
        }
    }
}
