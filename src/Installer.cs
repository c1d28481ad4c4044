/*
 * Installs, repairs and checks an application against a remote build server, and reports each
 * stage through callbacks the caller sets. Install and Repair both download a newline-separated
 * builds index and sort it into Builds in descending CompareTo order. They then download a
 * per-build .bix list whose entries pair a relative path with a SHA1 hash, and download each
 * listed file only when it is missing or its hash differs. The version file is written after the
 * listed files, and IsToInstall looks for a version file to choose between a fresh install and a
 * repair. All downloads share one FileDownloader that is created on first use.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal class Installer
{
	/// <summary>
	/// Runs a full install only when IsToInstall finds no version file. It announces a two-step
	/// progress range; one step is completed here and the other inside InstallLatestBuild, after
	/// the builds index is downloaded. The phase-completed message is sent whether or not a build
	/// was installed, so callers must check the returned result.
	/// </summary>
	public OperationResult Install()
	{
		if (this.IsToInstall())
		{
			this.OnPhaseStarted.Invoke("Installation started!");
			this.OnProgressBegin.Invoke(0, 2);
			string installPath = this.GetInstallationPath();
			FileHelper.CreateDirectory(installPath);
			bool installed = this.InstallLatestBuild(installPath);
			this.OnStepCompleted.Invoke();
			this.OnPhaseCompleted.Invoke("Installation completed!");
			if (installed)
			{
				return OperationResult.SUCCESS;
			}
			return OperationResult.FAILED;
		}
		else
		{
			this.OnStatusChanged.Invoke("Done!", "The application is already installed!");
			return OperationResult.NOT_NEEDED;
		}
	}

	/// <summary>
	/// The file checked depends on ShowLaunchButton, which also decides the install folder in
	/// GetInstallationPath. When the flag is off, the checked file is the same "version" file that
	/// InstallLatestBuild writes into AppDataFolderPath.
	/// </summary>
	public bool IsToInstall()
	{
		if (PatcherConfig.ShowLaunchButton)
		{
			return !FileHelper.FileExists(PatcherConfig.VersionFolderPath);
		}
		return !FileHelper.FileExists(Path.Combine(PatcherConfig.AppDataFolderPath, "version"));
	}

	/// <summary>
	/// Relays the downloader's completion event to OnDownloadCompleted.
	/// </summary>
	private void downloader_Completed(object sender, EventArgs e)
	{
		this.OnDownloadCompleted.Invoke();
	}

	/// <summary>
	/// Every callback starts as an empty delegate, so the Invoke calls throughout the class never
	/// need a null check, even when the caller leaves callbacks unset. Callers replace these fields
	/// to receive updates.
	/// </summary>
	public Installer()
	{
		this.Builds = new List<BuildVersion>();
		this.OnFileProcessed = delegate(string fileName)
		{
		};
		this.OnItemStarted = delegate(string name)
		{
		};
		this.OnStatusChanged = delegate(string title, string message)
		{
		};
		this.OnErrorOccurred = delegate(string title, string message, Exception error)
		{
		};
		this.OnError = delegate(string title, string message, Exception error)
		{
		};
		this.OnPhaseStarted = delegate(string phase)
		{
		};
		this.OnPhaseCompleted = delegate(string phase)
		{
		};
		this.OnProgressBegin = delegate(int start, int count)
		{
		};
		this.OnProgressStep = delegate(int start, int count)
		{
		};
		this.OnStepCompleted = delegate()
		{
		};
		this.OnProgressAdvanced = delegate()
		{
		};
		this.OnDownloadProgress = delegate(long received, long total, int percentage)
		{
		};
		this.OnDownloadCompleted = delegate()
		{
		};
	}

	/// <summary>
	/// Turns the builds index into BuildVersion entries. A null index and an empty index are
	/// reported with different messages, and both return false so callers stop. Lines are split on
	/// '\n' with any '\r' removed, so both LF and CRLF files parse. Entries are appended to Builds
	/// without clearing it first.
	/// </summary>
	private bool ProcessBuildsIndex(string indexContent)
	{
		if (indexContent == null)
		{
			this.OnStatusChanged.Invoke("Can't find index file!", "Can't proceed with installation cause of missing build index file!");
			return false;
		}
		if (indexContent == string.Empty)
		{
			this.OnStatusChanged.Invoke("No builds available!", "There are no remote builds to install!");
			return false;
		}
		foreach (string line in indexContent.Split(new char[]
		{
			'\n'
		}))
		{
			if (!(line == ""))
			{
				this.Builds.Add(new BuildVersion(line.Replace("\r", "").Replace("\n", "")));
			}
		}
		// The comparison arguments are swapped to sort in descending order. InstallLatestBuild
		// relies on this, because it tries builds in list order and stops at the first one that
		// installs.
		this.Builds.Sort((first, second) => second.CompareTo(first));
		return true;
	}

	/// <summary>
	/// Parses a per-build .bix file into raw "path&lt;ArrowChar&gt;hash" lines. It returns null,
	/// not an empty list, when the content is missing or empty, and callers treat null as "skip
	/// this build".
	/// </summary>
	private List<string> ProcessBuildIndex(string indexContent)
	{
		List<string> list = new List<string>();
		if (indexContent == null)
		{
			this.OnStatusChanged.Invoke("Can't find specific index file!", "Can't proceed with installation cause of missing build specific index file!");
			return null;
		}
		if (indexContent == string.Empty)
		{
			this.OnStatusChanged.Invoke("No files available!", "There are no remote builds files to install!");
			return null;
		}
		foreach (string line in indexContent.Split(new char[]
		{
			'\n'
		}))
		{
			if (!(line == ""))
			{
				list.Add(line.Replace("\r", ""));
			}
		}
		return list;
	}

	/// <summary>
	/// Checks an existing install against the build that matches the local version file. Files
	/// whose hash differs are downloaded again, and missing files are fetched. The five progress
	/// steps announced below match the five OnStepCompleted calls on the success path.
	/// </summary>
	public void Repair(bool createShortcut = false, bool quiet = false)
	{
		this.OnStatusChanged.Invoke("Checking...", "Checking for remote service!");
		if (!Formatting.IsRemoteServiceAvailable(PatcherConfig.BuildsUrl + "index"))
		{
			this.OnError.Invoke("Error!", "No remote service is responding! Try again!", new Exception("No remote service is responding! Try again!"));
			return;
		}
		this.OnProgressBegin.Invoke(0, 5);
		string installPath = this.GetInstallationPath();
		this.OnStatusChanged.Invoke("Downloading file...", "Downloading index file for repair process!");
		string buildsIndex = FileHelper.DownloadFileToString(PatcherConfig.BuildsUrl + "index");
		this.OnStepCompleted.Invoke();
		if (!this.ProcessBuildsIndex(buildsIndex))
		{
			return;
		}
		this.OnStatusChanged.Invoke("Checking current version...", "");
		string versionText = this.GetCurrentVersion();
		BuildVersion currentVersion = null;
		if (versionText != null)
		{
			currentVersion = new BuildVersion(versionText);
		}
		this.OnStepCompleted.Invoke();
		if (currentVersion == null)
		{
			this.OnStatusChanged.Invoke("Warning...", "No current version found, starting installation!");
			this.Install();
			return;
		}
		BuildVersion matchingBuild = null;
		// Equals is used here, not CompareTo, so only an exact version match qualifies. An
		// installed version that is missing from the remote index aborts the repair.
		foreach (BuildVersion build in this.Builds)
		{
			if (build.Equals(currentVersion))
			{
				matchingBuild = build;
				break;
			}
		}
		this.OnStepCompleted.Invoke();
		if (matchingBuild == null)
		{
			this.OnStatusChanged.Invoke("Warning...", "No remote builds available for your current version: aborting repair process...");
			return;
		}
		string buildString = matchingBuild.ToString();
		try
		{
			string data = FileHelper.DownloadFileToString(PatcherConfig.BuildsUrl + "index_" + buildString + ".bix");
			List<string> list = this.ProcessBuildIndex(data);
			this.OnStepCompleted.Invoke();
			if (list != null)
			{
				// One progress unit for each listed file, plus one for the version file, plus one
				// if a shortcut is made. For example, 10 files with createShortcut set give 12
				// units, matching the OnProgressAdvanced calls below.
				this.OnProgressStep.Invoke(0, list.Count + 1 + (createShortcut ? 1 : 0));
				foreach (string entry in list)
				{
					// Each entry is split on ArrowChar: parts[0] is the remote relative path and
					// parts[1] is the expected SHA1. An entry without the separator throws when
					// parts[1] is read, and the catch below reports the build as skipped.
					string[] parts = entry.Split(new char[]
					{
						PatcherConfig.ArrowChar
					});
					string remotePath = parts[0].Replace('\\', Path.DirectorySeparatorChar);
					string localPath = remotePath;
					// When EnableLogging is set, a leading "Game\" (5 characters) is removed only
					// from the local path. For example, "Game\data\a.pak" is saved as
					// "data\a.pak", while remotePath, and so the URL, keeps the prefix.
					if (PatcherConfig.EnableLogging && remotePath.StartsWith("Game\\"))
					{
						localPath = remotePath.Substring(5);
					}
					string expectedHash = parts[1];
					// The version file is not handled in this loop. It is downloaded once, after
					// all listed files, so a version file in the folder means the file pass has
					// finished.
					if (localPath.Equals("version"))
					{
						this.OnStatusChanged.Invoke("Skipping...", "Skipping version file...");
					}
					else if (!Installer.IsInsideFolder(installPath, localPath))
					{
						this.OnStatusChanged.Invoke("Skipping...", "Skipping " + localPath + ", it is outside the installation folder...");
					}
					else if (FileHelper.FileExists(Path.Combine(installPath, localPath)))
					{
						this.OnStatusChanged.Invoke("Checking...", "Hash checking for " + localPath + "...");
						string actualHash = FileHasher.SHA1(Path.Combine(installPath, localPath));
						// On a hash mismatch, the local file is deleted before downloading again.
						// When the hashes match, nothing is downloaded, but the entry still
						// advances progress.
						if (!expectedHash.Equals(actualHash))
						{
							FileHelper.DeleteFile(Path.Combine(installPath, localPath));
							this.DownloadFile(PatcherConfig.BuildsUrl + buildString + "/" + remotePath, Path.Combine(installPath, localPath));
						}
					}
					else
					{
						// A file that does not exist may sit in a folder that does not exist yet,
						// so its parent directory is created before the download.
						FileHelper.CreateDirectory(Path.GetDirectoryName(Path.Combine(installPath, localPath)));
						this.DownloadFile(PatcherConfig.BuildsUrl + buildString + "/" + remotePath, Path.Combine(installPath, localPath));
					}
					this.OnFileProcessed.Invoke(localPath);
					this.OnProgressAdvanced.Invoke();
				}
				if (createShortcut)
				{
					// Any existing shortcut on the all-users desktop is removed first, so a fresh
					// one is always created.
					File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory), PatcherConfig.PatchExeName + " - Shortcut.lnk"));
					FileHelper.CreateShortcut(Path.Combine(installPath, PatcherConfig.PatchExeName), Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory), PatcherConfig.PatchExeName + " - Shortcut.lnk"), true);
					this.OnStatusChanged.Invoke("Shortcut created!", "Shortcut created on your desktop!");
					this.OnProgressAdvanced.Invoke();
				}
				this.DownloadFile(PatcherConfig.BuildsUrl + buildString + "/version", Path.Combine(installPath, "version"));
				this.OnStatusChanged.Invoke("Downloaded!", "Version file was downloaded!");
				this.OnProgressAdvanced.Invoke();
				this.OnStepCompleted.Invoke();
				return;
			}
			this.OnStatusChanged.Invoke("Build " + buildString + " skipped!", "No files in it!");
			this.OnStepCompleted.Invoke();
		}
		catch (Exception ex)
		{
			this.OnStatusChanged.Invoke("Build " + buildString + " skipped!", ex.Message);
		}
	}

	/// <summary>
	/// Creates the downloader on first use and attaches both handlers only then, so the handlers
	/// are never attached twice. The downloader receives the target file's directory, not its full
	/// path. Each file opens its own 0–100 progress range for OnDownloadProgress percentages.
	/// </summary>
	private bool DownloadFile(string url, string destinationPath)
	{
		if (this.downloader == null)
		{
			this.downloader = new FileDownloader();
			this.downloader.KHNKOGHAHMN += this.downloader_ProgressChanged;
			this.downloader.ABFGHLGCIJP += this.downloader_Completed;
		}
		this.OnStatusChanged.Invoke("Downloading file...", "Downloading file " + Path.GetFileName(destinationPath) + " from remote server!");
		this.OnProgressStep.Invoke(0, 100);
		this.downloader.Download(url, Path.GetDirectoryName(destinationPath));
		this.OnStatusChanged.Invoke("Downloaded file!", "Downloaded file " + Path.GetFileName(destinationPath) + " from remote server!");
		return true;
	}

	/// <summary>
	/// Tries each build in Builds order, which is descending after ProcessBuildsIndex. It installs
	/// the first build whose .bix list downloads and parses to a non-null list. A build that throws
	/// or has no files is reported as skipped, and the loop moves on to the next one.
	/// </summary>
	private bool InstallLatestBuild(string installPath)
	{
		this.OnStatusChanged.Invoke("Checking...", "Checking for remote service!");
		if (!Formatting.IsRemoteServiceAvailable(PatcherConfig.BuildsUrl + "index"))
		{
			this.OnError.Invoke("Error!", "No remote service is responding! Try again!", new Exception("No remote service is responding! Try again!"));
			return false;
		}
		this.OnStatusChanged.Invoke("Downloading file...", "Downloading index file for installation!");
		string buildsIndex = FileHelper.DownloadFileToString(PatcherConfig.BuildsUrl + "index");
		this.OnStepCompleted.Invoke();
		if (!this.ProcessBuildsIndex(buildsIndex))
		{
			return false;
		}
		this.OnStatusChanged.Invoke("Starting files copy...", "");
		foreach (BuildVersion build in this.Builds)
		{
			string buildString = build.ToString();
			try
			{
				string data = FileHelper.DownloadFileToString(PatcherConfig.BuildsUrl + "index_" + buildString + ".bix");
				List<string> list = this.ProcessBuildIndex(data);
				if (list != null)
				{
					// One progress unit for each listed file, plus one for the version file
					// downloaded after the loop.
					this.OnProgressStep.Invoke(0, list.Count + 1);
					foreach (string entry in list)
					{
						string[] parts = entry.Split(new char[]
						{
							PatcherConfig.ArrowChar
						});
						string remotePath = parts[0].Replace('\\', Path.DirectorySeparatorChar);
						string localPath = remotePath;
						if (PatcherConfig.EnableLogging && remotePath.StartsWith("Game\\"))
						{
							localPath = remotePath.Substring(5);
						}
						string expectedHash = parts[1];
						if (localPath.Equals("version"))
						{
							this.OnStatusChanged.Invoke("Skipping...", "Skipping version file...");
						}
						else if (!Installer.IsInsideFolder(installPath, localPath))
						{
							this.OnStatusChanged.Invoke("Skipping...", "Skipping " + localPath + ", it is outside the installation folder...");
						}
						else if (FileHelper.FileExists(Path.Combine(installPath, localPath)))
						{
							this.OnStatusChanged.Invoke("Checking...", "Hash checking for " + localPath + "...");
							string actualHash = FileHasher.SHA1(Path.Combine(installPath, localPath));
							if (!expectedHash.Equals(actualHash))
							{
								FileHelper.DeleteFile(Path.Combine(installPath, localPath));
								this.DownloadFile(PatcherConfig.BuildsUrl + buildString + "/" + remotePath, Path.Combine(installPath, localPath));
							}
						}
						else
						{
							FileHelper.CreateDirectory(Path.GetDirectoryName(Path.Combine(installPath, localPath)));
							this.DownloadFile(PatcherConfig.BuildsUrl + buildString + "/" + remotePath, Path.Combine(installPath, localPath));
						}
						this.OnFileProcessed.Invoke(localPath);
						this.OnProgressAdvanced.Invoke();
					}
					// The old version file is deleted before the new one is downloaded.
					// File.Delete does nothing when the file is absent, so a first install does
					// not throw here.
					File.Delete(Path.Combine(installPath, "version"));
					this.DownloadFile(PatcherConfig.BuildsUrl + buildString + "/version", Path.Combine(installPath, "version"));
					this.OnStatusChanged.Invoke("Downloaded!", "Version file was downloaded!");
					this.OnProgressAdvanced.Invoke();
					return true;
				}
				this.OnStatusChanged.Invoke("Build " + buildString + " skipped!", "No files in it!");
			}
			catch (Exception ex)
			{
				this.OnStatusChanged.Invoke("Build " + buildString + " skipped!", ex.Message);
			}
		}
		// This point is reached only when no build installed. An error is raised only if the
		// version file is still missing; either way the result is false.
		if (this.IsToInstall())
		{
			this.OnError.Invoke("Installation failed!", "Installation failed, no versions installed!", new Exception("Installation failed, no versions installed!"));
			return false;
		}
		return false;
	}

	/// <summary>
	/// Resolves both paths to absolute form and checks that the combined path is still under the
	/// base folder. A trailing separator is added so that a sibling such as "C:\App2\x" does not
	/// match the base "C:\App". The comparison ignores case. An empty base folder means the current
	/// directory.
	/// </summary>
	private static bool IsInsideFolder(string baseFolder, string relativePath)
	{
		string root = string.IsNullOrEmpty(baseFolder) ? "." : baseFolder;
		string basePath = Path.GetFullPath(root);
		if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
		{
			basePath += Path.DirectorySeparatorChar;
		}
		string fullPath = Path.GetFullPath(Path.Combine(root, relativePath));
		return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
	}

	public string GetInstallationPath()
	{
		if (PatcherConfig.ShowLaunchButton)
		{
			return PatcherConfig.GameRoot;
		}
		return PatcherConfig.AppDataFolderPath;
	}

	/// <summary>
	/// Passes the downloader's progress event arguments to OnDownloadProgress unchanged.
	/// </summary>
	private void downloader_ProgressChanged(object sender, ChangeEventArgs e)
	{
		this.OnDownloadProgress.Invoke(e.DOIJKCCIHJJ, e.KINLANEMPNL, e.GPKFPEJLMOI);
	}

	/// <summary>
	/// Creates a shortcut on the all-users desktop to either the patcher executable or the build
	/// executable, after removing any existing shortcut with the same name. Any exception is logged
	/// and returned as FAILED instead of being thrown.
	/// </summary>
	public OperationResult InstallShortcut(string installPath, bool forPatcher = true)
	{
		OperationResult result;
		try
		{
			File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory), PatcherConfig.PatchExeName + " - Shortcut.lnk"));
			if (forPatcher)
			{
				Logger.Log("Target: " + Path.Combine(installPath, PatcherConfig.PatchExeName) + " - Dest: " + Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory), PatcherConfig.PatchExeName + " - Shortcut.lnk"));
				FileHelper.CreateShortcut(Path.Combine(installPath, PatcherConfig.PatchExeName), Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory), PatcherConfig.PatchExeName + " - Shortcut.lnk"), true);
			}
			else
			{
				Logger.Log("Target: " + Path.Combine(installPath, PatcherConfig.BuildExePath) + " - Dest: " + Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory), PatcherConfig.BuildExePath + " - Shortcut.lnk"));
				FileHelper.CreateShortcut(Path.Combine(installPath, PatcherConfig.BuildExePath), Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory), PatcherConfig.BuildExePath + " - Shortcut.lnk"), true);
			}
			result = OperationResult.SUCCESS;
		}
		catch (Exception ex)
		{
			Logger.Log(ex.Message);
			result = OperationResult.FAILED;
		}
		return result;
	}

	/// <summary>
	/// Checks that the server is available, downloads patcher.zip into installPath, extracts it
	/// there, and then deletes the archive. An exception at any of these steps is logged and
	/// returns FAILED, which can leave the zip file behind.
	/// </summary>
	public OperationResult InstallPatcher(string installPath)
	{
		OperationResult result;
		try
		{
			this.OnStatusChanged.Invoke("Checking...", "Checking for remote service!");
			if (!Formatting.IsRemoteServiceAvailable(PatcherConfig.PatcherUrl + "patcher.zip"))
			{
				this.OnError.Invoke("Error!", "No remote service is responding! Try again!", new Exception("No remote service is responding! Try again!"));
				result = OperationResult.FAILED;
			}
			else
			{
				this.DownloadFile(Path.Combine(PatcherConfig.PatcherUrl, "patcher.zip"), Path.Combine(installPath, "patcher.zip"));
				ArchiveRouter.Decompress(installPath, Path.Combine(installPath, "patcher.zip"), ArchiveFormat.ZIP, null);
				File.Delete(Path.Combine(installPath, "patcher.zip"));
				result = OperationResult.SUCCESS;
			}
		}
		catch (Exception ex)
		{
			Logger.Log(ex.Message);
			result = OperationResult.FAILED;
		}
		return result;
	}

	/// <summary>
	/// Chooses between a fresh install and a repair, depending on whether IsToInstall finds a
	/// version file. A repair started here never creates a desktop shortcut.
	/// </summary>
	public void CheckIntegrity()
	{
		if (this.IsToInstall())
		{
			this.Install();
			return;
		}
		this.Repair(false, false);
	}

	/// <summary>
	/// Reads the version file, removes line breaks, and decrypts the text with PatchKey. Any read
	/// or decrypt error is logged, raises OnError, and returns null, which Repair treats as "not
	/// installed".
	/// </summary>
	private string GetCurrentVersion()
	{
		string result;
		try
		{
			result = Cipher.Decrypt(File.ReadAllText(PatcherConfig.VersionFolderPath).Replace("\n", "").Replace("\r", ""), PatcherConfig.PatchKey);
		}
		catch (Exception ex)
		{
			Logger.Log(ex.Message);
			this.OnError.Invoke("Patch error!", "Version checking error! Please check your version file!", ex);
			result = null;
		}
		return result;
	}

	/// <summary>
	/// Filled by ProcessBuildsIndex and kept sorted in descending order. Install and Repair both
	/// read this list.
	/// </summary>
	internal List<BuildVersion> Builds;

	public Action<string> OnFileProcessed;

	public Action<string> OnItemStarted;

	public Action<string, string> OnStatusChanged;

	public Action<string, string, Exception> OnErrorOccurred;

	public Action<string, string, Exception> OnError;

	public Action<string> OnPhaseStarted;

	public Action<string> OnPhaseCompleted;

	/// <summary>
	/// Opens the overall step range; OnStepCompleted advances it.
	/// </summary>
	public Action<int, int> OnProgressBegin;

	/// <summary>
	/// Opens a per-build or per-download range; OnProgressAdvanced and OnDownloadProgress report
	/// against it.
	/// </summary>
	public Action<int, int> OnProgressStep;

	public Action OnStepCompleted;

	public Action OnProgressAdvanced;

	public Action<long, long, int> OnDownloadProgress;

	public Action OnDownloadCompleted;

	/// <summary>
	/// Created on first use by DownloadFile and reused for every later download.
	/// </summary>
	private FileDownloader downloader;
}
