/*
 * Protobuf request carrying only a store key, identified by a constant route string.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using CoreUtil;
using ProtoBuf;

[ProtoContract]
internal class GetSectionsRequest
{
		public static string MessageRoute
		{
			get
			{
				return "Gameplay.IGSGetSections";
			}
		}

		[ProtoMember(1)]
		public string StoreKey;
}
