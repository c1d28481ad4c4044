// Stand-in for Steamworks.NET as a sign-in and billing stand-in: no Steam client runs; the user is one SteamID kept in the data folder; a ticket is the caller's SteamID (8 bytes, little-endian) then random bytes, callbacks are queued and delivered by RunCallbacks, and ownership, DLC and microtransactions answer "not owned / unpaid".
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Steamworks
{
    public enum EResult
    {
        k_EResultOK = 1
    }

    public enum EAuthSessionResponse
    {
        k_EAuthSessionResponseOK = 0
    }

    public enum EBeginAuthSessionResult
    {
        k_EBeginAuthSessionResultOK = 0
    }

    public enum EOverlayToStoreFlag
    {
        k_EOverlayToStoreFlag_None = 0
    }

    public delegate void SteamAPIWarningMessageHook_t(int nSeverity, StringBuilder pchDebugText);

    public struct AppId_t
    {
        public uint m_AppId;

        public AppId_t(uint value)
        {
            m_AppId = value;
        }

        public static explicit operator AppId_t(uint value)
        {
            return new AppId_t(value);
        }
    }

    public struct HAuthTicket
    {
        public uint m_HAuthTicket;
    }

    public struct CSteamID
    {
        public ulong m_SteamID;

        public CSteamID(ulong id)
        {
            m_SteamID = id;
        }

        public override string ToString()
        {
            return m_SteamID.ToString();
        }
    }

    public struct GetAuthSessionTicketResponse_t
    {
        public HAuthTicket m_hAuthTicket;
        public EResult m_eResult;
    }

    public struct ValidateAuthTicketResponse_t
    {
        public CSteamID m_SteamID;
        public EAuthSessionResponse m_eAuthSessionResponse;
    }

    public struct MicroTxnAuthorizationResponse_t
    {
        public ulong m_ulOrderID;
        public byte m_bAuthorized;
    }

    // Handlers registered with Create stay registered, as Steamworks.NET's dispatcher keeps them.
    public sealed class Callback<T> where T : struct
    {
        private Callback()
        {
        }

        public static Callback<T> Create(Action<T> handler)
        {
            SteamAPI.Register(typeof(T), value => handler((T)value));
            return new Callback<T>();
        }
    }

    public static class SteamAPI
    {
        private static readonly Dictionary<Type, List<Action<object>>> handlers = new Dictionary<Type, List<Action<object>>>();
        private static readonly Queue<object> pending = new Queue<object>();

        public static bool Init()
        {
            return true;
        }

        public static void Shutdown()
        {
            lock (pending)
            {
                pending.Clear();
            }
        }

        public static void RunCallbacks()
        {
            while (true)
            {
                object item;
                List<Action<object>> list;
                lock (pending)
                {
                    if (pending.Count == 0)
                    {
                        return;
                    }
                    item = pending.Dequeue();
                    if (!handlers.TryGetValue(item.GetType(), out list))
                    {
                        continue;
                    }
                    list = new List<Action<object>>(list);
                }
                foreach (Action<object> handler in list)
                {
                    handler(item);
                }
            }
        }

        internal static void Register(Type type, Action<object> handler)
        {
            lock (pending)
            {
                if (!handlers.TryGetValue(type, out List<Action<object>> list))
                {
                    handlers[type] = list = new List<Action<object>>();
                }
                list.Add(handler);
            }
        }

        internal static void Post(object callback)
        {
            lock (pending)
            {
                pending.Enqueue(callback);
            }
        }
    }

    public static class SteamUser
    {
        private static uint lastTicket;

        // One machine is one Steam user: the ID drawn on the first run is kept in the data folder.
        public static CSteamID GetSteamID()
        {
            string file = Path.Combine(UnityEngine.Application.persistentDataPath, "SteamUser.txt");
            if (!File.Exists(file) || !ulong.TryParse(File.ReadAllText(file), out ulong id))
            {
                id = 76561197960265728UL + (ulong)RandomNumberGenerator.GetInt32(1, int.MaxValue);
                File.WriteAllText(file, id.ToString());
            }
            return new CSteamID(id);
        }

        public static HAuthTicket GetAuthSessionTicket(byte[] pTicket, int cbMaxTicket, out uint pcbTicket)
        {
            int size = Math.Min(Math.Min(cbMaxTicket, pTicket.Length), 240);
            RandomNumberGenerator.Fill(new Span<byte>(pTicket, 0, size));
            BinaryPrimitives.TryWriteUInt64LittleEndian(new Span<byte>(pTicket, 0, size), GetSteamID().m_SteamID);
            pcbTicket = (uint)size;
            HAuthTicket ticket = new HAuthTicket { m_HAuthTicket = ++lastTicket };
            SteamAPI.Post(new GetAuthSessionTicketResponse_t { m_hAuthTicket = ticket, m_eResult = EResult.k_EResultOK });
            return ticket;
        }

        public static EBeginAuthSessionResult BeginAuthSession(byte[] pAuthTicket, int cbAuthTicket, CSteamID steamID)
        {
            SteamAPI.Post(new ValidateAuthTicketResponse_t { m_SteamID = steamID, m_eAuthSessionResponse = EAuthSessionResponse.k_EAuthSessionResponseOK });
            return EBeginAuthSessionResult.k_EBeginAuthSessionResultOK;
        }
    }

    public static class SteamApps
    {
        public static bool BIsDlcInstalled(AppId_t appID)
        {
            return false;
        }
    }

    public static class SteamFriends
    {
        public static void ActivateGameOverlayToWebPage(string pchURL)
        {
            UnityEngine.Debug.Log("Steam overlay (not shown): " + pchURL);
        }

        public static void ActivateGameOverlayToStore(AppId_t nAppID, EOverlayToStoreFlag eFlag)
        {
            UnityEngine.Debug.Log("Steam store overlay (not shown): " + nAppID.m_AppId);
        }
    }

    public static class Packsize
    {
        public static bool Test()
        {
            return true;
        }
    }

    public static class DllCheck
    {
        public static bool Test()
        {
            return true;
        }
    }
}
