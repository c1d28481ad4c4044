/*
 * Protobuf contract holding a single Title string at field tag 1.
 */
using UnityEngine;
using ProtoBuf;

[ProtoContract]
internal class MessageStrings
{
	public static string MessageName
	{
		get
		{
			return "Client.CloseHtmlWindow";
		}
	}

	[ProtoMember(1)]
	public string Title = default(string);
}
