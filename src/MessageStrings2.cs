/*
 * Protobuf contract with two strings at tags 1 and 2 and a static property returning a fixed
 * message name.
 */
using ProtoBuf;

[ProtoContract]
internal class MessageStrings2
{
    [ProtoMember(1)] public string PrimaryText;
    [ProtoMember(2)] public string SecondaryText;

    public static string LoginSuccessName
    {
        get { return "ClientLogin.LoginSuccess"; }
    }

    public MessageStrings2() { }
}
