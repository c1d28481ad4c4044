using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The login screen: starts the Steam login, asks for an account name when the server knows none, shows the server
/// list with the servers' news, the queue and the errors, and hands the character list to the object manager's pick.
/// </summary>
public class LoginUI : MonoBehaviour
{
    public UILabel CharacterServerNameLabel;
    public GameObject LoginPanel;
    public UILabel StatusLabel;
    public GameObject AccountPanel;
    public UIInput AccountNameInput;
    public UIInput LinkTokenInput;
    public UILabel AccountMessageLabel;
    public ServerListWidget ServerList;
    public LoginQueueDialog QueueDialog;
    public LoginWaitDialog WaitDialog;
    /// <summary>
    /// The character list comes while no object manager exists yet; the prefab's holds the pick.
    /// </summary>
    public ClientObjectManager ClientObjectManagerPrefab;

    private void Start()
    {
        ApplicationController app = GameObjectSingleton<ApplicationController>.Instance;
        app.ErrorCallback = OnLoginError;
        // The controller hands a successful login to this callback.
        app.DisconnectCallback = OnLoggedIn;
        app.LoginCreateOrLinkAccountCallback = OnCreateOrLinkAccount;
        app.SceneLoadCallback = OnCreateOrLinkAccountFailure;
        app.ServerListUpdateCallback = OnServerListUpdate;
        app.LoginQueueCallback = QueueDialog.OnLoginQueueUpdate;
        app.LoginWaitCallback = WaitDialog.OnLoginWaitUpdate;
        app.ConnectCallback = ClientObjectManagerPrefab.OnCharSelect;
        ShowPanel(LoginPanel);
    }

    private void ShowPanel(GameObject panel)
    {
        LoginPanel.SetActive(panel == LoginPanel);
        AccountPanel.SetActive(panel == AccountPanel);
        ServerList.gameObject.SetActive(panel == ServerList.gameObject);
        QueueDialog.gameObject.SetActive(false);
        WaitDialog.gameObject.SetActive(false);
    }

    private void OnLoginClicked(GameObject button)
    {
        StatusLabel.text = "Connecting...";
        GameObjectSingleton<ApplicationController>.Instance.ConnectToSteam();
    }

    private void OnCreateAccountClicked(GameObject button)
    {
        GameObjectSingleton<ApplicationController>.Instance.CreateAccount(AccountNameInput.value);
    }

    private void OnLinkAccountClicked(GameObject button)
    {
        GameObjectSingleton<ApplicationController>.Instance.LinkAccount(AccountNameInput.value, LinkTokenInput.value);
    }

    private void OnLoggedIn(string userName, string sessionToken)
    {
        StatusLabel.text = "Logged in as " + userName;
        ShowPanel(ServerList.gameObject);
    }

    /// <summary>
    /// The list, and above it the news: the message of the day the servers carry (the first that has one).
    /// </summary>
    private void OnServerListUpdate(List<ApplicationController.ServerEntry> entries)
    {
        ServerList.OnServerListUpdate(entries);
        ServerList.SetNews(entries.Select(entry => entry.Motd).FirstOrDefault(motd => !string.IsNullOrEmpty(motd)));
    }

    private void OnCreateOrLinkAccount()
    {
        AccountMessageLabel.text = "No account is linked to this Steam login: create one or link an existing one.";
        ShowPanel(AccountPanel);
    }

    private void OnCreateOrLinkAccountFailure(string message)
    {
        AccountMessageLabel.text = message;
    }

    private void OnLoginError(string message, string source)
    {
        StatusLabel.text = message;
        ShowPanel(LoginPanel);
    }

    /// <summary>
    /// Leaves the login, the queue or the wait: the connection closes and the login panel comes back.
    /// </summary>
    public void OnBackClicked(GameObject sender)
    {
        GameObjectSingleton<ApplicationController>.Instance.ShutdownNetwork();
        StatusLabel.text = "";
        ShowPanel(LoginPanel);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
