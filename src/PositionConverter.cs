using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CoreUtil;
using CoreUtil.ShardEngineMath;
using UnityEngine;

/// <summary>
/// Converts between client (Unity) space and server space, and holds the layers, surface and raycast
/// helpers, effect-argument and timer parsing, hierarchy search and colour codes the client shares.
/// Server X/Z are client x/z less the map's origin offset; Y is the same in both.
/// </summary>
public static class PositionConverter
{
    [Flags]
    public enum SurfaceFilter
    {
        Static = 1,
        Dynamic = 2,
        StaticAndDynamic = Static | Dynamic,
        All = -1
    }

    public enum SurfaceHitKind
    {
        None = 0,
        Object,
        Terrain
    }

    private const float ProbeLift = 2f;
    private static readonly Regex TimerToken = new Regex(@"\[(TIMER|CLOCK):(\d+)\]");
    private static Texture hueTexture;

    public static readonly int DefaultRendererLayer = 0;
    public static readonly int UILayer = LayerMask.NameToLayer("UI");
    private static readonly int TerrainRendererLayer = LayerMask.NameToLayer("Terrain");
    public static readonly int GroundLayer = LayerMask.NameToLayer("Ground");
    public static readonly int PortalLayer = LayerMask.NameToLayer("Portal");
    public static readonly int PlayerLayer = LayerMask.NameToLayer("Player");
    public static readonly int MouseOnlyLayer = LayerMask.NameToLayer("MouseOnly");
    public static readonly int ParticlesLayer = LayerMask.NameToLayer("Particles");
    public static readonly int EffectsLayer = LayerMask.NameToLayer("Effects");
    public static readonly int NonLandingRendererLayer = LayerMask.NameToLayer("NonLanding");
    public static readonly int MiniMapBuildingsLayer = LayerMask.NameToLayer("MinimapBuildings");
    public static readonly int MouseOverLayer = LayerMask.NameToLayer("MouseOver");
    public static readonly int MouseOverPriorityLayer = LayerMask.NameToLayer("MouseOverPriority");
    public static readonly int WorldObjectLayer = LayerMask.NameToLayer("WorldObject");
    public static readonly int CarriedObjectLayer = LayerMask.NameToLayer("CarriedObject");
    public static readonly int GroundObjectLayer = LayerMask.NameToLayer("GroundObject");
    public static readonly int CarrySlotLayer = LayerMask.NameToLayer("CarrySlot");
    public static readonly int CKEFELFMFIL = LayerMask.NameToLayer("TransparencyCollider");
    public static readonly int JJOKACMJFBE = LayerMask.NameToLayer("TransparentFX");
    public static readonly int GroundRaycastMask = 1 << GroundLayer | 1 << TerrainRendererLayer;

    /// <summary>Client position of the server origin: the map's origin offset (zero without a map).</summary>
    public static Vector3 OANOLFNJFGF => MapData.Instance != null ? MapData.Instance.OriginOffset : Vector3.zero;

    public static Shader HueShader => Shader.Find("Custom/Diffuse-Hue");

    /// <summary>The hue table the hue shader indexes with <c>_Hue</c>: one texel per hue step.</summary>
    public static Texture HueTexture
    {
        get
        {
            if (hueTexture == null)
            {
                Texture2D table = new Texture2D(256, 1) { name = "HueTable" };
                Color[] colors = new Color[256];
                for (int i = 0; i < colors.Length; i++)
                {
                    colors[i] = Color.HSVToRGB(i / 256f, 1f, 1f);
                }
                table.SetPixels(colors);
                table.Apply();
                hueTexture = table;
            }
            return hueTexture;
        }
    }

    /// <summary>Server position of a client point; with <paramref name="onSurface"/> its height is the surface below it.</summary>
    public static Vec3 ConvertToServerPos(Vector3 pos, bool onSurface = false)
    {
        Vector3 o = OANOLFNJFGF;
        return new Vec3(pos.x - o.x, onSurface ? GetDynamicSurfaceY(pos) : pos.y, pos.z - o.z);
    }

    public static Vec2 ConvertToServerPos2(Vector3 pos)
    {
        Vector3 o = OANOLFNJFGF;
        return new Vec2(pos.x - o.x, pos.z - o.z);
    }

    /// <summary>Client position of a server point; with <paramref name="onSurface"/> its height is the surface below it.</summary>
    public static Vector3 ConvertToClientPos(this Vec3 pos, bool onSurface = false)
    {
        Vector3 o = OANOLFNJFGF;
        Vector3 client = new Vector3(pos.X + o.x, pos.Y, pos.Z + o.z);
        if (onSurface)
        {
            client.y = GetDynamicSurfaceY(client);
        }
        return client;
    }

