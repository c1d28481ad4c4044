/*
 * Protobuf account record holding a 64-bit id, a username and a key/value string pair in fields 1
 * to 4.
 */
using ProtoBuf;
[ProtoContract()]
class PlayerAccount
{
    [ProtoMember(1)]
    public ulong Id;
    [ProtoMember(2)]
    public string Username;
    [ProtoMember(3)]
    public string Key;
    [ProtoMember(4)]
    public string Value;
}
