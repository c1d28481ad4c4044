/*
 * Builds a destructible networked object from a batch of spawn-time messages, then serves tooltip
 * text, overhead chat and time-based stat lookups. Initialize reads the spawn, settings, bounds
 * and script-event messages from the batch, hides child collider objects, sets up the overhead
 * panel and finishes by refreshing shader properties. Script events fill StatValues with
 * accumulators whose values grow with elapsed time, and GetStatByName reads them back. Start later
 * sends the IsDestroyed property so a receiving component can pick a mesh.
 */
using System;
using System.Collections.Generic;
using CoreUtil.ShardEngineMath;
using UnityEngine;

public class DestructibleInstance : DynamicObject
{
	internal override void Initialize(ulong objectId, NetMessage[] messages)
	{
		base.PendingDestroy = false;
		IsLocated = false;
		base.ObjectId = objectId;
		ClientObjectRef = GetComponent<ClientObject>();
		ClientObjectRef.DynamicInst = this;
		SpawnObjectMessage spawnObjectMessage = ClientObjectManager.FindEntity<SpawnObjectMessage>(messages);
		if (spawnObjectMessage != null)
		{
			CloakActive = spawnObjectMessage.IsStatic;
			HueIndex = (int)spawnObjectMessage.TypeId;
			BaseColor = PositionConverter.ConvertToColor(spawnObjectMessage.OwnerId);
			_ = spawnObjectMessage.Position;
			base.transform.localScale = PositionConverter.CreateFromVec3(spawnObjectMessage.Position);
		}
		SettingsUpdateMessage settingsUpdateMessage = ClientObjectManager.FindEntity<SettingsUpdateMessage>(messages);
		if (settingsUpdateMessage != null && settingsUpdateMessage.Settings != null)
		{
			ObjectProperties = ClientObjectManager.ConvertToClientProps(settingsUpdateMessage.Settings);
		}
		BoundsUpdateMessage boundsUpdateMessage = ClientObjectManager.FindEntity<BoundsUpdateMessage>(messages);
		if (boundsUpdateMessage != null && boundsUpdateMessage.Bounds != null)
		{
			ClientObjectRef.LocalCollisionBounds = ListExtensions.ToList<Rect3>(boundsUpdateMessage.Bounds);
		}
		Transform transform = base.transform.Find("ObjectBounds");
		if (transform != null)
		{
			ObjectBounds = transform.GetComponent<BoxCollider>();
		}
		// The ObjectBounds collider reference is taken before this loop, so the field stays set
		// even though its GameObject is deactivated here along with any child named Collider.
		foreach (Transform item in base.transform)
		{
			if (item.name == "Collider" || item.name == "ObjectBounds")
			{
				item.gameObject.SetActive(value: false);
			}
		}
		InitOverheadPanel();
		// Position setup runs only when a batch was supplied.
		if (messages != null)
		{
			InitializePosition(messages);
		}
		SetRendererLayerRecursively(PositionConverter.DefaultRendererLayer);
		ScriptEventsMessage scriptEventsMessage = ClientObjectManager.FindEntity<ScriptEventsMessage>(messages);
		if (scriptEventsMessage != null)
		{
			ProcessStatEntity(scriptEventsMessage);
		}
		// Runs last, after every message-derived field above has been assigned.
		RefreshShaderProperties();
	}

	public Dictionary<string, StatAccumulator> StatValues = new Dictionary<string, StatAccumulator>();

	/// <summary>
	/// Holds a value that starts at a base and rises linearly from the moment the base was set.
	/// </summary>
	public class StatAccumulator
	{
		private double _startTime;

		private double _baseValue;

		private double _growthRate;

		/// <summary>
		/// Defaults to double.MaxValue, so an uncapped entry is only clamped at zero.
		/// </summary>
		private double _maxValue = 1.7976931348623157E+308;

		public double CurrentValue
		{
			get
			{
				// Adds floor(rate × elapsed seconds) to the base, clamped to the range zero to
				// MaxValue; for example, base 10, rate 2.5 and 3.3 s elapsed give 10 + 8 = 18, and
				// a MaxValue of 15 gives 15.
				double num = Time.time - _startTime;
				double num2 = Math.Floor(_growthRate * num);
				return Math.Max(0.0, Math.Min(_baseValue + num2, MaxValue));
			}
		}

		public double GrowthRate
		{
			get
			{
				return _growthRate;
			}
			set
			{
				_growthRate = value;
			}
		}

