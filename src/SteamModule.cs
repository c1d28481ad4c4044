/*
 * Wraps Steamworks for a Unity scene. Start checks the native library, calls SteamAPI.Init, and
 * only on success sets the initialized flag and creates the transaction handler. Update then runs
 * SteamAPI.RunCallbacks each frame, and that is what delivers registered Callback handlers such as
 * the session-ticket response. The public DLC and overlay helpers do nothing or return false until
 * Init has succeeded. OnDestroy shuts Steam down only when this object is the cached instance and
 * Init had succeeded.
 */
using System;
using System.Text;
using UnityEngine;
using Steamworks;

public class SteamModule: MonoBehaviour
{

    /// <summary>
    /// On success, sessionData carries the hex ticket and error is empty; on failure, sessionData
    /// is empty and error holds the Steam result name.
    /// </summary>
    public delegate void AuthResultHandler(bool success, string sessionData, string error);

    public string AuthTicket
    {
        get { return m_AuthTicket; }
        private set { m_AuthTicket = value; }
    }

    /// <summary>
    /// Stays null unless Start completes a successful SteamAPI.Init.
    /// </summary>
    public SteamIapTransactionHandler StatusStore
    {
        get { return m_StatusStore; }
    }

    private static SteamModule m_Instance = null;
    /// <summary>
    /// Lazily caches the first SteamModule found in the scene and stays null if none exists; the
    /// cached instance clears it in OnDestroy.
    /// </summary>
    public static SteamModule Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<SteamModule>();
            }

            return m_Instance;
        }
    }
        


    private bool _initialized= false;
    private string m_AuthTicket = null;
    private SteamAPIWarningMessageHook_t m_Hook;
    private Callback<ValidateAuthTicketResponse_t> m_AuthTicketResponseCB;
    private Callback<GetAuthSessionTicketResponse_t> m_SessionTicketResponseCB;
    private SteamIapTransactionHandler m_StatusStore;
    /// <summary>
    /// Each GetAuthenticatedSteamAuthTicket call adds a handler and none are removed here, so every
    /// subscriber is invoked on each ticket response.
    /// </summary>
    private event AuthResultHandler OnAuthenticated;

    /// <summary>
    /// Runs from SteamAPI.RunCallbacks in Update after Steam answers GetAuthSessionTicket, and it
    /// reports the AuthTicket saved at request time rather than data from the callback.
    /// </summary>
    void OnGetAuthSessionTicketResponse(GetAuthSessionTicketResponse_t pCallback)
    {
        Debug.Log("OnGetAuthSessionTicketResponse: " + pCallback.m_eResult.ToString());

        // With no subscribers there is nothing to notify, and invoking a null event would throw.
        if (OnAuthenticated == null) return;

        if (pCallback.m_eResult == EResult.k_EResultOK)
        {
            OnAuthenticated(true, AuthTicket, "");
        }
        else
        {
            OnAuthenticated(false, "", pCallback.m_eResult.ToString());
        }
    }

    /// <summary>
    /// Both tests must pass before SteamAPI.Init is attempted; a failure is logged and Start stops,
    /// leaving the module uninitialized.
    /// </summary>
    private bool IsSteamworksValid()
    {
        // check if the dll is in place
        if (!Packsize.Test())
        {
            Debug.LogErrorFormat("SteamModule: Incorrect Steamworks version for platform: {0} ", 8.ToString());
            return false;
        }

        if (!DllCheck.Test())
        {
            Debug.LogError("SteamModule: DLL check failed!");
            return false;
        }

        return true;
    }

    void Start()
    {
        if (!IsSteamworksValid())
            return;

        // Every Steam-facing member below checks this flag, so a failed Init turns them into
        // no-ops or false.
        _initialized = SteamAPI.Init();
        if (!_initialized)
        {
            Debug.LogError("SteamModule: SteamAPI.Init() failed!");
            return;
        }
        m_StatusStore = new SteamIapTransactionHandler();
    }

    public string GetSteamAuthTicket()
    {
        // Steam writes the ticket into this 1024-byte buffer and reports the used length in
        // ticketSize.
        byte[] ticketArray = new byte[1024];
        uint ticketSize;
        HAuthTicket t = SteamUser.GetAuthSessionTicket(ticketArray, 1024, out ticketSize);

        // Only the ticketSize bytes Steam filled are hex-encoded, so the string holds just the real ticket.
        return BitConverter.ToString(ticketArray, 0, (int)ticketSize).Replace("-", string.Empty);
    }

    public void GetAuthenticatedSteamAuthTicket(AuthResultHandler OnAuthenticatedCb)
    {
        byte[] ticketArray = new byte[1024];
        uint ticketSize;
        HAuthTicket t = SteamUser.GetAuthSessionTicket(ticketArray, 1024, out ticketSize);

        // For example, ticket bytes 0A 1B FF become "0A-1B-FF" from BitConverter, then "0A1BFF"
        // once the dashes are removed.
        AuthTicket = BitConverter.ToString(ticketArray, 0, (int)ticketSize).Replace("-", string.Empty);

        OnAuthenticated += OnAuthenticatedCb;
        // The caller's handler is never invoked synchronously here; it fires later, when
        // RunCallbacks delivers the ticket response.
        m_SessionTicketResponseCB = Callback<GetAuthSessionTicketResponse_t>.Create(OnGetAuthSessionTicketResponse);
    }

    private void BeginSteamAuth()
    {
        byte[] ticketArray = new byte[1024];
        uint ticketSize;
        SteamUser.GetAuthSessionTicket(ticketArray, 1024, out ticketSize);

        Debug.LogFormat("Acquired SessionTicket {0}", ticketSize.ToString());

        string ticketString = BitConverter.ToString(ticketArray).Replace("-", "");
        Debug.LogFormat("Ticket: {0}", ticketString);

        m_AuthTicketResponseCB = Callback<ValidateAuthTicketResponse_t>.Create(OnAuthTicketResponse);

        // Validates the ticket against the local user's own Steam ID, and OnAuthTicketResponse
        // only logs the outcome.
        SteamUser.BeginAuthSession(ticketArray, (int)ticketSize, SteamUser.GetSteamID());
    }

    private void OnAuthTicketResponse(ValidateAuthTicketResponse_t pResponse)
    {
        Debug.Log("AuthTicketResponse: " + pResponse.m_eAuthSessionResponse.ToString());
    }

    private static void OnSteamAPIWarning(int hPipe, System.Text.StringBuilder pchMessage)
    {
        Debug.LogWarning(pchMessage);
    }

    //This should only ever actually be called once per run, unless the game crashes. If you need to "restart" SteamAPI
    //then call SteamAPI.Shutdown() and wait for a seconds before re-initializing.
    //See: https://partner.steamgames.com/doc/sdk/api#init
    void OnDestroy()
    {
        // A duplicate SteamModule being destroyed returns here and leaves the shared API running.
        if (m_Instance != this)
            return;

        //If SteamAPI initializes successfully then shut it down.
        m_Instance = null;
        // Without a successful Start, Shutdown, RunCallbacks and every Steam call below are skipped.
        if (!_initialized)
            return;

        Debug.Log("Shutting down SteamAPI.");
        SteamAPI.Shutdown();
    }

    void Update()
    {
        if (!_initialized)
        {
            return;
        }

        //This should be called once per frame regardless.
        //See: https://partner.steamgames.com/doc/sdk/api#SteamAPI_RunCallbacks
        SteamAPI.RunCallbacks();

    }

    //------------------------------------------OTHERS----------------------------------------------------------//

    public bool IsInitialized()
    {
        return _initialized;
    }

    public bool IsDLCInstalled(uint appID)
    {
        if (!_initialized)
            return false;    // this way the button will be disabled

        return SteamApps.BIsDlcInstalled((AppId_t)appID);
    }

    public void ShowWebOverlay(string url)
    {
        if (!_initialized)
            return;

        SteamFriends.ActivateGameOverlayToWebPage(url);
    }

    public void ShowDLCPurchaseOverlay(uint appID)
    {
        if (!_initialized)
            return;

        // Opens the Steam store page for appID with no extra store action flags.
        SteamFriends.ActivateGameOverlayToStore((AppId_t)appID, EOverlayToStoreFlag.k_EOverlayToStoreFlag_None);
    }
}
