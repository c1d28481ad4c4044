// The callers name FluentFTP's FtpClient without importing FluentFTP; this alias hands the name on to it.
global using FtpClient = FluentFTP.FtpClient;
