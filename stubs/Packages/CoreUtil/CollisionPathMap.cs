// Stand-in for the game maker's CoreUtil collision path map: collision entries on a grid, answering which cells are blocked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CoreUtil.ShardEngineMath;

namespace CoreUtil
{
    public class CollisionEntry
    {
        public Rect2 CollisionBounds;
        public float Height;
    }

    // A mobile that blocks the path nodes within Radius of Position.
    public class MobileCollisionEntry
    {
        public Vec2 Position;
        public float Radius;
    }

    // One NodeSize cell of the map; Height is the tallest entry covering its centre.
    public sealed record CollisionNode(int CellX, int CellZ, bool Blocked, float Height)
    {
        public Rect2 WorldBounds => CollisionPathMap.CellBounds(CellX, CellZ);
    }

    // A walkable cell as the path search sees it.
    public sealed record AStarNode(int CellX, int CellZ)
    {
        public Rect2 WorldBounds => CollisionPathMap.CellBounds(CellX, CellZ);
    }

    // The map covers (0, 0) to its extents in server units, cut into NodeSize cells; a cell is blocked when an entry
    // covers its centre. Entries are indexed in BucketSize squares. Static collision data, little-endian: int32 count,
    // then per entry float height and the four ground corners of its quad in ring order, each float x, float z.
    public class CollisionPathMap
    {
        public const float NodeSize = 1f;
        private const float BucketSize = 16f;
        private readonly Vec2 extents;
        private readonly Dictionary<(int, int), List<CollisionEntry>> buckets = new Dictionary<(int, int), List<CollisionEntry>>();
        private readonly List<CollisionEntry> staticEntries = new List<CollisionEntry>();
        private readonly Dictionary<uint, List<CollisionEntry>> permanentEntries = new Dictionary<uint, List<CollisionEntry>>();
        private readonly Dictionary<ulong, List<CollisionEntry>> dynamicEntries = new Dictionary<ulong, List<CollisionEntry>>();

        public CollisionPathMap(Vec2 mapExtents)
        {
            extents = mapExtents;
        }

        public void AddPermanentCollisionEntry(uint permanentId, CollisionEntry entry) => Add(permanentEntries, permanentId, entry);

        public void AddDynamicCollisionEntry(ulong objectId, CollisionEntry entry) => Add(dynamicEntries, objectId, entry);

        // Entries are found by id; the object's position is not needed.
        public void RemoveCollisionEntriesForObject(ulong objectId, Vec2 position) => Remove(dynamicEntries, objectId);

        public void RemoveCollisionEntriesForPermanentObject(uint permanentId, Vec2 position) => Remove(permanentEntries, permanentId);

        // Drops the permanent entries whose centre lies in the area.
        public void RemoveAllPermanentEntries(AARect2 area)
        {
            foreach (uint id in new List<uint>(permanentEntries.Keys))
            {
                List<CollisionEntry> list = permanentEntries[id];
                list.RemoveAll(e =>
                {
                    AARect2 b = e.CollisionBounds.Bounds();
                    if (!area.Contains(new Vec2(b.X + b.Width / 2f, b.Z + b.Depth / 2f)))
                    {
                        return false;
                    }
                    Unindex(e);
                    return true;
                });
                if (list.Count == 0)
                {
                    permanentEntries.Remove(id);
                }
            }
        }

        // Replaces the static entries with those in the stream (format above).
        public void LoadStaticCollisionData(Stream stream, Action<float> progress = null)
        {
            staticEntries.ForEach(Unindex);
            staticEntries.Clear();
            using (BinaryReader reader = new BinaryReader(stream, Encoding.UTF8, true))
            {
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    CollisionEntry entry = new CollisionEntry { Height = reader.ReadSingle(), CollisionBounds = new Rect2(new Vec2[4]) };
                    for (int p = 0; p < 4; p++)
                    {
                        entry.CollisionBounds.Points[p] = new Vec2(reader.ReadSingle(), reader.ReadSingle());
                    }
                    staticEntries.Add(entry);
                    Index(entry);
                    progress?.Invoke((i + 1f) / count);
                }
            }
        }

