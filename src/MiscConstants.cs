/*
 * Holds only a static property returning a fixed message-name string and has no serialized
 * members.
 */
using ProtoBuf;
[ProtoContract()]
class MiscConstants
{
	public static string TransferFailedName
	{
		get
		{
			return "Client.TransferFailed";
		}
	}
}
