/*
 * Holds only a static property returning a fixed message-name string and has no serialized
 * members.
 */
using ProtoBuf;
[ProtoContract()]
class GameTextConstants
{
	public static string TransferInitiatedName
	{
		get
		{
			return "Client.TransferInitiated";
		}
	}
}
