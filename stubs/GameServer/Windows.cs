// Stand-in game server (not the game's real server): what the windows hold beyond their standard lines, the action
// bar, combat with the villager, and the HUD's commands that have no window of their own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using CoreUtil.ShardEngineMath;

namespace GameServer
{
    internal partial class Character
    {
        // The action bar: ability key, or an item's id, by slot (from 1).
        public readonly Dictionary<int, string> Hotbar = new Dictionary<int, string>();
        // The caps the player set on skills with the skill window's sliders (100 where none is set).
        public readonly Dictionary<string, double> SkillCaps = new Dictionary<string, double>();
        // The karma state the player chose with the HUD's karma button.
        public string KarmaState = "Peaceful";
    }

    internal partial class Session
    {
        // The abilities of the ability book: key, caption, seconds to cast, seconds of cooldown, damage to the target.
        private static readonly (string Key, string Caption, int Cast, int Cooldown, int Damage)[] Abilities =
        {
            ("Fireball", "Fireball", 1, 3, 12), ("Heal", "Heal", 1, 5, 0), ("Shield", "Shield", 0, 10, 0)
        };
        private const string AbilityCategory = "Ability";
        private const string HelpText = "Windows hold labels, buttons, fields, lists, maps, bars and sliders.\nDrag an ability to the action bar, or put it there with its button.\nPress the slot's key to use it.\nTab targets the nearest mobile; Escape clears the target.\nSpace starts combat with the target.";
        private readonly Dictionary<string, DateTime> readyAt = new Dictionary<string, DateTime>();
        private Timer casting;
        private ulong targetId;
        private bool inCombat;
        private int villagerHealth = 75;
        private bool helmetShown = true;

        // A window's frame: the character frame with its side panels for the character window.
        private static string FrameOf(string title) => title.StartsWith("Character") ? "CharacterWindow" : null;

        // The parts each window holds beyond its standard lines (Contents), where they belong.
        private IEnumerable<RecordBase> Elements(string title)
        {
            return title.StartsWith("Character") ? CharacterSheet()
                : title == "SkillWindow" ? SkillSliders()
                : title == "PrestigeBook" ? AbilityBook().Concat(ActionBar())
                : title == "MapWindow" ? RegionMap()
                : title == "ChallengeWindow" ? Season()
                : title == "HelpWindow" ? Guide()
                : Enumerable.Empty<RecordBase>();
        }

        // Stat bars in the left side panel, the player's class, title and looks in the right one, the class emblem and
        // the backpack's contents.
        private IEnumerable<RecordBase> CharacterSheet()
        {
            yield return new RecordContainer { Items = new[] { "Health", "Mana", "Stamina" }.Select((stat, i) => (RecordBase)new ScheduledEvent { OffsetY = 30 * i, ScaleX = 160, ScaleY = 20, Key = stat, Expiry = character.ObjectId }).ToArray() };
            yield return new RecordContainer
            {
                Items = new RecordBase[]
                {
                    new MessageRecord { ScaleX = 160, ScaleY = 30, Suffix = "TwoLabel", Title = "Class|" + server.Options.CharacterClass, Sender = "class" },
                    new MessageRecord { OffsetY = 40, ScaleX = 160, ScaleY = 30, Suffix = "Activated", Footer = "activated", Title = "Wanderer", Sender = "title" },
                    new MessageRecord { OffsetY = 80, ScaleX = 160, ScaleY = 30, Suffix = "Toggle", Footer = helmetShown ? "ToggleOn" : "ToggleOff", Title = "Helmet", Sender = "helmet" },
                    new MessageRecord { OffsetY = 120, ScaleX = 160, ScaleY = 30, Suffix = "Check", Title = "Show cloak", Sender = "cloak" }
                }
            };
            yield return new SkillRecord { OffsetX = 250, OffsetY = 20, ScaleX = 32, ScaleY = 32, SkillName = "Sliced", SkillId = "Shield" };
            yield return new ObjectId2 { OffsetX = 140, OffsetY = 240, ScaleX = 120, ScaleY = 120, ObjectId = character.BackpackId };
        }

