// Stand-in for Unity's Terrain, TerrainData, TerrainLayer, TerrainCollider and Tree: a flat terrain whose settings and splat maps are held.
namespace UnityEngine
{
    public sealed class Terrain : Behaviour
    {
        public TerrainData terrainData { get; set; }
        public float basemapDistance { get; set; } = 1000f;
        public Material materialTemplate { get; set; }
        public bool drawTreesAndFoliage { get; set; } = true;
    }

    public sealed class TerrainLayer : Object
    {
        public Texture2D diffuseTexture { get; set; }
        public Texture2D normalMapTexture { get; set; }
        public Vector2 tileOffset { get; set; }
        public Vector2 tileSize { get; set; } = new Vector2(15f, 15f);
    }

    public sealed class TerrainData : Object
    {
        float[,,] alphamaps;

        public Vector3 size { get; set; } = new Vector3(1000f, 600f, 1000f);
        public TerrainLayer[] terrainLayers { get; set; } = new TerrainLayer[0];
        /// <summary>
        /// Fixed at 512 in this stub; Unity's alphamapResolution can be set.
        /// </summary>
        const int alphamapResolution = 512;
        int alphamapLayers => terrainLayers.Length;
        public int alphamapWidth => alphamapResolution;
        public int alphamapHeight => alphamapResolution;

        // Flat ground: every slope is 0 degrees.
        public float GetSteepness(float x, float y) { return 0f; }

        // Stored weight, or the default of a fresh terrain: all on the first layer.
        float Weight(int y, int x, int layer)
        {
            return alphamaps != null && y < alphamaps.GetLength(0) && x < alphamaps.GetLength(1) && layer < alphamaps.GetLength(2)
                ? alphamaps[y, x, layer] : (layer == 0 ? 1f : 0f);
        }

        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            float[,,] map = new float[height, width, alphamapLayers];
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                    for (int l = 0; l < alphamapLayers; l++)
                        map[j, i, l] = Weight(y + j, x + i, l);
            return map;
        }

        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            int layers = map.GetLength(2), res = alphamapResolution;
            if (alphamaps == null || alphamaps.GetLength(2) != layers)
            {
                float[,,] grown = new float[res, res, layers];
                for (int j = 0; j < res; j++)
                    for (int i = 0; i < res; i++)
                        for (int l = 0; l < layers; l++)
                            grown[j, i, l] = Weight(j, i, l);
                alphamaps = grown;
            }
            // Rows and columns past the map edge are dropped here; Unity throws when the block
            // runs out of bounds.
            for (int j = 0; j < map.GetLength(0) && y + j < res; j++)
                for (int i = 0; i < map.GetLength(1) && x + i < res; i++)
                    for (int l = 0; l < layers; l++)
                        alphamaps[y + j, x + i, l] = map[j, i, l];
        }
    }

    public class TerrainCollider : Collider
    {
        public TerrainData terrainData { get; set; }

        internal override Bounds LocalBounds
        {
            get
            {
                TerrainData data = terrainData ?? GetComponent<Terrain>()?.terrainData;
                Vector3 s = data != null ? data.size : Vector3.zero;
                return new Bounds(new Vector3(s.x * 0.5f, 0f, s.z * 0.5f), new Vector3(s.x, 0f, s.z));
            }
        }
    }

    public sealed class Tree : Component { }
}
