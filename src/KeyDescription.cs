/*
 * Protobuf contract pairing a Key string (tag 1) with a Description string (tag 2).
 */
using UnityEngine;
using ProtoBuf;

[ProtoContract]
internal class KeyDescription
{
	public static string MessageName
	{
		get
		{
			return "Client.ExecuteJavascript";
		}
	}

	[ProtoMember(1)]
	public string Key = default(string);

	[ProtoMember(2)]
	public string Description = default(string);
}
