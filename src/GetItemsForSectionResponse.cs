/// <summary>
/// Protobuf reply for a section's items, carrying Code and Message strings as fields 1 and 2.
/// </summary>
[ProtoBuf.ProtoContract]
internal class GetItemsForSectionResponse
{
	public static string MessageName
	{
		get
		{
			return "Client.IGSGetItemsForSectionResponse";
		}
	}

	[ProtoBuf.ProtoMember(1)]
	public string Code;

	[ProtoBuf.ProtoMember(2)]
	public string Message;
}
