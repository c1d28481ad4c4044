/*
 * Finds an item equipped on a mobile, either the local player or one looked up by id, using the
 * Category2 string. It then takes the tooltip label, color, order and priority from that item's
 * DynamicObject. Each getter resolves the target again on every read and returns fixed defaults
 * when the mobile or item is missing.
 */
using System;
public class EquipmentTooltipProvider : ItemDefinition
{
	public DynamicObject GetTargetObject()
	{
		ulong num = 0uL;
		string text = Category2;
		// A value like "42|Hand" selects mobile 42 and slot "Hand". Without exactly one '|', the
		// whole string is the slot name.
		string[] array = Category2.Split('|');
		if (array.Length == 2)
		{
			num = ulong.Parse(array[0]);
			text = array[1];
		}
		MobileInstance mobileInstance;
		// The id stays 0 when there is no separator or the parsed id is 0, and either case means
		// the local player.
		if (num == 0)
		{
			mobileInstance = GameObjectSingleton<ApplicationController>.Instance.Player;
		}
		else
		{
			ClientObjectManager instance = ClientObjectManager.Instance;
			mobileInstance = instance.GetMobileObjectById(num);
		}
		if (mobileInstance == null)
		{
			return null;
		}
		EquipmentObject equippedObject = mobileInstance.GetEquippedObject(text);
		if (equippedObject == null)
		{
			return null;
		}
		return equippedObject.GetComponent<DynamicObject>();
	}

	public override string Label
	{
		get
		{
			DynamicObject targetObject = GetTargetObject();
			if (targetObject == null)
			{
				// Falls back to the definition's own title when nothing is equipped in that slot.
				return TitleValue;
			}
			return targetObject.GetTooltip();
		}
	}

	public override UnityEngine.Color HighlightColor
	{
		get
		{
			DynamicObject targetObject = GetTargetObject();
			if (targetObject == null)
			{
				return UnityEngine.Color.white;
			}
			return targetObject.BaseColor;
		}
	}

	public override int Order
	{
		get
		{
			DynamicObject targetObject = GetTargetObject();
			if (targetObject == null)
			{
				return 0;
			}
			return targetObject.HueIndex;
		}
	}

	public override uint Priority
	{
		get
		{
			DynamicObject targetObject = GetTargetObject();
			if (targetObject == null)
			{
				return 0u;
			}
			return (uint)targetObject.ClientObjectProxy.ClientId;
		}
	}

	public override bool IsHoldable
	{
		get
		{
			return true;
		}
	}

	public override bool IsAllowed
	{
		get
		{
			return false;
		}
	}
}
