/*
 * Protobuf message holding two strings as fields 1 and 2, plus a fixed type-name string.
 */
using System.IO.Compression;
using System.Security.Cryptography;
using ProtoBuf;

[ProtoContract]
internal class LoginMessage
{
	public static string LoginMessageTypeName
	{
		get
		{
			return "SharedClient.LoginMessage";
		}
	}

	/// <summary>
	/// Field numbers define the wire format, so renumbering breaks reading existing data.
	/// </summary>
	[ProtoMember(1)]
	public string PrimaryText;

	[ProtoMember(2)]
	public string SecondaryText;
}
