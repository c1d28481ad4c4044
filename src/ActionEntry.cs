/*
 * Protobuf contract for one entry, with tags 1 to 8 holding name, category and tooltip strings
 * plus weight, width, height, depth and scale doubles.
 */
using UnityEngine;
using ProtoBuf;

[ProtoContract]
internal class ActionEntry
{
	/// <summary>
	/// Static and fixed, so callers read the message name from the type without an instance.
	/// </summary>
	public static string MessageName
	{
		get
		{
			return "Client.OpenHtmlWindow";
		}
	}

	[ProtoMember(1)]
	public string Name = default(string);

	[ProtoMember(2)]
	public double Weight = default(double);

	[ProtoMember(3)]
	public string Category = default(string);

	[ProtoMember(4)]
	public double Width = default(double);

	[ProtoMember(5)]
	public double Height = default(double);

	[ProtoMember(6)]
	public double Depth = default(double);

	[ProtoMember(7)]
	public double Scale = default(double);

	[ProtoMember(8)]
	public string Tooltip = default(string);
}
