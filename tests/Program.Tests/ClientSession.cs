using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The client run from its start (GameStart.Boot, the host's commands) against the stand-in server on a free
/// loopback port.
/// </summary>
sealed class ClientSession : IDisposable
{
    public const string Login = "/UI Root/LoginUI/";
    public readonly GameServer.Server Server;
    public readonly StringWriter Output = new StringWriter();

    readonly string dataFolder = Directory.CreateTempSubdirectory("client").FullName;

    public ClientSession(GameServer.ServerOptions options = null)
    {
        Server = GameServer.Server.Start(0, options);
        Restart();
    }

    /// <summary>
    /// Starts the client (again, as a second run would: the same data folder and server).
    /// </summary>
    public void Restart()
    {
        Application.Quit();
        EngineHost.Reset();
        EngineHost.DataFolder = dataFolder;
        GameStart.Boot("127.0.0.1:" + Server.Port);
        Until(() => GameObject.Find(Login + "Login/LoginButton") != null);
    }

    public void Do(params string[] commands)
    {
        foreach (string command in commands) GameStart.Execute(command, Output);
    }

    /// <summary>
    /// Runs frames until the condition holds, for at most the given time.
    /// </summary>
    public bool Until(Func<bool> condition, float seconds = 5f)
    {
        for (float waited = 0f; !condition(); waited += 0.05f)
        {
            if (waited > seconds) return false;
            GameStart.RunFrames(0.05f);
        }
        return true;
    }

    public string Screen()
    {
        var screen = new StringWriter();
        GameStart.Execute("screen", screen);
        return screen.ToString();
    }

    public bool Shows(string line) => Until(() => Screen().Contains(line));

    public bool Received(string route) => Until(() => Server.Received.Contains(route));

    /// <summary>
    /// Logs in with a new account and waits for the server list.
    /// </summary>
    public void LogIn(string account = "Alice")
    {
        Do("click " + Login + "Login/LoginButton");
        Until(() => GameObject.Find(Login + "Account") != null);
        Do("type " + Login + "Account/AccountName " + account, "click " + Login + "Account/CreateButton");
        Until(() => GameObject.Find(Login + "ServerList/Rows/0") != null);
    }

    public const string Hud = "/MapData/GameUI/HUD/";

    /// <summary>
    /// Logs in, launches the listed server and waits until the player's mobile is in the world.
    /// </summary>
    public LocalPlayer EnterWorld()
    {
        LogIn();
        return Launch();
    }

    /// <summary>
    /// Launches the listed server and waits until the player's mobile is in the world.
    /// </summary>
    public LocalPlayer Launch()
    {
        Do("click " + Login + "ServerList/Rows/0", "click " + Login + "ServerList/LaunchButton");
        Until(() => GameObjectSingleton<ApplicationController>.Instance.Player != null, 10f);
        return GameObjectSingleton<ApplicationController>.Instance.Player;
    }

    /// <summary>
    /// Starts the client again (a second run logs straight in), launches the listed server and waits for the player.
    /// </summary>
    public LocalPlayer EnterAgain()
    {
        Restart();
        Do("click " + Login + "Login/LoginButton");
        Until(() => GameObject.Find(Login + "ServerList/Rows/0") != null);
        return Launch();
    }

    public void Dispose()
    {
        Application.Quit();
        EngineHost.Reset();
        Server.Stop();
    }
}

/// <summary>
/// Standard output (where Debug writes) captured for a test, read under the writer's lock while other threads write.
/// </summary>
sealed class CapturedLog : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();
    readonly TextWriter writer;

    public CapturedLog()
    {
        writer = TextWriter.Synchronized(log);
        Console.SetOut(writer);
    }

    public string Text
    {
        get
        {
            lock (writer) return log.ToString();
        }
    }

    public void Dispose() => Console.SetOut(console);
}

/// <summary>
/// Tests whose jobs may log no error or exception (Debug writes to standard output, captured for each test).
/// </summary>
public abstract class ErrorFreeTests : IDisposable
{
    internal readonly CapturedLog log = new CapturedLog();

    public void Dispose()
    {
        log.Dispose();
        Assert.DoesNotContain("[Error]", log.Text);
    }
}
