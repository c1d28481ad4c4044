/// <summary>
/// Protobuf reply for finalizing a gem purchase, carrying Code and Message strings as fields 1 and
/// 2.
/// </summary>
[ProtoBuf.ProtoContract]
internal class FinalizeGemPurchaseResponse
{
	public static string MessageName
	{
		get
		{
			return "Client.IGSFinalizeGemPurchaseResponse";
		}
	}

	[ProtoBuf.ProtoMember(1)]
	public string Code;

	[ProtoBuf.ProtoMember(2)]
	public string Message;
}
