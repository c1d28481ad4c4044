// Stand-in for Unity's textures: sizes, settings and pixel arrays held; nothing is uploaded or drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20 }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7, ARGB2101010 = 8, DefaultHDR = 9, ARGBFloat = 11, RGFloat = 12, RGHalf = 13, RFloat = 14, RHalf = 15, R8 = 16, RGB111110Float = 22 }
    public enum RenderTextureReadWrite { Default, Linear, sRGB }

    public struct RenderBuffer { }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
        public float mipMapBias { get; set; }
        public UnityEngine.Rendering.TextureDimension dimension { get; set; } = UnityEngine.Rendering.TextureDimension.Tex2D;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
            mipmapCount = mipChain ? 1 + (int)Math.Floor(Math.Log(Math.Max(1, Math.Max(width, height)), 2)) : 1;
            pixels = new Color[width * height];
        }

        public TextureFormat format { get; }
        public int mipmapCount { get; }

        public Color GetPixel(int x, int y)
        {
            // Coordinates are always clamped here, whatever wrapMode is; Unity repeats them when
            // wrapMode is Repeat.
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return pixels.Length > 0 ? pixels[y * width + x] : default(Color);
        }

        public void SetPixels(Color[] colors) { SetPixels(colors, 0); }

        public void SetPixels(Color[] colors, int miplevel)
        {
            // Mip levels other than 0 are ignored here, and an array of the wrong length is copied
            // as far as it fits; Unity writes the given mip level and reports a wrong length as an
            // error.
            if (miplevel == 0)
            {
                Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length));
            }
        }

        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }

        // Reads the active render texture back: what the camera that draws into it shows at each pixel (for picking).
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            Camera camera = Array.Find(FindObjectsOfType<Camera>(), c => c.targetTexture != null && c.targetTexture == RenderTexture.active);
            for (int y = 0; camera != null && y < (int)source.height && destY + y < height; y++)
            {
                for (int x = 0; x < (int)source.width && destX + x < width; x++)
                {
                    pixels[(destY + y) * width + destX + x] = camera.PickedColor(source.x + x, source.y + y);
                }
            }
        }

        // No image codec: the pixels as RGBA bytes.
        public byte[] EncodeToPNG()
        {
            byte[] bytes = new byte[pixels.Length * 4];
            for (int i = 0; i < pixels.Length; i++)
            {
                Color32 c = pixels[i];
                bytes[i * 4] = c.r; bytes[i * 4 + 1] = c.g; bytes[i * 4 + 2] = c.b; bytes[i * 4 + 3] = c.a;
            }
            return bytes;
        }
    }

    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> pool = new List<RenderTexture>();
        bool created;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth, format, RenderTextureReadWrite.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
        }

        public static RenderTexture active { get; set; }
        public int depth { get; }
        public RenderTextureFormat format { get; }
        public bool useMipMap { get; set; }
        public RenderBuffer colorBuffer => default(RenderBuffer);
        public RenderBuffer depthBuffer => default(RenderBuffer);

        public bool IsCreated() { return created; }
        public bool Create() { return created = true; }
        public void Release() { created = false; }
        public void DiscardContents() { }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            RenderTexture rt = pool.Find(t => t.width == width && t.height == height && t.depth == depthBuffer && t.format == format);
            if (rt == null)
            {
                return new RenderTexture(width, height, depthBuffer, format);
            }
            pool.Remove(rt);
            return rt;
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null && !pool.Contains(temp))
            {
                pool.Add(temp);
            }
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum TextureDimension { Unknown = -1, None = 0, Any = 1, Tex2D = 2, Tex3D = 3, Cube = 4, Tex2DArray = 5, CubeArray = 6 }
}
