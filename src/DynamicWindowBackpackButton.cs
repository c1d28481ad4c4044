/*
 * Ties a window button to the backpack equipped on one mobile, either the local player or the
 * mobile whose id is passed in. After Initialize picks the target, the button's selected state
 * follows whether that backpack container is open. Clicking drops the carried object into the
 * backpack, toggles the player's own backpack, or sends a use command for another mobile's
 * backpack. Hovering shows the backpack's own hover info, or a tooltip naming its owner.
 */
using UnityEngine;

public class DynamicWindowBackpackButton : DynamicWindowDefaultButton
{
	public UIImageButton ButtonObj;

	/// <summary>
	/// Id of the mobile whose backpack this button controls; 0 if the id string fails to parse and
	/// no player exists yet.
	/// </summary>
	private ulong mWindowControlledId;

	public bool isPlayerBackpack;

	private MobileInstance GetTargetObj()
	{
		if (!isPlayerBackpack)
		{
			return ClientObjectManager.Instance.GetMobileObjectById(mWindowControlledId);
		}
		return GameObjectSingleton<ApplicationController>.Instance.Player;
	}

	private ContainerObject GetBackpack(MobileInstance target)
	{
		if (target != null)
		{
			EquipmentObject equippedObject = target.GetEquippedObject("Backpack");
			if (equippedObject != null)
			{
				return equippedObject.GetComponent<ContainerObject>();
			}
		}
		return null;
	}

	public override void Initialize(float WindowX, float WindowY, int WindowLayer, string DialogText, string WidgetClickMessage, string TargetIdString, string[] Args, DynamicWindow Parent)
	{
		base.Initialize(WindowX, WindowY, WindowLayer, DialogText, WidgetClickMessage, TargetIdString, Args, Parent);
		mWindowControlledId = 0uL;
		// A target string that isn't a ulong falls back to the local player.
		if (!ulong.TryParse(TargetIdString, out mWindowControlledId))
		{
			mWindowControlledId = ((!(GameObjectSingleton<ApplicationController>.Instance.Player != null)) ? 0uL : GameObjectSingleton<ApplicationController>.Instance.Player.ObjectId);
			isPlayerBackpack = true;
		}
		else
		{
			isPlayerBackpack = mWindowControlledId == GameObjectSingleton<ApplicationController>.Instance.Player.ObjectId;
		}
		// Polls 0.3 seconds after start, then every 0.3 seconds.
		InvokeRepeating("UpdateButton", 0.3f, 0.3f);
	}

	private void UpdateButton()
	{
		if ((bool)ButtonObj && ButtonObj.gameObject.activeInHierarchy)
		{
			ButtonObj.IsSelected = IsOpen();
		}
	}

	public void OnClick()
	{
		DynamicObject carriedObject = ClientObjectManager.Instance.GetCarriedObject();
		// A carried object takes priority over opening anything: it is dropped into the target's
		// backpack.
		if (carriedObject != null)
		{
			MobileInstance targetObj = GetTargetObj();
			ContainerObject backpack = GetBackpack(targetObj);
			if (backpack != null)
			{
				GameObjectSingleton<ApplicationController>.Instance.GameClient.SendRequestDrop(carriedObject.ObjectId, null, backpack.OwnerObjectId, false);
			}
		}
		else if (isPlayerBackpack)
		{
			new BackpackToggleAction().Execute();
		}
		else if (mWindowControlledId != 0)
		{
			MobileInstance targetObj2 = GetTargetObj();
			ContainerObject backpack2 = GetBackpack(targetObj2);
			if (backpack2 != null)
			{
				GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("use " + backpack2.OwnerObjectId, 0uL);
			}
		}
	}

	public void OnButtonMouseOver()
	{
		MobileInstance targetObj = GetTargetObj();
		ContainerObject backpack = GetBackpack(targetObj);
		// Without an equipped backpack, the tooltip still names the mobile, with symbols stripped
		// from its display name.
		if (backpack != null)
		{
			backpack.GetComponent<DynamicObject>().HandleMouseEnter();
		}
		else if (targetObj != null)
		{
			Tooltip.ShowText(ColorParser.StripSymbols(targetObj.DisplayName) + "'s Backpack", "", null);
		}
	}

	public void OnButtonMouseOut()
	{
		Tooltip.ShowText("", "", null);
	}

	private bool IsOpen()
	{
		MobileInstance targetObj = GetTargetObj();
		ContainerObject backpack = GetBackpack(targetObj);
		// A missing target or backpack counts as closed.
		return backpack != null && backpack.IsOpen;
	}
}
