/// <summary>
/// Stands for a world object whose numeric id is stored in Category2. Label, IconName and
/// IsHoldable each look that object up again on every read.
/// </summary>
public class ObjectInteractionInfo : ItemDefinition
{
	public ObjectInteractionInfo()
	{
	}

	private DynamicObject GetTargetObject()
	{
		ulong id = 0uL;
		// An id that is empty or not numeric gives null, just as an unknown id does.
		if (!ulong.TryParse(this.Category2, out id))
		{
			return null;
		}
		return ClientObjectManager.Instance.GetDynamicObjectById(id);
	}

	public override string Label
	{
		get
		{
			DynamicObject targetObject = this.GetTargetObject();
			if (targetObject == null)
			{
				string text = "";
				// This class's IsHoldable is false when no object is found, so the red missing
				// marker gets appended.
				if (!this.IsHoldable)
				{
					text = "\n[FF0000]Item Missing[-]";
				}
				return base.Label + text;
			}
			return targetObject.GetTooltip();
		}
	}

	public override string IconName
	{
		get
		{
			DynamicObject targetObject = this.GetTargetObject();
			if (targetObject != null)
			{
				return targetObject.DisplayName;
			}
			return null;
		}
	}

	public override bool IsHoldable
	{
		get
		{
			if (!base.IsHoldable)
			{
				return false;
			}
			DynamicObject targetObject = this.GetTargetObject();
			if (targetObject == null)
			{
				return false;
			}
			LocalPlayer player = GameObjectSingleton<ApplicationController>.Instance.Player;
			// The item is holdable only when the object's top-level container is the local player.
			if (ClientObjectManager.Instance.GetTopLevelObject(targetObject) != player)
			{
				return false;
			}
			return true;
		}
	}
}
