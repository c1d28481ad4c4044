/// <summary>
/// Protobuf reply for user data, carrying Code and Message strings as fields 1 and 2.
/// </summary>
[ProtoBuf.ProtoContract]
internal class GetUserDataResponse
{
	public static string MessageName
	{
		get
		{
			return "Client.IGSGetUserDataResponse";
		}
	}

	[ProtoBuf.ProtoMember(1)]
	public string Code;

	[ProtoBuf.ProtoMember(2)]
	public string Message;
}