    public static Vector3 CreateFromVec3(Vec3 v) => new Vector3(v.X, v.Y, v.Z);

    public static Vec3 CreateFromVector3(Vector3 v) => new Vec3(v.x, v.y, v.z);

    public static Vector2 CreateFromVec2(Vec2 v) => new Vector2(v.X, v.Z);

    /// <summary>The collision entry of a local box placed at a server position, scale and rotation: its footprint and top.</summary>
    public static CollisionEntry ConvertToCollisionEntry(Rect3 local, Vec3 position, Vec3 scale, Vec3 rotation)
    {
        Rect3 world = CollisionPathMap.GetWorldCollisionBounds(position, rotation, scale, local);
        float top = float.MinValue;
        foreach (Vec3 p in world.Points)
        {
            top = Math.Max(top, p.Y);
        }
        return new CollisionEntry { CollisionBounds = new Rect2(world), Height = top };
    }

    /// <summary>Centre of a box given in the transform's own space, in the space of the transform's parent.</summary>
    public static Vector3 GetColliderLocalVertexPosition(Transform t, Bounds box)
    {
        return t.localPosition + t.localRotation * Vector3.Scale(box.center, t.localScale);
    }

    /// <summary>
    /// The value of <paramref name="key"/> in effect arguments written <c>key=value</c>, pairs separated by ';':
    /// "" for a key without value, null when the key is absent.
    /// </summary>
    public static string ExtractEffectArg(string effectArgs, string key)
    {
        if (string.IsNullOrEmpty(effectArgs))
        {
            return null;
        }
        foreach (string pair in effectArgs.Split(';'))
        {
            int eq = pair.IndexOf('=');
            if ((eq < 0 ? pair : pair.Substring(0, eq)).Trim() == key)
            {
                return eq < 0 ? "" : pair.Substring(eq + 1).Trim();
            }
        }
        return null;
    }

    /// <summary>First transform named <paramref name="name"/> in the hierarchy under <paramref name="root"/>, root included.</summary>
    public static Transform SearchHierarchyForTransform(Transform root, string name)
    {
        foreach (Transform t in SearchHierarchyForTransforms(root, name))
        {
            return t;
        }
        return null;
    }

    public static IEnumerable<Transform> SearchHierarchyForTransforms(Transform root, string name)
    {
        if (root == null)
        {
            yield break;
        }
        if (root.name == name)
        {
            yield return root;
        }
        for (int i = 0; i < root.childCount; i++)
        {
            foreach (Transform t in SearchHierarchyForTransforms(root.GetChild(i), name))
            {
                yield return t;
            }
        }
    }

    /// <summary>Puts every object of the hierarchy that passes the filter (all when null) on the layer.</summary>
    public static void SetLayerRecursively(GameObject root, int layer, Func<GameObject, bool> filter)
    {
        if (filter == null || filter(root))
        {
            root.layer = layer;
        }
        foreach (Transform child in root.transform)
        {
            SetLayerRecursively(child.gameObject, layer, filter);
        }
    }

    public static void SetRendererLayerRecursively(GameObject root, int layer)
    {
        SetLayerRecursively(root, layer, go => go.GetComponent<Renderer>() != null);
    }

    /// <summary>
    /// Nearest surface the ray hits: colliders under a DynamicObject count as dynamic, the rest as static;
    /// the player's, mouse-only and mouse-over (picking) layers are passed through unless the filter is All.
    /// </summary>
    public static SurfaceHitKind GetSurfaceHit(Ray ray, out RaycastHit hit, SurfaceFilter filter)
    {
        foreach (RaycastHit h in Physics.RaycastAll(ray))
        {
            int layer = h.collider.gameObject.layer;
            if (filter != SurfaceFilter.All && (layer == PlayerLayer || layer == MouseOnlyLayer || layer == MouseOverLayer))
            {
                continue;
            }
            SurfaceFilter kind = h.collider.GetComponentInParent<DynamicObject>() != null ? SurfaceFilter.Dynamic : SurfaceFilter.Static;
            if ((filter & kind) != 0)
            {
                hit = h;
                return h.collider is TerrainCollider ? SurfaceHitKind.Terrain : SurfaceHitKind.Object;
            }
        }
        hit = default(RaycastHit);
        return SurfaceHitKind.None;
    }

