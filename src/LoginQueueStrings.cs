/*
 * Protobuf contract carrying two integers at tags 1 and 2, plus a static property returning a
 * constant message name.
 */
using ProtoBuf;

[ProtoContract]
internal class LoginQueueStrings
{
    [ProtoMember(1)] public int FirstIndex;
    [ProtoMember(2)] public int SecondIndex;

    public LoginQueueStrings() { }

    public static string LoginQueueUpdateName
    {
        get { return "ClientLogin.LoginQueueUpdate"; }
    }
}
