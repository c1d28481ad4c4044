/*
 * Protobuf message holding one text field; static RemoteCallName isn't serialized.
 */
using ProtoBuf;

[ProtoContract]
internal class GemPurchaseStrings
{
	[ProtoMember(1)]
	public string Text;

	public static string RemoteCallName => "Gameplay.IGSGetGemCosts";
}
