/*
 * Protobuf-net contract serializing a single string, Name, as field 1.
 */
using ProtoBuf;
using UnityEngine;

[ProtoContract]
internal class UiStringTable2
{
	[ProtoMember(1)]
	public string Name;

	public static string SubCostsTypeName => "Gameplay.IGSGetSubCosts";
}
