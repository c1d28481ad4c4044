// Stand-in for the Relief Terrain Pack pieces the demo GUIs use: the LOD manager's switches, the terrain's global settings and the FPS meter; no terrain shading happens.
using UnityEngine;

public class FPSmeter : MonoBehaviour
{
    public static float fps;

    private void Update()
    {
        if (Time.deltaTime > 0f)
        {
            fps = 1f / Time.deltaTime;
        }
    }
}

public class RTP_LODmanager : MonoBehaviour
{
    public ShadingModel RTP_LODlevel;
    public bool RTP_SHADOWS;
    public bool RTP_SOFT_SHADOWS;
    public bool RTP_SNOW_FIRST;

    public void RefreshLODlevel()
    {
    }
}

public class ReliefTerrainGlobalSettingsHolder
{
    public float _snow_strength;

    public void Refresh()
    {
    }
}

public class ReliefTerrain : MonoBehaviour
{
    public ReliefTerrainGlobalSettingsHolder globalSettingsHolder = new ReliefTerrainGlobalSettingsHolder();
}

public class GeometryVsTerrainBlend : MonoBehaviour
{
}
