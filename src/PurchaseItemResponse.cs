/// <summary>
/// Protobuf reply for buying an item, carrying Code and Message strings as fields 1 and 2.
/// </summary>
[ProtoBuf.ProtoContract]
internal class PurchaseItemResponse
{
	public static string MessageName
	{
		get
		{
			return "Client.IGSPurchaseItemResponse";
		}
	}

	[ProtoBuf.ProtoMember(1)]
	public string Code;

	[ProtoBuf.ProtoMember(2)]
	public string Message;
}
