using System.Runtime;
using System.Runtime.CompilerServices;
using CoreUtil;
using ProtoBuf;

[ProtoContract]
internal class ContextMenuRequest
{
		public static string MessageRoute
		{
			get
			{
				return "Gameplay.UpdateRangeOverride";
			}
		}

		/// <summary>
		/// Changing a tag number silently breaks decoding by the peer.
		/// </summary>
		[ProtoMember(1)]
		public bool IsEnabled;

		[ProtoMember(2)]
		public CoreUtil.ShardEngineMath.Vec3 Position;
}
