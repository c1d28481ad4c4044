/*
 * Spawns one client object from a batch of network messages as a hand-written coroutine. On its
 * first step, MoveNext skips ids that already exist, picks out the spawn and settings messages,
 * and then either loads the prefab at once or yields an async load. That async load's callback
 * writes the prefab into a shared LoadContext. Once a prefab is present, it takes an instance from
 * the pool, attaches a component by object kind, registers it in the manager's lists, initializes
 * it and records it in ObjectsById. Manager, ObjectId, Definitions and Context must be set before
 * the first MoveNext.
 */
using CoreUtil;
using CoreUtil.ShardEngineMath;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;

public partial class ClientObjectManager : MonoBehaviour
{
	/// <summary>
	/// Carries the loaded prefab from the async callback back to MoveNext across the yield.
	/// </summary>
	private sealed class LoadContext
	{
		public UnityEngine.GameObject Target;

		internal void OnObjectLoaded(UnityEngine.GameObject loadedObject)
		{
			Target = loadedObject;
		}
	}

	private sealed partial class ClientObjectLoader : System.Collections.Generic.IEnumerator<object>, System.Collections.IEnumerator, System.IDisposable
	{
		public ClientObjectManager Manager;
		public ulong ObjectId;
		public NetMessage[] Definitions;
		public NamedFlag Context;

		/// <summary>
		/// 0 means not started and 1 means waiting for the async load; every case sets -1 on entry,
		/// so any later call returns false.
		/// </summary>
		private int state;
		/// <summary>
		/// Holds what the async load call returned, for the runner to wait on while state is 1.
		/// </summary>
		private object current;

		public ClientObjectLoader(int state)
		{
			this.state = state;
		}
		private ClientObjectManager.LoadContext captured;
		private SpawnObjectMessage baseEntity;
		private SettingsUpdateMessage definition;

		[DebuggerHidden]
		void IEnumerator.Reset()
		{
			// A loader runs once and cannot be restarted.
			throw new System.NotSupportedException();
		}

