using UnityEngine;

/// <summary>
/// Routes the named values of incoming script messages. No part of the client handles a named script value,
/// so each is logged with its name and value.
/// </summary>
public static class MessageRouter
{
    public static void HandleMessage(string name, DynamicValue value)
    {
        Debug.Log("[MessageRouter] Unhandled script message " + name + ": " + (value != null ? value.Value : null));
    }
}
