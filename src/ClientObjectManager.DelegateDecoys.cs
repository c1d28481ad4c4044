using UnityEngine;
using System;
using System.Collections.Generic;
using CoreUtil;
using CoreUtil.ShardEngineMath;
using ShardsXML;
using ShardsXML.SeedObject;
public partial class ClientObjectManager : MonoBehaviour
{
	private sealed partial class DelegateCache
	{
		/// <summary>
		/// IsFlagged, IsFlagged2, IsFlagged3 and IsFlaggedExplicit all return this same call;
		/// IsNotFlagged is its negation.
		/// </summary>
		internal bool IsFlagged(DynamicObject dynamicObject)
		{
			return dynamicObject.__BB_OBFUSCATOR_29();
		}
		/// <summary>
		/// IsStateSet and IsStateSetExplicit are equivalent, since comparing a bool with true
		/// returns it unchanged.
		/// </summary>
		internal bool IsStateSet(DynamicObject dynamicObject)
		{
			return dynamicObject.__BB_OBFUSCATOR_0();
		}
		internal bool IsFlagged2(DynamicObject dynamicObject)
		{
			return dynamicObject.__BB_OBFUSCATOR_29();
		}
		internal bool IsStateSetExplicit(DynamicObject dynamicObject)
		{
			return dynamicObject.__BB_OBFUSCATOR_0() == true;
		}
		internal bool IsFlagged3(DynamicObject dynamicObject)
		{
			return dynamicObject.__BB_OBFUSCATOR_29();
		}
		internal bool IsFlaggedExplicit(DynamicObject dynamicObject)
		{
			return dynamicObject.__BB_OBFUSCATOR_29() == true;
		}
		internal bool IsNotFlagged(DynamicObject dynamicObject)
		{
			return !dynamicObject.__BB_OBFUSCATOR_29();
		}
	}
}
