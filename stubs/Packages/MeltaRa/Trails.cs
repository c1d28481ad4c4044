// Stand-in for the MeltaRa trail effects: trail components that hold their emit state and forces; no trail is built or drawn.
using UnityEngine;

namespace MeltaRa.Effects.Trails
{
    public class TrailRenderer_Base : MonoBehaviour
    {
        public bool Emit = true;

        // Shifts the trail's points with its object; this stand-in keeps no points.
        public void Translate(Vector3 offset)
        {
        }
    }

    public class SmoothTrail : TrailRenderer_Base
    {
    }

    public class SmokeTrail : TrailRenderer_Base
    {
    }

    public class SmokePlume : TrailRenderer_Base
    {
        public Vector3 ConstantForce;
    }
}

// The trail demo's tank shell, a prefab type.
public class TankProjectile : MonoBehaviour
{
}
