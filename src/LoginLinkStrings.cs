/*
 * Protobuf contract holding one string at tag 1, alongside a constant message-name property.
 */
using ProtoBuf;

[ProtoContract]
internal class LoginLinkStrings
{
    [ProtoMember(1)] public string ValueText;

    public static string LoginLinkAccountFailedMessageName
    {
        get { return "ClientLogin.LoginLinkAccountFailedMessage"; }
    }

    public LoginLinkStrings() { }
}
