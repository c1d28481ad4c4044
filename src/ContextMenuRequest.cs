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

		/// <summary>
		/// The route and fields under the names ClientModule's range-override sender uses: the override's state and
		/// point, on the wire under tags of their own beside the members above.
		/// </summary>
		public static string AJGMMCEMEDO
		{
			get
			{
				return "Gameplay.UpdateRangeOverride";
			}
		}

		[ProtoMember(3)]
		public bool EAJIEGGAMLE;

		[ProtoMember(4)]
		public CoreUtil.ShardEngineMath.Vec3 MGLNECDJKHB;
}
