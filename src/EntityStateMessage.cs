/*
 * Protobuf message of two flags, an id and a position, published under a constant route string.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using CoreUtil;
using ProtoBuf;

[ProtoContract]
internal class EntityStateMessage
{
		public static string MessageRoute
		{
			get
			{
				return "Gameplay.ClientTargetResponse";
			}
		}

		/// <summary>
		/// Tag numbers, not field names, identify each value on the wire.
		/// </summary>
		[ProtoMember(1)]
		public bool IsActive;

		[ProtoMember(2)]
		public bool IsVisible;

		[ProtoMember(3)]
		public ulong EntityId;

		[ProtoMember(4)]
		public CoreUtil.ShardEngineMath.Vec3 Position;
}
