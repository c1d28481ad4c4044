using System;
using System.IO;

/// <summary>
/// The patcher class
/// </summary >
public class PatcherFacade
{
    /// <summary>
    /// Every public member forwards to this one instance, so the callbacks set here and the
    /// operations started here always act on the same installer.
    /// </summary>
    private Installer PatcherInstance;

    public PatcherFacade()
    {
        PatcherInstance = new Installer();
    }

    public void SetOnIncreaseMainProgressBarAction(Action action)
    {
        PatcherInstance.OnStepCompleted = action;
    }

    public void SetOnIncreaseDetailProgressBarAction(Action action)
    {
        PatcherInstance.OnProgressAdvanced = action;
    }

    public void SetOnSetMainProgressBarAction(Action<int, int> action)
    {
        PatcherInstance.OnProgressBegin = action;
    }

    public void SetOnSetDetailProgressBarAction(Action<int, int> action)
    {
        PatcherInstance.OnProgressStep = action;
    }

    public void SetOnDownloadProgressAction(Action<long, long, int> action)
    {
        PatcherInstance.OnDownloadProgress = action;
    }

    public void SetOnDownloadCompletedAction(Action action)
    {
        PatcherInstance.OnDownloadCompleted = action;
    }

    public void SetOnTaskStartedAction(Action<string> action)
    {
        PatcherInstance.OnPhaseStarted = action;
    }

    public void SetOnTaskCompletedAction(Action<string> action)
    {
        PatcherInstance.OnPhaseCompleted = action;
    }

    public void SetOnFileProcessingAction(Action<string> action)
    {
        PatcherInstance.OnItemStarted = action;
    }

    public void SetPatchBuilderOnFileProcessedAction(Action<string> action)
    {
        PatcherInstance.OnFileProcessed = action;
    }

    public void SetOnLogAction(Action<string, string> action)
    {
        PatcherInstance.OnStatusChanged = action;
    }

    public void SetOnErrorAction(Action<string, string, Exception> action)
    {
        PatcherInstance.OnErrorOccurred = action;
    }

    public void SetOnFatalErrorAction(Action<string, string, Exception> action)
    {
        // This hook is kept apart from the one set by SetOnErrorAction; each setter replaces any
        // earlier callback for its event.
        PatcherInstance.OnError = action;
    }

    /// <summary>
    /// The variable containing the config settings
    /// </summary >
    public PatcherSettings Settings = new PatcherSettings();

    /// <summary>
    /// Creates a shortcut for the installation
    /// </summary>
    public OperationResult CreateShortcut(bool write = true)
    {
        // The shortcut target is looked up again on each call rather than cached, so it follows
        // whatever the installer currently reports.
        return PatcherInstance.InstallShortcut(GetInstallationPath(), write);
    }

    /// <summary>
    /// Repairs the installation
    /// </summary>
    public void Repair()
    {
        // Both flags are passed as false; callers cannot choose other repair options through this
        // class.
        PatcherInstance.Repair(false, false);
    }

    /// <summary>
    /// Checks the integrity of the installation
    /// </summary>
    public void CheckIntegrity()
    {
        PatcherInstance.CheckIntegrity();
    }

    /// <summary>
    /// Gathers the game path
    /// </summary>
    public string GetInstallationPath()
    {
        return PatcherInstance.GetInstallationPath();
    }

    /// <summary>
    /// Loads the patcher settings
    /// </summary>
    public void LoadSettings()
    {
        try
        {
            //if the file exists
            if (FileHelper.FileExists(PatcherConfig.ConfigFolderPath))
            {
                //Read the file as text
                String configXML = File.ReadAllText(PatcherConfig.ConfigFolderPath);
                //Decrypt the config file
                configXML = Cipher.Decrypt(configXML, PatcherConfig.PatchKey);
                //Deserialize the config Into the Settings Variable
                Settings = PatcherSettings.XmlDeserializeFromString<PatcherSettings>(configXML);
                // Runs only after a successful decrypt and deserialize, so the loaded values are
                // adjusted before anything reads Settings.
                Settings.OverrideSettings();
            }
            else
            {
                // Thrown only to reach the catch below, so a missing file is logged the same way
                // as a failed read, decrypt or parse.
                throw new FileNotFoundException("Config file cannot be loaded!", PatcherConfig.ConfigFolderPath);
            }
        }
        catch (Exception e)
        {
            // Errors are logged and swallowed, so Settings keeps its previous value, the defaults
            // on a first call, and callers get no signal of failure.
            Logger.Log(e.Message);
        }
    }

    /// <summary>
    /// Installs the patcher
    /// </summary>
    public OperationResult InstallPatcher()
    {
        return PatcherInstance.InstallPatcher(GetInstallationPath());
    }

    /// <summary>
    /// Installs the game
    /// </summary>
    public OperationResult Install()
    {
        return PatcherInstance.Install();
    }

    /// <summary>
    /// Gets whether an install is needed
    /// </summary>
    public bool IsToInstall()
    {
        return PatcherInstance.IsToInstall();
    }
}