		bool IEnumerator.MoveNext()
		{
			ClientObjectManager manager = Manager;

			switch (state)
			{
				case 0:
					state = -1;
					// An id that is already spawned is not created again; if it is the local
					// player, the batch's movement state goes to HandleBlockedMove instead.
					if (manager.ObjectsById.ContainsKey(ObjectId))
					{
						if (GameObjectSingleton<ApplicationController>.Instance.Player != null && GameObjectSingleton<ApplicationController>.Instance.Player.ObjectId == ObjectId)
						{
							// The filter is created once and kept in a shared static slot for
							// later calls.
							Func<NetMessage, bool> filter = ClientObjectManager.DelegateCache.ShapeFilterC;
							if (filter == null)
							{
								filter = message => message is MobileStateMessage;
								ClientObjectManager.DelegateCache.ShapeFilterC = filter;
							}
							MobileStateMessage moveState = Definitions.FirstOrDefault(filter) as MobileStateMessage;
							GameObjectSingleton<ApplicationController>.Instance.Player.HandleBlockedMove(moveState.Position, (float)moveState.Speed, moveState.Timestamp);
						}
						return false;
					}
					captured = new ClientObjectManager.LoadContext();
					baseEntity = ClientObjectManager.FindEntity<SpawnObjectMessage>(Definitions);
					definition = Definitions.FirstOrDefault(ClientObjectManager.DelegateCache.ShapeFilterD ?? (ClientObjectManager.DelegateCache.ShapeFilterD = new Func<NetMessage, bool>(ClientObjectManager.DelegateCache.Instance.IsSettingsUpdate))) as SettingsUpdateMessage;
					if (baseEntity == null)
					{
						throw new Exception("[ClientObjectManager::CreateObject] Create object request missing base entity ObjectId: " + ObjectId);
					}
					// Ids past the library length end the loader with nothing spawned: with a
					// length of 10, id 11 stops here while id 10 passes, because the test is
					// strict.
					if (manager.ClientObjectLibrary.Length < (long)(ulong)baseEntity.ObjectId)
					{
						return false;
					}
					captured.Target = null;
					// An enabled context loads synchronously and falls through to instantiation
					// within this same call, without yielding.
					if (Context != null && Context.IsEnabled)
					{
						captured.Target = manager.LoadClientObject((int)baseEntity.ObjectId, baseEntity.Prefab);
						break;
					}
					// Setting state to 1 lets the next MoveNext resume after the callback has
					// filled captured.Target.
					current = manager.LoadClientObjectAsync(baseEntity.Prefab, (int)baseEntity.ObjectId, new Action<GameObject>(captured.OnObjectLoaded));
					state = 1;
					return true;
				case 1:
					state = -1;
					break;
				default:
					return false;
			}

			// A null prefab from either load path is replaced by the missing-object placeholder,
			// so spawning still goes ahead.
			if (captured.Target == null)
			{
				UnityEngine.Debug.LogError("Missing client Object ID: " + baseEntity.ObjectId);
				captured.Target = manager.LoadMissingObject();
			}
			UnityEngine.GameObject instance = manager.objectPool.PoolInstantiate(ObjectId, captured.Target, null);
			instance.name = "Object" + ObjectId + "-" + baseEntity.ObjectName;
			instance.layer = 0;
			ClientObject clientObject = instance.GetComponent<ClientObject>();
			if (clientObject == null)
			{
				UnityEngine.Debug.LogError("Client Object missing ClientObject componenet ID: " + baseEntity.ObjectId);
				// Returning here leaves the pooled instance unregistered and keeps it out of
				// ObjectsById.
				return false;
			}
			clientObject.ClientId = (int)baseEntity.ObjectId;
			clientObject.CustomObjectLibrary = baseEntity.Prefab;
			DynamicObject dynamicObject = instance.GetComponent<DynamicObject>();
			// A prefab that already carries a DynamicObject keeps that component; otherwise one is
			// added according to the object's kind.
			if (dynamicObject == null)
			{
				if (clientObject is Mobile)
				{
					MobileInstance mobile;
					// Any non-null Context tags the mobile as Player and blocks interaction; only
					// an enabled one becomes the LocalPlayer and is set as the application's
					// player.
					if (Context != null)
					{
						if (Context.IsEnabled)
						{
							LocalPlayer localPlayer = instance.AddComponent<LocalPlayer>();
							GameObjectSingleton<ApplicationController>.Instance.Player = localPlayer;
							InputController.Instance.GetComponent<ObjectTransparencyController>().Initialize(localPlayer);
							mobile = localPlayer;
							manager.mobileInstances.Add(mobile);
						}
						else
						{
							mobile = instance.AddComponent<MobileInstance>();
							manager.mobileInstances.Add(mobile);
						}
						mobile.InteractionBlocked = true;
						instance.tag = "Player";
					}
					else
					{
						mobile = instance.AddComponent<MobileInstance>();
						manager.mobileInstances.Add(mobile);
					}
					dynamicObject = mobile;
				}
				else if (clientObject is DoorObject)
				{
					dynamicObject = instance.AddComponent<DoorInstance>();
				}
				else if (definition != null)
				{
					bool isDestructible = false;
					bool isWorldContainer = false;
					// The mere presence of IsDestroyed, whatever its value, selects
					// DestructibleInstance; a WorldContainer setting is cast to BoolSettingEntry.
					foreach (SettingEntry setting in definition.Settings)
					{
						if (setting.Name == "IsDestroyed")
						{
							isDestructible = true;
						}
						if (setting.Name == "WorldContainer")
						{
							isWorldContainer = ((BoolSettingEntry)setting).BoolValue;
						}
					}
					if (isDestructible)
					{
						dynamicObject = instance.AddComponent<DestructibleInstance>();
					}
					else if (!isWorldContainer)
					{
						dynamicObject = instance.AddComponent<DynamicObject>();
					}
					else
					{
						dynamicObject = instance.AddComponent<DynamicObject>();
					}
				}
				else
				{
					dynamicObject = instance.AddComponent<DynamicObject>();
				}
			}
			else
			{
				MobileInstance existingMobile = dynamicObject as MobileInstance;
				if (existingMobile != null)
				{
					manager.mobileInstances.Add(existingMobile);
				}
			}
			// The object is registered in both lists before Initialize runs.
			manager.DynamicObjects2.Add(dynamicObject);
			manager.dynamicObjects.Add(dynamicObject);
			dynamicObject.ObjectId = ObjectId;
			dynamicObject.Initialize(ObjectId, Definitions);
			string displayName = dynamicObject.GetObjectProperty<string>("DisplayName");
			// A null or empty DisplayName property falls back to the spawn message's ObjectName.
			if (displayName != null && displayName != "")
			{
				dynamicObject.SetDisplayName(displayName);
			}
			else
			{
				dynamicObject.SetDisplayName(baseEntity.ObjectName);
			}
			if (!string.IsNullOrEmpty(baseEntity.Prefab))
			{
				ClientObjectManager.AssetBundleShaderReplacement(dynamicObject.gameObject);
			}
			// The id is recorded only after the object is fully set up.
			manager.ObjectsById[ObjectId] = instance;
			// Clears the loader's references once it has finished.
			captured = null;
			baseEntity = null;
			definition = null;
			return false;
		}
	}
}
