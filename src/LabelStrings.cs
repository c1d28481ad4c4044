/*
 * Protobuf contract with no fields, so it carries only its GameLoadedMessageType name.
 */
using ProtoBuf;
[ProtoContract]
internal class LabelStrings
{
    public static string GameLoadedMessageType => "Gameplay.GameLoaded";
}
