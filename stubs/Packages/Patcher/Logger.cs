// Stand-in for the patcher asset's logger (renamed): writes through the engine log.
public static class Logger
{
    public static void Log(string message)
    {
        UnityEngine.Debug.Log(message);
    }
}