    public static bool RaycastDown(Vector3 from, int mask, out RaycastHit hit)
    {
        return Physics.Raycast(from + Vector3.up * ProbeLift, Vector3.down, out hit, float.PositiveInfinity, mask);
    }

    /// <summary>The ground (ground and terrain layers) below a point; an empty hit when there is none.</summary>
    public static RaycastHit GetRayCastHitFromPos(Vector3 pos)
    {
        RaycastDown(pos, GroundRaycastMask, out RaycastHit hit);
        return hit;
    }

    /// <summary>Height of the first static or dynamic surface below a point; the point's own height when there is none.</summary>
    public static float GetDynamicSurfaceY(Vector3 pos)
    {
        return GetSurfaceHit(new Ray(pos + Vector3.up * ProbeLift, Vector3.down), out RaycastHit hit, SurfaceFilter.StaticAndDynamic) != SurfaceHitKind.None ? hit.point.y : pos.y;
    }

    /// <summary>The terrain layer with the most weight at a point: its index, tile size and texture name.</summary>
    public static void GetTerrainTextureAtLocation(Vector3 pos, out int index, out float tileSize, out string name)
    {
        index = -1;
        tileSize = 0f;
        name = null;
        IEnumerable<Terrain> terrains = MapData.Instance != null ? MapData.Instance.Terrains : (IEnumerable<Terrain>)UnityEngine.Object.FindObjectsOfType<Terrain>();
        foreach (Terrain terrain in terrains)
        {
            TerrainData data = terrain.terrainData;
            Vector3 local = pos - terrain.transform.position;
            if (data == null || local.x < 0f || local.z < 0f || local.x > data.size.x || local.z > data.size.z)
            {
                continue;
            }
            int x = Math.Min((int)(local.x / data.size.x * data.alphamapWidth), data.alphamapWidth - 1);
            int z = Math.Min((int)(local.z / data.size.z * data.alphamapHeight), data.alphamapHeight - 1);
            float[,,] weights = data.GetAlphamaps(x, z, 1, 1);
            for (int i = 0; i < weights.GetLength(2); i++)
            {
                if (index < 0 || weights[0, 0, i] > weights[0, 0, index])
                {
                    index = i;
                }
            }
            if (index >= 0)
            {
                TerrainLayer layer = data.terrainLayers[index];
                tileSize = layer.tileSize.x;
                name = layer.diffuseTexture != null ? layer.diffuseTexture.name : null;
            }
            return;
        }
    }

    /// <summary>A colour from a 24-bit RGB code (a hue code or a picking id).</summary>
    public static Color ConvertToColor(uint code)
    {
        return new Color32((byte)(code >> 16), (byte)(code >> 8), (byte)code, 255);
    }

    /// <summary>The RGB code of a colour; inverse of ConvertToColor.</summary>
    public static uint GetIdFromColor(Color color)
    {
        Color32 c = color;
        return (uint)c.r << 16 | (uint)c.g << 8 | c.b;
    }

    /// <summary>
    /// Finds a countdown token, <c>[TIMER:seconds]</c> (shown as hours) or <c>[CLOCK:seconds]</c> (shown as a clock under an
    /// hour), and splits the text around it.
    /// </summary>
    public static bool TryParseTimer(string text, out string prefix, out string postfix, out TimeSpan time, out bool clock)
    {
        Match m = text != null ? TimerToken.Match(text) : Match.Empty;
        prefix = m.Success ? text.Substring(0, m.Index) : null;
        postfix = m.Success ? text.Substring(m.Index + m.Length) : null;
        time = m.Success ? TimeSpan.FromSeconds(double.Parse(m.Groups[2].Value)) : TimeSpan.Zero;
        clock = m.Success && m.Groups[1].Value == "CLOCK";
        return m.Success;
    }

    /// <summary>Replaces each countdown token with the time left after <paramref name="elapsed"/>.</summary>
    public static string TryTokenizeTimer(string text, TimeSpan elapsed)
    {
        return TimerToken.Replace(text, m =>
        {
            TimeSpan left = TimeSpan.FromSeconds(Math.Max(0.0, double.Parse(m.Groups[2].Value) - elapsed.TotalSeconds));
            if (m.Groups[1].Value == "CLOCK" && left.TotalMinutes < 60.0)
            {
                return left.ToString(left.TotalSeconds < 60.0 ? "s's'" : "m'm 's's'");
            }
            return Mathf.FloorToInt((float)left.TotalHours) + "h " + left.ToString("m'm 's's'");
        });
    }
}
