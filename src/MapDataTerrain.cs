/*
 * Adds this object's terrain and terrain collider to MapData's shared lists when it starts and
 * tells ClientObjectManager it has loaded; removes both again when the object is destroyed.
 */
using UnityEngine;

public class MapDataTerrain : MonoBehaviour
{
	private void Start()
	{
		MapData.Instance.TerrainColliders.Add(base.GetComponent<TerrainCollider>());
		MapData.Instance.Terrains.Add(base.GetComponent<Terrain>());
		ClientObjectManager.Instance.OnTerrainLoaded(this);
	}

	private void OnDestroy()
	{
		// Removal is skipped when no MapData instance exists, so destroying the terrain then does
		// not fail.
		if (MapData.Instance != null)
		{
			MapData.Instance.TerrainColliders.Remove(base.GetComponent<TerrainCollider>());
			MapData.Instance.Terrains.Remove(base.GetComponent<Terrain>());
		}
	}
}
