/// <summary>
/// Protobuf reply for buying gems, carrying Code and Message strings as fields 1 and 2.
/// </summary>
[ProtoBuf.ProtoContract]
internal class PurchaseGemsResponse
{
	public static string MessageName
	{
		get
		{
			return "Client.IGSPurchaseGemsResponse";
		}
	}

	[ProtoBuf.ProtoMember(1)]
	public string Code;

	[ProtoBuf.ProtoMember(2)]
	public string Message;
}
