/*
 * Protobuf-net contract carrying a label, a 64-bit hash and a path under tags 1 to 3, whose
 * numbers fix the wire layout.
 */
using ProtoBuf;

[ProtoContract]
internal class AssetRecord
{
	[ProtoMember(1)]
	public string Label;

	[ProtoMember(2)]
	public ulong Hash;

	[ProtoMember(3)]
	public string Path;

	public static string FinalizeSubPurchaseName => "Gameplay.IGSFinalizeSubPurchase";
}
