using UnityEngine;

public class EquipmentObject : MonoBehaviour
{
}
