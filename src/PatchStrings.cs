/*
 * Protobuf contract with no serialized members, exposing only a constant message name.
 */
using ProtoBuf;

[ProtoContract]
internal class PatchStrings
{
    public PatchStrings() { }

    public static string LoginLinkOrCreateAccountMessageName
    {
        get { return "ClientLogin.LoginLinkOrCreateAccountMessage"; }
    }
}
