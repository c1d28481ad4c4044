/*
 * Copies this component's distance, collision mask and speed onto child motion, raycast and
 * particle components each time the object is enabled, scaling speed from a value captured once in
 * Awake.
 */
using UnityEngine;

public class RFX4_EffectSettingProjectile : MonoBehaviour
{
    public float FlyDistanceForProjectiles = 30f;
    public float SpeedMultiplier = 1f;
    public LayerMask CollidesWith = -1;
    /// <summary>
    /// Captured once so repeated enables multiply the original speed rather than compounding, e.g.
    /// speed 10 with multiplier 2 gives 20 every time.
    /// </summary>
    private float startSpeed;
    private const string DistanceParticleName = "Distance";

    private void Awake()
    {
        RFX4_TransformMotion rFX4_TransformMotion = GetComponentInChildren<RFX4_TransformMotion>(true);
        if (rFX4_TransformMotion != null)
        {
            startSpeed = rFX4_TransformMotion.Speed;
        }
    }

    private void OnEnable()
    {
        RFX4_TransformMotion rFX4_TransformMotion = GetComponentInChildren<RFX4_TransformMotion>(true);
        if (rFX4_TransformMotion != null)
        {
            rFX4_TransformMotion.Distance = FlyDistanceForProjectiles;
            rFX4_TransformMotion.CollidesWith = CollidesWith;
            rFX4_TransformMotion.Speed = startSpeed * SpeedMultiplier;
        }
        RFX4_RaycastCollision rFX4_RaycastCollision = GetComponentInChildren<RFX4_RaycastCollision>(true);
        if (rFX4_RaycastCollision != null)
        {
            rFX4_RaycastCollision.RaycastDistance = FlyDistanceForProjectiles;
        }
        // Unlike the lookups above, this call skips inactive children.
        ParticleSystem[] componentsInChildren = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particleSystem in componentsInChildren)
        {
            if (particleSystem.name.Contains(DistanceParticleName))
            {
                // Dividing by the largest start size makes size times length scale equal the fly
                // distance, e.g. 30 / 2 gives 15.
                particleSystem.GetComponent<ParticleSystemRenderer>().lengthScale = FlyDistanceForProjectiles / particleSystem.main.startSize.constantMax;
            }
        }
    }
}
