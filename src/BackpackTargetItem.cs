/*
 * Finds the item this definition stands for by searching the local player's equipped "Backpack" by
 * caption. The search goes depth-first through the backpack's contents, testing each object's
 * display name before descending into it if it is a container, and returns the first match. Label,
 * IconName and IsHoldable each rerun this search on every read.
 */
using UnityEngine;

public class BackpackTargetItem : ItemDefinition
{
	public override string Label
	{
		get
		{
			DynamicObject targetObject = GetTargetObject();
			if (targetObject == null)
			{
				// IsHoldable returns false whenever the search finds nothing, so the red "Item
				// Missing" line is normally appended here.
				string arg = "";
				if (!IsHoldable)
				{
					arg = "\n[FF0000]Item Missing[-]";
				}
				return base.Label + arg;
			}
			return targetObject.GetTooltip();
		}
	}

	public override string IconName
	{
		get
		{
			DynamicObject targetObject = GetTargetObject();
			if (targetObject != null)
			{
				return targetObject.DisplayName;
			}
			return null;
		}
	}

	private DynamicObject GetTargetObjectRecursive(DynamicObject container)
	{
		var objectsInContainer = ClientObjectManager.Instance.GetObjectsInContainer(container.ObjectId);
		foreach (DynamicObject dynamicObject in objectsInContainer)
		{
			// Matching is by substring with string.Contains, which is case-sensitive; for example,
			// Caption "Rope" also matches "Long Rope".
			if (dynamicObject.DisplayName.Contains(Caption))
			{
				return dynamicObject;
			}
			if (dynamicObject.IsContainer())
			{
				DynamicObject targetObjectRecursive = GetTargetObjectRecursive(dynamicObject);
				if (targetObjectRecursive != null && targetObjectRecursive.DisplayName.Contains(Caption))
				{
					return targetObjectRecursive;
				}
			}
		}
		return null;
	}

	private DynamicObject GetTargetObject()
	{
		LocalPlayer player = GameObjectSingleton<ApplicationController>.Instance.Player;
		if (player == null)
		{
			return null;
		}
		// Without a player or an equipped backpack there is nothing to search, so callers get
		// null.
		EquipmentObject equippedObject = player.GetEquippedObject("Backpack");
		if (equippedObject == null)
		{
			return null;
		}
		var objectsInContainer = ClientObjectManager.Instance.GetObjectsInContainer(equippedObject.ObjectId);
		foreach (DynamicObject dynamicObject in objectsInContainer)
		{
			if (dynamicObject.DisplayName.Contains(Caption))
			{
				return dynamicObject;
			}
			if (dynamicObject.IsContainer())
			{
				DynamicObject targetObjectRecursive = GetTargetObjectRecursive(dynamicObject);
				if (targetObjectRecursive != null && targetObjectRecursive.DisplayName.Contains(Caption))
				{
					return targetObjectRecursive;
				}
			}
		}
		return null;
	}

	public override bool IsHoldable
	{
		get
		{
			if (!base.IsHoldable)
			{
				return false;
			}
			DynamicObject targetObject = GetTargetObject();
			if (targetObject == null)
			{
				return false;
			}
			LocalPlayer player = GameObjectSingleton<ApplicationController>.Instance.Player;
			// Being found is not enough: the target's top-level container must be the local
			// player.
			if (player == null || ClientObjectManager.Instance.GetTopLevelObject(targetObject) != player)
			{
				return false;
			}
			return true;
		}
	}
}
