/*
 * Protobuf message holding a single 64-bit id, sent under a constant route string.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using CoreUtil;
using ProtoBuf;

[ProtoContract]
internal class ObjectIdMessage
{
		public static string MessageRoute
		{
			get
			{
				return "Gameplay.CloseContainer";
			}
		}

		[ProtoMember(1)]
		public ulong Id;
}
