/*
 * Declares two public, Inspector-editable fields that Unity serializes on this partial
 * MonoBehaviour component.
 */
using UnityEngine;

public partial class EquipmentController : MonoBehaviour
{
    public bool UsesHumanRig;
    public string[] SkinnedOverride;
}
