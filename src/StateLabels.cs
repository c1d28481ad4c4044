/*
 * Serializes three labels; the static name property has no ProtoMember, so it is not written.
 */
using ProtoBuf;

[ProtoContract]
class StateLabels
{
	public static string TransferRegionMessageName { 
		get {
			return "Client.TransferRegionMessage"; 
		}
	}
    [ProtoMember(1)]
    public string PrimaryLabel;
    [ProtoMember(2)]
    public string SecondaryLabel;
    [ProtoMember(3)]
    public string TertiaryLabel;
}
