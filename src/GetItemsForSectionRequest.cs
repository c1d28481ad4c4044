/*
 * Protobuf request naming a store key, a section index and a page, under a constant route.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using CoreUtil;
using ProtoBuf;

[ProtoContract]
internal class GetItemsForSectionRequest
{
		public static string MessageRoute
		{
			get
			{
				return "Gameplay.IGSGetItemsForSection";
			}
		}

		[ProtoMember(1)]
		public string StoreKey;

		/// <summary>
		/// A byte, so it holds 0 through 255.
		/// </summary>
		[ProtoMember(2)]
		public byte SectionIndex;

		[ProtoMember(3)]
		public byte Page;
}
