/*
 * Protobuf message with one string at tag 1; RemoteCallName stays off the wire.
 */
using ProtoBuf;

[ProtoContract]
internal class ShaderAndUiStrings
{
	[ProtoMember(1)]
	public string Value;

	public static string RemoteCallName => "Gameplay.IGSGetUserData";
}
