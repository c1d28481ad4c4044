/*
 * Only holds an inspector-assigned array of effect GameObjects.
 */
using UnityEngine;

public class BuiltinEquipmentEffects : MonoBehaviour
{
    public GameObject[] Effects;
}
