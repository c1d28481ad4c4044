/*
 * Hides the named equip slot on a mobile while equipped, restoring it on unequip.
 */
using UnityEngine;

public class HideEquipSlot : MonoBehaviour
{
	public string EquipSlot;
	public void OnUnequip(MobileInstance mobile)
	{
		// Null or empty slot names skip the call.
		if (EquipSlot != null && EquipSlot != "")
			mobile.SetEquipSlotVisible(EquipSlot,true);
	}
	public void OnEquip(MobileInstance mobile)
	{
		if (EquipSlot != null && EquipSlot != "")
			mobile.SetEquipSlotVisible(EquipSlot,false);
	}
}
