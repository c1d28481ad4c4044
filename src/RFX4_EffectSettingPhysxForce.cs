/*
 * Each frame, copies ForceMultiplier onto the RFX4_PhysicsForceCurves of the motion's collided
 * instances and of this object's active children.
 */
using UnityEngine;

public class RFX4_EffectSettingPhysxForce : MonoBehaviour
{
    public float ForceMultiplier = 1;


    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The true argument also finds a motion component on an inactive child.
        var motion = GetComponentInChildren<RFX4_TransformMotion>(true);
        if (motion != null)
        {
            foreach (var item in motion.CollidedInstances)
            {
                var curve = item.GetComponent<RFX4_PhysicsForceCurves>();
                if (curve != null)

                    curve.forceAdditionalMultiplier = ForceMultiplier;
            }
        }
        // Without the includeInactive flag, curves on inactive children are skipped here.
        var trails = GetComponentsInChildren<RFX4_PhysicsForceCurves>();
        foreach (var item in trails)
        {
            if (item != null) item.forceAdditionalMultiplier = ForceMultiplier;
        }
    }
}
