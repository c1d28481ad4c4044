/*
 * Protobuf contract holding one text value at tag 1, with a static property returning a fixed
 * message name.
 */
using ProtoBuf;

[ProtoContract]
internal class LoginFailureStrings
{
    [ProtoMember(1)] public string ValueText;

    public static string LoginFailedName
    {
        get { return "ClientLogin.LoginFailed"; }
    }

    public LoginFailureStrings() { }
}
