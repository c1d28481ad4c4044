/// <summary>
/// Protobuf reply for gem costs, carrying Code and Message strings as fields 1 and 2.
/// </summary>
[ProtoBuf.ProtoContract]
internal class GetGemCostsResponse
{
	public static string MessageName
	{
		get
		{
			return "Client.IGSGetGemCostsResponse";
		}
	}

	[ProtoBuf.ProtoMember(1)]
	public string Code;

	[ProtoBuf.ProtoMember(2)]
	public string Message;
}
