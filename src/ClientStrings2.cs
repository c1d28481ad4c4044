/*
 * Protobuf message with a flag at tag 1 and a label at tag 2, plus its type name.
 */
using ProtoBuf;
[ProtoContract]
internal class ClientStrings2
{
    [ProtoMember(1)]
    public bool IsActive;

    [ProtoMember(2)]
    public string Label;

    public static string ServerSelectMessageType => "ClientLogin.ServerSelectResponse";
}
