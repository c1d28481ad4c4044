using UnityEngine;

/// <summary>
/// The chat channel picker: CurChannel is the selected channel, whose command prefixes the chat lines typed.
/// </summary>
public class ChatChannelSelector : MonoBehaviour
{
    public class Channel
    {
        public string Command = "";
    }

    public static Channel CurChannel;
}
