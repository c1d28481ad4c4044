// Stand-in for the patcher asset's configuration (renamed): plain defaults under the data folder; URLs are settings.
using System.IO;
using UnityEngine;

public static class PatcherConfig
{
    public static char ArrowChar = '>';
    public static bool ShowLaunchButton = true;
    public static bool EnableLogging = false;
    public static string AppDataFolderPath = Path.Combine(Application.persistentDataPath, "Patcher");
    public static string GameRoot = Path.Combine(Application.persistentDataPath, "Game");
    public static string VersionFolderPath = Path.Combine(GameRoot, "version");
    public static string ConfigFolderPath = Path.Combine(AppDataFolderPath, "config.xml");
    // Where the build index and files are fetched from: a URL or a folder path ending in a separator.
    public static string BuildsUrl = Path.Combine(Application.persistentDataPath, "Builds") + "/";
    public static string PatcherUrl = Path.Combine(Application.persistentDataPath, "PatcherBuilds") + "/";
    public static string BuildExePath = "Game";
    public static string PatchExeName = "Patcher";
    public static string PatchKey = "patcher";
}
