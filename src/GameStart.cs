using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: does what the boot scene would (the first objects and the prefabs the code loads by Resources path),
/// then runs the engine's frame loop with the host's commands read one a line from standard input.
/// </summary>
public static class GameStart
{
    const float FrameTime = 1f / 60f;

    public static int Main(string[] args)
    {
        string login = null;
        string data = null;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--login") login = args[++i];
            else if (args[i] == "--data") data = args[++i];
        }
        if (login == null || login.IndexOf(':') < 0)
        {
            Console.Error.WriteLine("usage: --login HOST:PORT [--data DIR]");
            return 2;
        }
        EngineHost.DataFolder = Path.GetFullPath(data ?? "data");
        Directory.CreateDirectory(EngineHost.DataFolder);
        Boot(login);
        return RunHost(Console.In, Console.Out);
    }

    /// <summary>
    /// The boot scene: what the game finds at start, pointed at the login server HOST:PORT.
    /// </summary>
    public static void Boot(string login)
    {
        EngineHost.ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        int colon = login.LastIndexOf(':');
        BootScene.Build(login.Substring(0, colon), int.Parse(login.Substring(colon + 1), CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Runs frames in real time, carrying out each command between two frames, until quit, end of input or the game
    /// quits itself.
    /// </summary>
    public static int RunHost(TextReader input, TextWriter output)
    {
        var commands = new Queue<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                lock (commands) commands.Enqueue(line);
            }
            lock (commands) commands.Enqueue("quit");
        });
        reader.IsBackground = true;
        reader.Start();
        while (!EngineHost.QuitRequested)
        {
            string command = null;
            lock (commands)
            {
                if (commands.Count > 0) command = commands.Dequeue();
            }
            if (command == null)
            {
                RunFrames(FrameTime);
            }
            else if (!Execute(command, output))
            {
                break;
            }
        }
        return EngineHost.ExitCode;
    }

    /// <summary>
    /// One host command: click PATH, type PATH TEXT, key KEYCODE, move X Y, move PATH [DX DY], hold KEYCODE,
    /// release KEYCODE, wheel DELTA, wait SECONDS, screen, quit.
    /// </summary>
    public static bool Execute(string command, TextWriter output)
    {
        command = command.Trim();
        string[] parts = command.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return true;
        string rest = parts.Length > 1 ? parts[1] : "";
        switch (parts[0])
        {
            case "click":
                if (Target(rest, output) is GameObject clicked) UICamera.HostClick(clicked);
                break;
            case "type":
                // Paths may hold spaces: the longest leading part that names an active object is the path.
                int split = rest.Length;
                while (split > 0 && Find(rest.Substring(0, split)) == null) split = rest.LastIndexOf(' ', split - 1);
                if (Target(split > 0 ? rest.Substring(0, split) : rest, output) is GameObject typed) UICamera.HostType(typed, split > 0 && split < rest.Length ? rest.Substring(split + 1) : "");
                break;
            case "key":
                if (Enum.TryParse(rest, true, out KeyCode key))
                {
                    EngineHost.PressKey(key);
                    UICamera.HostKey(key);
                    // A press is down for one frame and up the next, both within the command: the game acts on
                    // either edge (the chat sends on the release), and a later command must not land in between.
                    RunFrames(FrameTime);
                }
                else output.WriteLine("no such key: " + command);
                break;
            case "move":
                Move(rest, output);
                break;
            case "hold":
            case "release":
                // The mouse buttons are keys too: Mouse0 (left), Mouse1 (right), Mouse2 (middle).
                if (Enum.TryParse(rest, true, out KeyCode held)) EngineHost.SetKey(held, parts[0] == "hold");
                else output.WriteLine("no such key: " + command);
                break;
            case "wheel":
                EngineHost.Scroll(float.Parse(rest, CultureInfo.InvariantCulture));
                break;
            case "wait":
                RunFrames(rest.Length > 0 ? float.Parse(rest, CultureInfo.InvariantCulture) : 1f);
                return true;
            case "screen":
                PrintScreen(output);
                return true;
            case "quit":
                Application.Quit();
                return false;
            default:
                output.WriteLine("unknown command: " + command);
                return true;
        }
        RunFrames(FrameTime);
        return true;
    }

    static GameObject Target(string path, TextWriter output)
    {
        GameObject go = path.Length > 0 ? Find(path) : null;
        if (go == null) output.WriteLine("no active object at " + path);
        return go;
    }

    /// <summary>
    /// The active object at a hierarchy path, as GameObject.Find reads it; a part "Name[N]" is the Nth (from 0) of the
    /// active siblings of that name.
    /// </summary>
    static GameObject Find(string path)
    {
        if (path.IndexOf('[') < 0) return GameObject.Find(path);
        var candidates = new List<Transform>();
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            if (path[0] != '/' || go.transform.parent == null) candidates.Add(go.transform);
        }
        return Find(candidates, path.Trim('/').Split('/'), 0);
    }

    static GameObject Find(IEnumerable<Transform> candidates, string[] parts, int depth)
    {
        string name = parts[depth];
        int open = name.LastIndexOf('['), index = -1, seen = 0;
        if (open > 0 && name.EndsWith("]") && int.TryParse(name.Substring(open + 1, name.Length - open - 2), out index)) name = name.Substring(0, open);
        else index = -1;
        foreach (Transform t in candidates)
        {
            if (t.name != name || !t.gameObject.activeInHierarchy || (index >= 0 && seen++ != index)) continue;
            GameObject found = depth == parts.Length - 1 ? t.gameObject : Find(t.Cast<Transform>(), parts, depth + 1);
            if (found != null || index >= 0) return found;
        }
        return null;
    }

    /// <summary>
    /// Moves the pointer to screen coordinates X Y (pixels from the bottom left), or onto the object at PATH (a world
    /// object as the main camera shows it, a widget at its centre), DX DY pixels beside it if given, and prints where.
    /// </summary>
    static void Move(string rest, TextWriter output)
    {
        string[] words = rest.Split(' ');
        string path = rest;
        var offset = Vector3.zero;
        if (words.Length >= 2 && Find(rest) == null && float.TryParse(words[words.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
        {
            offset = new Vector3(x, y, 0f);
            path = string.Join(" ", words, 0, words.Length - 2);
        }
        if (path.Length == 0)
        {
            EngineHost.MoveMouse(offset, null);
        }
        else if (Target(path, output) is GameObject go)
        {
            if (EngineHost.ScreenPointOf(go, out Vector3 point))
            {
                EngineHost.MoveMouse(point + offset, go);
                output.WriteLine(FormattableString.Invariant($"pointer {point.x + offset.x:0} {point.y + offset.y:0}"));
            }
            else output.WriteLine("no camera shows " + path);
        }
    }

    /// <summary>
    /// Steps frames until the given time has passed on the wall clock, as the game's network needs real time.
    /// </summary>
    public static void RunFrames(float seconds)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        double last = 0;
        do
        {
            Thread.Sleep(Math.Max(0, (int)((last + FrameTime - clock.Elapsed.TotalSeconds) * 1000)));
            double now = clock.Elapsed.TotalSeconds;
            EngineHost.Step((float)Math.Min(now - last, 0.1));
            last = now;
        }
        while (last < seconds && !EngineHost.QuitRequested);
    }

    /// <summary>
    /// Prints the text of every active label with its hierarchy path.
    /// </summary>
    static void PrintScreen(TextWriter output)
    {
        var lines = new List<string>();
        void Add(Component shown, string text)
        {
            string path = "";
            for (Transform t = shown.transform; t != null; t = t.parent) path = "/" + t.name + path;
            lines.Add(path + ": " + text);
        }
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
        {
            if (label.enabled && !string.IsNullOrEmpty(label.text)) Add(label, label.processedText.Replace("\n", "\\n"));
        }
        // What shows without text: a window's or the menu bar's place, a bar's fill, a sprite's name, a texture's name (a rendered view's size).
        foreach (FloatingPanel panel in UnityEngine.Object.FindObjectsOfType<FloatingPanel>())
        {
            Add(panel, "[window at " + panel.transform.localPosition.x + "," + panel.transform.localPosition.y + "]");
        }
        foreach (ButtonBar bar in UnityEngine.Object.FindObjectsOfType<ButtonBar>())
        {
            Add(bar, "[bar at " + bar.transform.localPosition.x + "," + bar.transform.localPosition.y + "]");
        }
        foreach (UISlider bar in UnityEngine.Object.FindObjectsOfType<UISlider>())
        {
            if (bar.enabled && !(bar is UIScrollBar)) Add(bar, "[" + Mathf.RoundToInt(bar.value * 100f) + "%]");
        }
        foreach (UISprite sprite in UnityEngine.Object.FindObjectsOfType<UISprite>())
        {
            if (sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName)) Add(sprite, "[sprite " + sprite.spriteName + "]");
        }
        foreach (UITexture texture in UnityEngine.Object.FindObjectsOfType<UITexture>())
        {
            Texture shown = texture.mainTexture != null ? texture.mainTexture : texture.material != null ? texture.material.mainTexture : null;
            if (texture.enabled && shown != null) Add(texture, "[texture " + (shown.name != "" ? shown.name : shown.width + "x" + shown.height) + "]");
        }
        lines.Sort(StringComparer.Ordinal);
        foreach (string line in lines) output.WriteLine(line);
        output.WriteLine("--");
    }
}
