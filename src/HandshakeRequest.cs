/*
 * Protobuf-net contract for a handshake message: readiness and security flags plus token, host and
 * platform strings.
 */
using ProtoBuf;

[ProtoContract]
internal class HandshakeRequest
{
	[ProtoMember(1)]
	public bool IsReady;

	[ProtoMember(2)]
	public string Token;

	[ProtoMember(3)]
	public string Host;

	[ProtoMember(4)]
	public string Platform;

	[ProtoMember(5)]
	public bool IsSecure;

	/// <summary>
	/// This static property has no ProtoMember attribute, so it is never serialized.
	/// </summary>
	public static string LoginHandshakeName => "Login.LoginHandshake";
}
