using System.Linq;
using UnityEngine;
using Xunit;

public class LoginTests
{
    const string Login = ClientSession.Login;

    [Fact]
    public void ANewAccountIsCreatedThenTheServerIsListed()
    {
        using var session = new ClientSession();
        session.Do("click " + Login + "Login/LoginButton");
        // With no account linked yet, the login stops at the account form.
        Assert.True(session.Shows(Login + "Account/Message: No account is linked"));
        session.Do("type " + Login + "Account/AccountName Alice", "click " + Login + "Account/CreateButton");
        Assert.True(session.Shows(Login + "ServerList/Rows/0/ServerName: Stand-in server"));
        Assert.Contains(Login + "ServerList/News/Label: Welcome to the stand-in server", session.Screen());
        // The created name becomes the user id used for later automatic logins.
        Assert.Equal("Alice", GameObjectSingleton<ApplicationController>.Instance.AutoUserId);
        Assert.Contains("Login.LoginCreateAccountForSteamID", session.Server.Received);
    }

    [Fact]
    public void TheServersAntiCheatChallengeAtLoginIsRelayedBackByTheClientsAntiCheat()
    {
        using var log = new CapturedLog();
        using var session = new ClientSession();
        session.EnterWorld();
        Assert.True(session.Received("Gameplay.EACMessage"));
        // Both parts must appear in the log: the answer itself, and that it carries the server's
        // challenge.
        Assert.True(session.Until(() => log.Text.Contains("anti-cheat answer") && log.Text.Contains("(the challenge, relayed)")));
    }

    [Fact]
    public void AServerRowIsHighlightedWhileThePointerIsOnItAndWhileItIsSelected()
    {
        using var session = new ClientSession();
        session.LogIn();
        // The Hover child exists only while a row is highlighted.
        Assert.Null(GameObject.Find(Login + "ServerList/Rows/0/Hover"));
        session.Do("move " + Login + "ServerList/Rows/0");
        Assert.True(session.Shows(Login + "ServerList/Rows/0/Hover: [sprite RowHighlight]"));
        session.Do("move 100 100");
        // Polled, because the highlight may take a frame to go.
        Assert.True(session.Until(() => GameObject.Find(Login + "ServerList/Rows/0/Hover") == null));
        session.Do("click " + Login + "ServerList/Rows/0");
        Assert.True(session.Shows(Login + "ServerList/Rows/0/Hover: [sprite RowHighlight]"));
    }

    [Fact]
    public void ASecondRunOnTheSameDataFolderLogsStraightIn()
    {
        using var session = new ClientSession();
        session.LogIn("Bob");
        // Restart keeps the data folder, so the stored account is reused.
        session.Restart();
        session.Do("click " + Login + "Login/LoginButton");
        Assert.True(session.Shows(Login + "ServerList/Rows/0/Players: LOW"));
        Assert.Equal("Bob", GameObjectSingleton<ApplicationController>.Instance.AutoUserId);
        // Across both runs the create-account message was sent exactly once.
        Assert.Single(session.Server.Received, "Login.LoginCreateAccountForSteamID");
    }

    [Fact]
    public void ARefusedLoginShowsTheReasonAndATryAgainConnectsAnew()
    {
        using var session = new ClientSession(new GameServer.ServerOptions { RefuseLogin = "Banned for testing" });
        session.Do("click " + Login + "Login/LoginButton");
        Assert.True(session.Shows(Login + "Login/Status: Banned for testing"));
        session.Do("click " + Login + "Login/LoginButton");
        // The second click must open a fresh connection, shown by a second handshake.
        Assert.True(session.Until(() => session.Server.Received.Count(r => r == "Login.LoginHandshake") == 2));
    }

    [Fact]
    public void AFailedLinkShowsWhyAndTheAccountFormStays()
    {
        using var session = new ClientSession();
        session.Do("click " + Login + "Login/LoginButton");
        Assert.True(session.Until(() => GameObject.Find(Login + "Account") != null));
        session.Do("type " + Login + "Account/AccountName Nobody", "click " + Login + "Account/LinkButton");
        Assert.True(session.Shows(Login + "Account/Message: No account named Nobody"));
    }

    [Fact]
    public void QueueAndWaitMessagesReachTheirDialogs()
    {
        using var session = new ClientSession(new GameServer.ServerOptions { Queue = 3 });
        session.Do("click " + Login + "Login/LoginButton");
        // With Queue = 3 the client stands last of three.
        Assert.True(session.Shows(Login + "QueueDialog/Position: Position: 3 / 3"));
        Assert.True(session.Shows(Login + "WaitDialog/Message: Waiting in the login queue"));
        session.Do("click " + Login + "QueueDialog/LeaveButton");
        Assert.Null(GameObject.Find(Login + "QueueDialog"));
        // Leaving the queue closes its dialog and returns to the login button.
        Assert.NotNull(GameObject.Find(Login + "Login/LoginButton"));
    }

    [Fact]
    public void LaunchingTheListedServerOpensTheGameplayLinkAndPicksACharacter()
    {
        using var session = new ClientSession();
        session.LogIn();
        session.Do("click " + Login + "ServerList/Rows/0", "click " + Login + "ServerList/LaunchButton");
        Assert.True(session.Received("Login.ServerSelected"));
        Assert.True(session.Received("SharedClient.LoginMessage"));
        Assert.True(session.Received("SharedClient.CreateCharacter"));
        Assert.True(session.Received("SharedClient.SelectCharacter"));
    }

    [Fact]
    public void ATypedAddressWithoutAPortGetsTheDefaultPortAndARefusalShowsOnTheLoginScreen()
    {
        using var session = new ClientSession();
        session.LogIn();
        session.Do("type " + Login + "ServerList/Address 10.0.0.9", "click " + Login + "ServerList/ConnectButton");
        // The port 3000 is added only for connecting. The preference keeps the address as typed.
        Assert.True(session.Shows(Login + "Login/Status: Unknown server 10.0.0.9:3000"));
        Assert.Equal("10.0.0.9", PlayerPrefs.GetString("customConnectStr"));
    }

    [Fact]
    public void LabelsShowTheLocalizedTextOfTheDataFoldersTable()
    {
        using var session = new ClientSession();
        System.IO.Directory.CreateDirectory(Application.dataPath);
        // First column is the key, the English column is the text. Tokens with no row stay as
        // written.
        System.IO.File.WriteAllText(Application.dataPath + "/Localization.csv", "KEY,English\nGreeting,Hello there\n");
        var label = new GameObject("Label").AddComponent<UILabel>();
        label.text = "[$Greeting]! [$Unknown]";
        Assert.Equal("Hello there! [$Unknown]", label.processedText);
    }

    [Fact]
    public void TheIntroLeadsToTheLoginSceneWhoseTermsShowUntilAccepted()
    {
        using var session = new ClientSession();
        Assert.Equal("Login", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("/UI Root/EULAPanel"));
        session.Do("click /UI Root/EULAPanel/AcceptButton");
        Assert.Null(GameObject.Find("/UI Root/EULAPanel"));
        // Loading the login scene again must not bring the terms back once they are accepted.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Login");
        Assert.True(session.Until(() => GameObject.Find(Login + "Login/LoginButton") != null));
        // Gives the reloaded scene a moment to start before checking that the panel stays away.
        session.Do("wait 0.1");
        Assert.Null(GameObject.Find("/UI Root/EULAPanel"));
    }
}
