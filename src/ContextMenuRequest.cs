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
		/// The route and fields under the names ClientModule's range-override sender uses. They stand apart from the
		/// members above, so what that sender sets is not on the wire.
		/// </summary>
		public static string AJGMMCEMEDO
		{
			get
			{
				return "Gameplay.UpdateRangeOverride";
			}
		}

		public bool EAJIEGGAMLE;

		public CoreUtil.ShardEngineMath.Vec3 MGLNECDJKHB;
}
