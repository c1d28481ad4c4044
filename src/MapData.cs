using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The loaded map's data (one per map scene): its extents and origin in server space, its permanent-object and
/// static-collision files, and the terrains registered by MapDataTerrain.
/// </summary>
public class MapData : MonoBehaviour
{
    public static MapData Instance;

    public TextAsset PermanentObjectsData;

    public TextAsset StaticCollisionData;

    /// <summary>Size of the map in server units along X and Z (GodViewMinimap spans ±1024).</summary>
    public Vector2 MapExtents = new Vector2(2048f, 2048f);

    /// <summary>Client position of the server origin.</summary>
    public Vector3 OriginOffset;

    public List<TerrainCollider> TerrainColliders = new List<TerrainCollider>();

    public List<Terrain> Terrains = new List<Terrain>();

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