		public double MaxValue
		{
			get
			{
				return _maxValue;
			}
			set
			{
				_maxValue = value;
			}
		}

		public double BaseValue
		{
			set
			{
				_baseValue = value;
				// Setting the base restarts the growth clock; the base has no getter.
				_startTime = Time.time;
			}
		}
	}

	public static Dictionary<string, SkillInfo> StaticSkillInfo = new Dictionary<string, SkillInfo>();

	public class SkillInfo
	{
		public string SkillName;

		public string SkillIcon;

		public string SkillDescription;

		public bool IsPassive;
	}

	public class StatBlock
	{
		public static StatBlock Empty = new StatBlock
		{
			Strength = 0.0,
			Agility = 0.0,
			Intellect = 0.0,
			Stamina = 0.0
		};

		public double Strength;

		public double Agility;

		public double Intellect;

		public double Stamina;
	}

	public override Transform OverheadAnchor
	{
		get
		{
			// Checks the root first, then under Model; returns null if neither child exists.
			Transform transform = base.transform.Find("OverheadAnchor");
			if (transform == null)
			{
				transform = base.transform.Find("Model/OverheadAnchor");
			}
			return transform;
		}
	}

	internal void ProcessStatEntity(ScriptEventsMessage scriptEvents)
	{
		if (scriptEvents.Events != null)
		{
			foreach (ScriptEvent scriptEvent in scriptEvents.Events)
			{
				if (scriptEvent is RangedScriptEvent)
				{
					RangedScriptEvent rangedScriptEvent = (RangedScriptEvent)scriptEvent;
					// Time becomes the base, MinRange the cap and MaxRange the growth rate. An
					// event with an existing name replaces the earlier entry.
					StatValues[scriptEvent.EventName] = new StatAccumulator
					{
						BaseValue = rangedScriptEvent.Time,
						MaxValue = rangedScriptEvent.MinRange,
						GrowthRate = rangedScriptEvent.MaxRange
					};
				}
				else
				{
					// Growth rate stays zero, so the value holds at Time, clamped to be
					// non-negative.
					StatValues[scriptEvent.EventName] = new StatAccumulator
					{
						BaseValue = scriptEvent.Time
					};
				}
			}
		}
	}

	public override string GetTooltip()
	{
		string text = "";
		if (DisplayNameValue != null && DisplayNameValue != "")
		{
			// Characters of the Mortal class see only the name; any other class also sees the
			// ObjectId in parentheses.
			text = ((GameObjectSingleton<ApplicationController>.Instance.CharacterClass != "Mortal") ? (DisplayNameValue + " (" + ObjectId + ")") : DisplayNameValue);
		}
		string objectProperty = GetObjectProperty<string>("TooltipString");
		if (objectProperty != null && objectProperty != "")
		{
			text = text + "\n" + objectProperty;
		}
		return text;
	}

	public override void SetDisplayName(string displayName)
	{
		base.SetDisplayName(displayName);
		HeadPanel.SetDisplayName(displayName);
	}

	public void OnChatArrived(string message)
	{
		HeadPanel.OnChatArrived(message);
	}

	public void OnCombatMessageArrived(string message)
	{
		HeadPanel.OnCombatMessageArrived(message);
	}

	protected override void Start()
	{
		base.Start();
		// DontRequireReceiver keeps the call from logging an error when no component handles the
		// message.
		base.gameObject.SendMessage("ChooseDestroyedStateMesh", GetObjectProperty("IsDestroyed"), SendMessageOptions.DontRequireReceiver);
	}

	public virtual double GetStatByName(string statName)
	{
		if (StatValues.ContainsKey(statName))
		{
			return StatValues[statName].CurrentValue;
		}
		// Names shorter than the suffix do not carry it.
		bool isMax = statName.EndsWith("Max", StringComparison.Ordinal);
		if (isMax)
		{
			// For example, HealthMax becomes Health, and the MaxValue of the Health accumulator is
			// returned.
			statName = statName.Substring(0, statName.Length - 3);
		}
		if (isMax)
		{
			StatAccumulator value = null;
			// Replace also removes any other Max left in the name, so MaxHealthMax is looked up as
			// Health.
			if (StatValues.TryGetValue(statName.Replace("Max", ""), out value))
			{
				return value.MaxValue;
			}
		}
		// Names that match no accumulator, directly or through the Max suffix, read as zero.
		return 0.0;
	}
}
