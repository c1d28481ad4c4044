/*
 * Decides whether an equipment set can be shown on a model: a skinned model without the human rig
 * needs the set listed in SkinnedOverride, and any ManualBoneMap must find a root bone from this
 * transform.
 */
using UnityEngine;

using System.Linq;


public partial class EquipmentController : MonoBehaviour
{
    public bool CanShowEquipment(GameObject Model, string SetName)
    {
        // Both checks always run; each can only clear this flag, never set it back.
        bool ShowEquipment = true;
        
        if (Model.GetComponentInChildren<SkinnedMeshRenderer>() != null &&
            this.UsesHumanRig == false)
        {
            if (this.SkinnedOverride == null ||
                this.SkinnedOverride.Contains(SetName) == false)
            {
                ShowEquipment = false;
            }
        }

        ManualBoneMap ManualMap = Model.GetComponentInChildren<ManualBoneMap>();
        if (ManualMap != null)
        {
            if (ManualMap.GetRootBoneTrans(this.transform) == null)
            {
                ShowEquipment = false;
            }
        }
        
        return ShowEquipment;
    }
}
