/*
 * Each frame its animator state is active, asks the parent MobileInstance to toggle a bone found
 * by name, passing the grip value. The instance and bone are looked up once, on entry.
 */
using UnityEngine;

public class GripBoneToggleBehaviour : StateMachineBehaviour
{
    public ManualBoneMap.BoneAnchor BoneName;
    public int WeaponGrip;
    private MobileInstance mobile;
    private Transform bone;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // If the bone search fails, bone stays null, it is not retried, and updates do nothing.
        if (mobile == null)
        {
            mobile = animator.GetComponentInParent<MobileInstance>();
            if (mobile != null)
            {
                bone = TransformExtensions2.FindChildByRecursive(mobile.transform, BoneName.ToString());
            }
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (mobile != null && bone != null)
        {
            mobile.ActivateBoneToggle(bone, WeaponGrip);
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
