// Stand-ins for the FTP library's companion types that src/ names only in declarations (IMessageObserver, FtpReply).
public class FtpReplyBase
{
    public FtpReplyBase(string version)
    {
        Version = version;
    }

    public string Version { get; private set; }
}

public class ProgressState
{
}

[System.Flags]
public enum EntryAttributes
{
    None = 0
}

public enum CompressionMethod
{
    None
}
