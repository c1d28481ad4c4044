/*
 * Hides every direct child of this object whenever the component is enabled, in edit mode as well
 * as play mode.
 */
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    [ExecuteInEditMode]
    public class MobileControlRig : MonoBehaviour
    {
        private void OnEnable()
        {
            CheckEnableControlRig();
        }


        private void EnableControlRig(bool enabled)
        {
            foreach (Transform child in transform)
                child.gameObject.SetActive(enabled);
        }


        private void CheckEnableControlRig()
        {
            // Always passes false, so children are never switched back on here.
            EnableControlRig(false);
        }
    }
}
