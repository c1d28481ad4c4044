/*
 * Groups small predicate and conversion methods over network messages, scene records, dynamic
 * objects, template static objects and game objects on one shared instance. Many are exact
 * duplicates under numbered names: each numbered variant returns the same result as its unnumbered
 * counterpart, and LacksWalkableSurface is the negation of HasWalkableSurface.
 */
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
		/// Created once when the type initializes; the methods are instance members, so delegates
		/// to them are bound through this object.
		/// </summary>
		public static readonly DelegateCache Instance = new DelegateCache();
		public static Func<NetMessage, bool> ShapeFilterC;
		public static Func<NetMessage, bool> ShapeFilterD;
		/// <summary>
		/// Ignores its argument and returns 0 for any input, null included.
		/// </summary>
		internal byte ZeroByteConstant(object staticObject)
		{
			return 0;
		}
		internal bool IsStaticObject(object obj)
		{
			return obj is WorldTemplateObjectsStaticObject;
		}
		internal uint GetStaticObjectId(object staticObject)
		{
			// Casts to the static template type, splits ObjectCreationParams on one separator
			// character and parses the second field as an unsigned id; it throws if the object is
			// another type, has fewer than two fields, or that field is not a valid uint.
			return uint.Parse(((WorldTemplateObjectsStaticObject)staticObject).ObjectCreationParams.Split(new char[] { unchecked((char)(-128)) })[1]);
		}
		internal bool IsSceneRecord(SceneRecord record)
		{
			return record.Source == SceneRecord.RecordSource.Scene;
		}
		internal bool IsMobileState(NetMessage message)
		{
			return message is MobileStateMessage;
		}
		internal bool LacksWalkableSurface(DynamicObject dynamicObject)
		{
			return !dynamicObject.HasWalkableSurface();
		}
		internal bool IsMobileState2(NetMessage message)
		{
			return message is MobileStateMessage;
		}
		internal bool IsMobileState3(NetMessage message)
		{
			return message is MobileStateMessage;
		}
		internal bool IsMobileState4(NetMessage message)
		{
			return message is MobileStateMessage;
		}
		internal bool IsStaticObject2(object obj)
		{
			return obj is WorldTemplateObjectsStaticObject;
		}
		internal bool IsMobileState5(NetMessage message)
		{
			return message is MobileStateMessage;
		}
		internal Vector3 ToClientPosition(Vec3 position)
		{
			return PositionConverter.ConvertToClientPos(position, false);
		}
		internal bool HasObjectLibrary(GameObject gameObject)
		{
			// Unity's overloaded null comparison is used here, so destroyed components also count
			// as absent.
			return gameObject.GetComponent<ClientObjectLibrary>() != null;
		}
		internal bool IsStaticObject3(object obj)
		{
			return obj is WorldTemplateObjectsStaticObject;
		}
		internal bool HasObjectLibrary2(GameObject gameObject)
		{
			return gameObject.GetComponent<ClientObjectLibrary>() != null;
		}
		internal bool IsSceneRecord2(SceneRecord record)
		{
			return record.Source == SceneRecord.RecordSource.Scene;
		}
		internal bool HasWalkableSurface(DynamicObject dynamicObject)
		{
			return dynamicObject.HasWalkableSurface();
		}
		internal bool IsStaticObject4(object obj)
		{
			return obj is WorldTemplateObjectsStaticObject;
		}
		internal bool HasWalkableSurface2(DynamicObject dynamicObject)
		{
			return dynamicObject.HasWalkableSurface();
		}
		internal bool IsSettingsUpdate(NetMessage message)
		{
			return message is SettingsUpdateMessage;
		}
	}
}