        // A cap slider for each skill (the skills' values go ahead of the window, as named values).
        private IEnumerable<RecordBase> SkillSliders()
        {
            SendSkills();
            return SkillList.Select((skill, i) => (RecordBase)new DoubleRange { OffsetX = 20, OffsetY = 180 + 30 * i, ScaleX = 530, RangeName = skill.Name, Minimum = character.SkillCaps.TryGetValue(skill.Name, out double cap) ? cap : 100, Maximum = skill.Value });
        }

        private static IEnumerable<(string Name, double Value)> SkillList => Skills.Select(skill => (skill.Split(' ')[0], double.Parse(skill.Split(' ')[1], System.Globalization.CultureInfo.InvariantCulture)));

        // The abilities, each also put on the action bar by a button.
        private static IEnumerable<RecordBase> AbilityBook()
        {
            for (int i = 0; i < Abilities.Length; i++)
            {
                (string key, string caption, int _, int cooldown, int _) = Abilities[i];
                yield return new ServerInfo { OffsetX = 20, OffsetY = 50 + 60 * i, ScaleX = 48, ServerName = key, ServerId = AbilityCategory, Host = caption, Region = key, Version = caption, Owner = "Cooldown " + cooldown + " s", Description = "cast " + key, IsOnline = true };
                yield return new MessageRecord { OffsetX = 80, OffsetY = 60 + 60 * i, ScaleX = 160, ScaleY = 30, Title = "To slot " + (i + 1), Prefix = "dropAction PrestigeBook " + key + " " + AbilityCategory + " " + (i + 1) };
            }
        }

        // The first page of the action bar, where abilities are dropped.
        private static IEnumerable<RecordBase> ActionBar()
        {
            for (uint slot = 1; slot <= 5; slot++)
            {
                yield return new CooldownRecord { OffsetX = 20 + 50 * (slot - 1), OffsetY = 240, ScaleX = 40, Duration = slot, IsReady = true };
            }
        }

        // The region around the player with markers at the world's objects (and the dynamic ones the client was sent),
        // and a button that targets the villager.
        private IEnumerable<RecordBase> RegionMap()
        {
            MapMarker[] markers = Server.Objects.Select(o => new MapMarker { Id = o.Name.ToLowerInvariant(), Name = "MapMarker", Icon = o.Name, Position = new Vec2(o.Position.X, o.Position.Z), X = 16, Y = 16 }).ToArray();
            yield return new ChannelGroup { OffsetX = 20, OffsetY = 50, ScaleX = 256, ScaleY = 256, IsVisible = true, IsLocked = true, Markers = markers };
            yield return new MessageRecord { OffsetX = 20, OffsetY = 320, ScaleX = 200, ScaleY = 30, Title = "Target the villager", Prefix = "$target " + VillagerId };
        }

        // The season's time left, as a countdown and a bar that fills.
        private static IEnumerable<RecordBase> Season()
        {
            yield return new ItemRecord { OffsetX = 20, OffsetY = 80, ScaleX = 260, Name = "Season ends in [TIMER:3725]" };
            yield return new FloatParameter { OffsetX = 20, OffsetY = 50, ScaleX = 260, ScaleY = 20, ParameterName = "Season ends", Value = 600 };
        }

        // A guide to what windows hold: the help text, a question field, buttons that get the player unstuck (with a
        // tooltip) or target the villager, a button that only shows, the skill list, and a part of every other window.
        private IEnumerable<RecordBase> Guide()
        {
            yield return new ItemRecord { OffsetX = 20, OffsetY = 50, ScaleX = 260, ScaleY = 60, Name = HelpText, IsStackable = true };
            yield return new TextPair { OffsetX = 20, OffsetY = 120, ScaleX = 260, ScaleY = 30, First = "Question", Second = "Where is the chest?" };
            yield return new MessageRecord { OffsetX = 20, OffsetY = 160, ScaleX = 120, ScaleY = 30, Title = "Get unstuck", Prefix = "stuck", Channel = "Puts you back on safe ground. Ready for [TIMER:300]" };
            yield return new MessageRecord { OffsetX = 150, OffsetY = 160, ScaleX = 120, ScaleY = 30, Suffix = "Simple", Footer = "pressed", Title = "Help" };
            yield return new ObjectReference { OffsetX = 300, OffsetY = 50, ScaleX = 100, ScaleY = 100, TargetId = character.ObjectId };
            yield return new RowCollection { OffsetX = 300, OffsetY = 160, ScaleX = 200, ScaleY = 60, Height = 30, Cells = Skills.Select(skill => new RecordRow { Cells = new RecordBase[] { new ItemRecord { ScaleX = 180, Name = skill } } }).ToArray() };
            foreach (RecordBase part in CharacterSheet().Concat(SkillSliders().Take(1)).Concat(AbilityBook().Take(2)).Concat(ActionBar().Take(1)).Concat(RegionMap()).Concat(Season()))
            {
                yield return part;
            }
        }

