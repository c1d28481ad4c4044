/*
 * Protobuf message holding an id, a name, a description and key/value entries, under a constant
 * route.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using CoreUtil;
using ProtoBuf;

[ProtoContract]
internal class ItemSectionData
{
		public static string MessageRoute
		{
			get
			{
				return "Gameplay.DynamicWindowResponse";
			}
		}

		[ProtoMember(1)]
		public ulong SectionId;

		[ProtoMember(2)]
		public string SectionName;

		[ProtoMember(3)]
		public string SectionDescription;

		/// <summary>
		/// Serialized as repeated nested StringPair messages.
		/// </summary>
		[ProtoMember(4)]
		public StringPair[] Entries;
}
