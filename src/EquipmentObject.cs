using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Equipment side of an item prefab: the slot and weapon grip it takes, the model worn on each body, and the copies
/// of that model on the wearer (EquipmentMeshTrans) and in paperdoll scenes (EquipmentWindowMeshTrans).
/// </summary>
public class EquipmentObject : MonoBehaviour
{
    public enum WeaponGripType
    {
        Invalid,
        OneHanded,
        TwoHanded,
        Spear,
        Bow
    }

    [Serializable]
    public class WearerPrefab
    {
        public int ClientId;
        public GameObject Prefab;
    }

    public string EquipmentSlot = "";
    public WeaponGripType WeaponGrip;
    public bool HideTorch;
    public string EquipmentMaterial = "";
    public GameObject EquipmentPrefab;
    public WearerPrefab[] WearerPrefabs = new WearerPrefab[0];
    public Transform EquipmentMeshTrans;
    public List<Transform> EquipmentWindowMeshTrans = new List<Transform>();

    /// <summary>
    /// The server id of the item this component sits on.
    /// </summary>
    public ulong ObjectId
    {
        get
        {
            DynamicObject item = GetComponent<DynamicObject>();
            return item != null ? item.ObjectId : 0;
        }
    }

    public ulong DMCIODGEHCN => ObjectId;

    /// <summary>
    /// The model worn by a body of the given client id; EquipmentPrefab for bodies without their own.
    /// </summary>
    public GameObject GetPrefabForClientId(int clientId)
    {
        WearerPrefab wearer = WearerPrefabs.FirstOrDefault(entry => entry.ClientId == clientId);
        return wearer != null ? wearer.Prefab : EquipmentPrefab;
    }
}