        // Any other button of a window, told back as an info line with the window's fields; the helmet toggles; a skill
        // slider's new cap is kept.
        private void WindowAnswer(string title, ItemSectionData response)
        {
            string[] skillCap = response.SectionDescription.Split('|');
            string capValue = response.Entries?.FirstOrDefault(e => e.Key == "SliderValue")?.Value;
            if (skillCap.Length == 2 && skillCap[0] == "SkillSlider" && double.TryParse(capValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double cap))
            {
                character.SkillCaps[skillCap[1]] = Math.Round(cap, 1);
                Info(skillCap[1] + " capped at " + character.SkillCaps[skillCap[1]].ToString(System.Globalization.CultureInfo.InvariantCulture) + ".");
                return;
            }
            if (response.SectionDescription == "helmet")
            {
                helmetShown = !helmetShown;
            }
            string fields = string.Concat((response.Entries ?? new StringPair[0]).Select(e => " " + e.Key + "=" + e.Value));
            string said = response.SectionDescription == "helmet" ? (helmetShown ? "Helmet shown" : "Helmet hidden") : response.SectionDescription + fields;
            Info(title + ": " + said);
        }

        // The HUD's commands: the action bar (pickupAction, dropAction, dropItemToHotbar; an item's use), abilities (cast,
        // cancelspellcast), the custom actions, the karma state, pets, the challenge window and the window positions.
        private bool HudCommand(string command, string[] args)
        {
            if (character == null)
            {
                return false;
            }
            lock (readyAt)
            {
                return ActionCommand(command, args);
            }
        }

        private bool ActionCommand(string command, string[] args)
        {
            int slot = args.Length > 3 && int.TryParse(args[3], out int given) ? given : 0;
            if (command == "pickupAction" && args.Length > 1 && args[0] == "hotbar")
            {
                // Taken off the bar; it goes back where it is dropped.
                character.Hotbar.Remove(slot);
                SendHotbar();
            }
            else if (command == "pickupAction")
            {
                Log("picked up " + string.Join(" ", args));
            }
            else if (command == "dropAction" && args.Length > 1)
            {
                if (slot > 0 && Abilities.Any(a => a.Key == args[1]))
                {
                    character.Hotbar[slot] = args[1];
                }
                SendHotbar();
            }
            else if (command == "dropItemToHotbar" && args.Length > 0 && int.TryParse(args[0], out int target))
            {
                // The item carried from a container goes on the slot and into the backpack, where its action finds it.
                ulong item = itemPlaces.FirstOrDefault(p => p.Value == character.ObjectId).Key;
                if (item != 0 && target > 0)
                {
                    character.Hotbar[target] = item.ToString();
                    MoveItem(item, character.BackpackId, new Vec3(0f, 0f, 0f));
                }
                SendHotbar();
            }
            else if (command == "use" && args.Length > 0 && ulong.TryParse(args[0], out ulong used) && IsItem(used))
            {
                Info("You use the " + ItemName(used) + ".");
            }
            else if (command == "cast" && args.Length > 0 && Abilities.Any(a => a.Key == args[0]))
            {
                Cast(Abilities.First(a => a.Key == args[0]));
            }
            else if (command == "targetObject")
            {
                // Followed by Watch.
            }
            else if (command == "cancelspellcast" && casting != null)
            {
                casting.Dispose();
                casting = null;
                SendValue("CancelProgress", true);
            }
            else if (command == "resetwindowpos")
            {
                SendValue("ResetWindowPositions", true);
                Info("Window positions reset.");
            }
            else if (command.StartsWith("customAction"))
            {
                Info("Custom action " + command.Substring("customAction".Length) + ".");
            }
            else if (command == "karmastate" && args.Length > 0)
            {
                character.KarmaState = args[0];
                Info("Your karma is now " + character.KarmaState + ".");
            }
            else if (command == "pets")
            {
                Info("You have no pets.");
            }
            else if (command == "challenge")
            {
                ToggleWindow("ChallengeWindow");
            }
            else
            {
                return false;
            }
            return true;
        }

