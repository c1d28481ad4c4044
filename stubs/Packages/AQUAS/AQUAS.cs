// Stand-in for the AQUAS water asset's camera helper and reflection switch; nothing is rendered.
using UnityEngine;

public class AQUAS_Camera : MonoBehaviour
{
}

public class AQUAS_Reflection : MonoBehaviour
{
    private static bool reflectionsEnabled;

    public static void SetRelectionsEnabled(bool enabled)
    {
        reflectionsEnabled = enabled;
    }
}
