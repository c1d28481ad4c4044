/*
 * Builds and caches square mipmapped textures whose mip levels are each filled with a single gray
 * value that rises from 0 at the full-size level to 1 at the smallest level, so a sampled value
 * reflects which mip level was chosen. GetTex rounds the requested size to a power of two and
 * returns the cached texture for that size, calling BuildMipFilterTex on first use.
 * BuildMipFilterTex fills the texture and stores it in the static field matching its size. The
 * cache is static, so every caller shares the same textures.
 */
using UnityEngine;
namespace SCPSLBBO.MapGeneration
{
    public class MipTexMap : MonoBehaviour
    {
        /// <summary>
        /// One cached texture per size from 64 to 2048; each stays empty until GetTex first asks
        /// for its size.
        /// </summary>
        private static Texture2D MipTex64;

        private static Texture2D MipTex128;

        private static Texture2D MipTex256;

        private static Texture2D MipTex512;

        private static Texture2D MipTex1024;

        private static Texture2D MipTex2048;

        public static Texture2D GetTex(int size)
        {
            // Rounds to the nearest power of two, e.g. 300 becomes 256 and 100 becomes 128, so
            // nearby requests share one texture.
            size = Mathf.ClosestPowerOfTwo(size);
            switch (size)
            {
                case 64:
                    {
                        // Unity's bool conversion treats a destroyed texture as missing, so a
                        // destroyed cache entry is rebuilt here.
                        if (MipTex64)
                        {
                            return MipTex64;
                        }
                        BuildMipFilterTex(size);
                        return MipTex64;
                    }
                case 128:
                    {
                        if (MipTex128)
                        {
                            return MipTex128;
                        }
                        BuildMipFilterTex(size);
                        return MipTex128;
                    }
                case 256:
                    {
                        if (MipTex256)
                        {
                            return MipTex256;
                        }
                        BuildMipFilterTex(size);
                        return MipTex256;
                    }
                case 512:
                    {
                        if (MipTex512)
                        {
                            return MipTex512;
                        }
                        BuildMipFilterTex(size);
                        return MipTex512;
                    }
                case 1024:
                    {
                        if (MipTex1024)
                        {
                            return MipTex1024;
                        }
                        BuildMipFilterTex(size);
                        return MipTex1024;
                    }
                case 2048:
                    {
                        if (MipTex2048)
                        {
                            return MipTex2048;
                        }
                        BuildMipFilterTex(size);
                        return MipTex2048;
                    }
                // Rounded sizes outside 64–2048 use the 512 slot, so whichever texture was stored
                // there first is returned for them.
                default:
                    {
                        if (MipTex512)
                        {
                            return MipTex512;
                        }
                        BuildMipFilterTex(size);
                        return MipTex512;
                    }
            }
        }



        private static void BuildMipFilterTex(int size)
        {
            size = Mathf.ClosestPowerOfTwo(size);
            // Alpha8 stores only the alpha channel, which is why each color below sets alpha to
            // the level value; the true argument allocates the full mip chain.
            Texture2D grayTex = new Texture2D(size, size, TextureFormat.Alpha8, true);
            grayTex.anisoLevel = 3;
            grayTex.filterMode = FilterMode.Trilinear;
            grayTex.mipMapBias = 0f;

            for (int s = 0; s < grayTex.mipmapCount; ++s)
            {
                // Each level halves the side, clamped at 1, e.g. for size 64 the 8x8 level (s = 3)
                // has 64 pixels.
                int mipPixels = Mathf.Max(1, size >> s) * Mathf.Max(1, size >> s);
                Color[] cols = new Color[mipPixels];
                // Spreads values evenly over the levels: size 64 has 7 levels, so level 0 gets 0,
                // level 3 gets 3/6 = 0.5 and level 6 gets 1.
                float f = (1f * s) / (grayTex.mipmapCount - 1);
                Color col = new Color(f, f, f, f);
                for (int p = 0; p < mipPixels; ++p)
                {
                    cols[p] = col;
                }
                grayTex.SetPixels(cols, s);
            }
            // Passing false keeps the hand-filled levels instead of regenerating them from level
            // 0; true frees the CPU copy, so the pixels can't be read or changed afterwards.
            grayTex.Apply(false, true);
            switch (size)
            {
                case 64:
                    {
                        MipTex64 = grayTex;
                        break;
                    }
                case 128:
                    {
                        MipTex128 = grayTex;
                        break;
                    }
                case 256:
                    {
                        MipTex256 = grayTex;
                        break;
                    }
                case 512:
                    {
                        MipTex512 = grayTex;
                        break;
                    }
                case 1024:
                    {
                        MipTex1024 = grayTex;
                        break;
                    }
                case 2048:
                    {
                        MipTex2048 = grayTex;
                        break;
                    }
                default:
                    {
                        // Matches the default branch in GetTex, which reads the texture back from
                        // this field.
                        MipTex512 = grayTex;
                        break;
                    }
            }
        }
    }
}