        // The local box scaled, turned by the Euler angles in degrees (Unity's order: Z, then X, then Y) and moved to position.
        public static Rect3 GetWorldCollisionBounds(Vec3 position, Vec3 rotation, Vec3 scale, Rect3 local)
        {
            double ax = rotation.X * Math.PI / 180.0, ay = rotation.Y * Math.PI / 180.0, az = rotation.Z * Math.PI / 180.0;
            Rect3 world = new Rect3 { Points = new Vec3[local.Points.Length] };
            for (int i = 0; i < local.Points.Length; i++)
            {
                double x = local.Points[i].X * scale.X, y = local.Points[i].Y * scale.Y, z = local.Points[i].Z * scale.Z;
                double t = x * Math.Cos(az) - y * Math.Sin(az);
                y = x * Math.Sin(az) + y * Math.Cos(az);
                x = t;
                t = y * Math.Cos(ax) - z * Math.Sin(ax);
                z = y * Math.Sin(ax) + z * Math.Cos(ax);
                y = t;
                t = x * Math.Cos(ay) + z * Math.Sin(ay);
                z = -x * Math.Sin(ay) + z * Math.Cos(ay);
                x = t;
                world.Points[i] = new Vec3((float)(x + position.X), (float)(y + position.Y), (float)(z + position.Z));
            }
            return world;
        }

        // The cell at the location, or null outside the map.
        public CollisionNode GetNodeAt(Vec2 location)
        {
            if (location.X < 0f || location.Z < 0f || location.X >= extents.X || location.Z >= extents.Z)
            {
                return null;
            }
            int cx = (int)Math.Floor(location.X / NodeSize), cz = (int)Math.Floor(location.Z / NodeSize);
            float x = (cx + 0.5f) * NodeSize, z = (cz + 0.5f) * NodeSize, height = 0f;
            bool blocked = false;
            if (buckets.TryGetValue(BucketOf(x, z), out List<CollisionEntry> list))
            {
                foreach (CollisionEntry e in list)
                {
                    if (e.CollisionBounds.Contains(x, z))
                    {
                        blocked = true;
                        height = Math.Max(height, e.Height);
                    }
                }
            }
            return new CollisionNode(cx, cz, blocked, height);
        }

        // The walkable node at the location: null outside the map, on a blocked cell or where one of the mobiles stands.
        public AStarNode GetPathNodeAtLoc(Vec2 location, MobileCollisionEntry[] mobiles)
        {
            CollisionNode node = GetNodeAt(location);
            if (node == null || node.Blocked)
            {
                return null;
            }
            float x = (node.CellX + 0.5f) * NodeSize, z = (node.CellZ + 0.5f) * NodeSize;
            foreach (MobileCollisionEntry m in mobiles ?? Array.Empty<MobileCollisionEntry>())
            {
                if ((m.Position.X - x) * (m.Position.X - x) + (m.Position.Z - z) * (m.Position.Z - z) < m.Radius * m.Radius)
                {
                    return null;
                }
            }
            return new AStarNode(node.CellX, node.CellZ);
        }

        internal static Rect2 CellBounds(int cx, int cz)
        {
            float x0 = cx * NodeSize, z0 = cz * NodeSize, x1 = x0 + NodeSize, z1 = z0 + NodeSize;
            return new Rect2(new Vec2(x0, z1), new Vec2(x1, z1), new Vec2(x1, z0), new Vec2(x0, z0));
        }

        private void Add<T>(Dictionary<T, List<CollisionEntry>> byId, T id, CollisionEntry entry)
        {
            if (!byId.TryGetValue(id, out List<CollisionEntry> list))
            {
                byId[id] = list = new List<CollisionEntry>();
            }
            list.Add(entry);
            Index(entry);
        }

        private void Remove<T>(Dictionary<T, List<CollisionEntry>> byId, T id)
        {
            if (byId.Remove(id, out List<CollisionEntry> list))
            {
                list.ForEach(Unindex);
            }
        }

        private void Index(CollisionEntry e)
        {
            foreach ((int, int) key in BucketsOf(e))
            {
                if (!buckets.TryGetValue(key, out List<CollisionEntry> list))
                {
                    buckets[key] = list = new List<CollisionEntry>();
                }
                list.Add(e);
            }
        }

        private void Unindex(CollisionEntry e)
        {
            foreach ((int, int) key in BucketsOf(e))
            {
                if (buckets.TryGetValue(key, out List<CollisionEntry> list) && list.Remove(e) && list.Count == 0)
                {
                    buckets.Remove(key);
                }
            }
        }

        private static IEnumerable<(int, int)> BucketsOf(CollisionEntry e)
        {
            AARect2 b = e.CollisionBounds.Bounds();
            (int x0, int z0) = BucketOf(b.X, b.Z);
            (int x1, int z1) = BucketOf(b.X + b.Width, b.Z + b.Depth);
            for (int x = x0; x <= x1; x++)
            {
                for (int z = z0; z <= z1; z++)
                {
                    yield return (x, z);
                }
            }
        }

        private static (int, int) BucketOf(float x, float z) => ((int)Math.Floor(x / BucketSize), (int)Math.Floor(z / BucketSize));
    }
}
