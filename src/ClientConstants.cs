/*
 * Protobuf contract carrying a single unsigned 64-bit Revision value at tag 1.
 */
using UnityEngine;
using ProtoBuf;

[ProtoContract]
internal class ClientConstants
{
	public static string MessageName
	{
		get
		{
			return "Client.ChangeAttachedObject";
		}
	}

	[ProtoMember(1)]
	public ulong Revision = default(ulong);
}
