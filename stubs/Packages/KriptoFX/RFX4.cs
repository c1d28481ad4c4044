// Stand-in for the KriptoFX RFX4 pack's motion, collision and curve components: they hold the values the effect settings scripts set; nothing moves or is drawn.
using System.Collections.Generic;
using UnityEngine;

public class RFX4_TransformMotion : MonoBehaviour
{
    public float Distance;
    public float Speed;
    public float HUE;
    public LayerMask CollidesWith = -1;
    public List<GameObject> CollidedInstances = new List<GameObject>();
}

public class RFX4_RaycastCollision : MonoBehaviour
{
    public float RaycastDistance;
    public float HUE;
}

public class RFX4_PhysicsForceCurves : MonoBehaviour
{
    public float forceAdditionalMultiplier = 1f;
}

public class RFX4_LightCurves : MonoBehaviour
{
    public float GraphIntensityMultiplier = 1f;
    public bool canUpdate = true;
}

public class RFX4_ShaderColorGradient : MonoBehaviour
{
    public float TimeMultiplier = 1f;
    public bool canUpdate = true;
}

public class RFX4_ShaderFloatCurve : MonoBehaviour
{
    public float GraphTimeMultiplier = 1f;
}
