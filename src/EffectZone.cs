using UnityEngine;

/// <summary>
/// A volume that weighs how far a point is inside it: 1 within the zone's box (its collider's bounds, or the
/// object's position and scale without one), falling linearly to 0 over BlendDistance outside it.
/// </summary>
public class EffectZone : MonoBehaviour
{
    public float BlendDistance = 10f;

    private Collider zoneCollider;

    protected virtual void Start()
    {
        zoneCollider = GetComponent<Collider>();
    }

    public float GetZoneWeight(Vector3 position)
    {
        Bounds zone = zoneCollider != null ? zoneCollider.bounds : new Bounds(transform.position, transform.lossyScale);
        float distance = Mathf.Sqrt(zone.SqrDistance(position));
        if (distance <= 0f)
        {
            return 1f;
        }
        return BlendDistance > 0f ? Mathf.Clamp01(1f - distance / BlendDistance) : 0f;
    }
}
