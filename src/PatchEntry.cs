/*
 * Protobuf contract pairing a patch name (tag 1) with a file name (tag 2).
 */
using UnityEngine;
using ProtoBuf;

[ProtoContract]
internal class PatchEntry
{
	public static string MessageName
	{
		get
		{
			return "Client.IGSGetSections";
		}
	}

	[ProtoMember(1)]
	public string PatchName = default(string);

	[ProtoMember(2)]
	public string FileName = default(string);
}
