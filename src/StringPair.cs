/*
 * Protobuf key/value pair of strings, used as ItemSectionData entries.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using CoreUtil;
using ProtoBuf;

[ProtoContract]
internal class StringPair
{
		[ProtoMember(1)]
		public string Key;

		[ProtoMember(2)]
		public string Value;
}