        // An ability: refused while cooling down; else cast (a bar for its cast time), then its effect and cooldown.
        private void Cast((string Key, string Caption, int Cast, int Cooldown, int Damage) ability)
        {
            if (readyAt.TryGetValue(ability.Key, out DateTime ready) && ready > DateTime.UtcNow)
            {
                Info(ability.Caption + " is not ready.");
                return;
            }
            casting?.Dispose();
            if (ability.Cast > 0)
            {
                SendValue("Progress", ability.Caption + "|" + ability.Cast);
            }
            casting = new Timer(_ => CastDone(ability), null, ability.Cast * 1000, Timeout.Infinite);
        }

        // On the timer's thread: the connection may have closed since the cast began.
        private void CastDone((string Key, string Caption, int Cast, int Cooldown, int Damage) ability)
        {
            lock (readyAt)
            {
                try
                {
                    casting = null;
                    readyAt[ability.Key] = DateTime.UtcNow.AddSeconds(ability.Cooldown);
                    if (ability.Damage > 0 && targetId == VillagerId)
                    {
                        Hit(ability.Damage, "Your " + ability.Caption + " hits the Villager for " + ability.Damage + ".");
                    }
                    else
                    {
                        Info("You cast " + ability.Caption + ".");
                    }
                    SendHotbar();
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException)
                {
                    Log("cast ended after the connection closed");
                }
            }
        }

        // Follows the player's target and combat mode (other handlers answer these commands): combat with the villager
        // targeted is an attack.
        private void Watch(string command, string[] args)
        {
            lock (readyAt)
            {
                Follow(command, args);
            }
        }

        private void Follow(string command, string[] args)
        {
            bool attacking = inCombat && targetId == VillagerId;
            if (command == "targetObject")
            {
                targetId = args.Length > 0 && ulong.TryParse(args[0], out ulong id) ? id : 0;
            }
            else if (command == "toggleCombat")
            {
                inCombat = !inCombat;
            }
            if (!attacking && inCombat && targetId == VillagerId)
            {
                Hit(5, "You hit the Villager for 5.");
            }
        }

        // A hit on the villager: the number over its head (a combat chat line), the line in the chat window and its
        // health.
        private void Hit(int damage, string line)
        {
            villagerHealth = Math.Max(0, villagerHealth - damage);
            Send(AccountList.IncomingChatMessageName, new AccountList { Accounts = new[] { new PlayerAccount { Id = VillagerId, Username = "Villager", Key = "-" + damage, Value = "combat" } } });
            Send(ConfigEntry.SystemMessageName, new ConfigEntry { Key = line, Value = "combat" });
            Update(VillagerId, new ScriptEventsMessage { Events = new ScriptEvent[] { new RangedScriptEvent { EventName = "Health", Time = villagerHealth, MinRange = 100f } } });
        }

        private static string ItemName(ulong id) => Server.ChestContents.First(c => c.Id == id).Name;

        // The action bar as a named value, one slot a line: slot|key|category|caption|icon|command|cooldown ms|item id;
        // an item's key is Object, its category the item's id.
        private void SendHotbar()
        {
            IEnumerable<string> slots = character.Hotbar.OrderBy(s => s.Key).Select(s =>
            {
                if (ulong.TryParse(s.Value, out ulong item))
                {
                    return s.Key + "|Object|" + item + "|" + ItemName(item) + "|" + ItemName(item) + "|use " + item + "|0|" + item;
                }
                int cooldown = readyAt.TryGetValue(s.Value, out DateTime ready) ? Math.Max(0, (int)(ready - DateTime.UtcNow).TotalMilliseconds) : 0;
                return s.Key + "|" + s.Value + "|" + AbilityCategory + "|" + s.Value + "|" + s.Value + "|cast " + s.Value + "|" + cooldown + "|0";
            });
            SendValue("Hotbar", string.Join("\n", slots));
        }

        // The player's skills as named values: name|value|cap|experience|experience to the next point.
        private void SendSkills()
        {
            foreach ((string name, double value) in SkillList)
            {
                SendValue("Skill", name + "|" + value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "|100|25|100");
            }
        }
    }
}
