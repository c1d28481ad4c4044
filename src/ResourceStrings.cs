/*
 * Protobuf message holding a single text field at tag 1, plus its type name.
 */
using ProtoBuf;

[ProtoContract]
internal class ResourceStrings
{
    [ProtoMember(1)]
    public string Text;

    public static string ChatMessageTypeName => "Gameplay.ChatMessage";
}
