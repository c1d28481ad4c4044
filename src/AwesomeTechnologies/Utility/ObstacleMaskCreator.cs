/*
 * A Unity component holding obstacle mask settings (quality level, layer mask, minimum distance),
 * with a helper that maps a quality level to a square pixel resolution.
 */
using UnityEngine;


namespace AwesomeTechnologies.Utility
{
    [HelpURL("http://docs.example/index.php/obstacle-mask-creator")]
    public class ObstacleMaskCreator : MonoBehaviour
    {
        public ObstacleMaskQualityLevel ObstacleMaskQuality = ObstacleMaskQualityLevel.High4096;
        /// <summary>
        /// Defaults to 0, a mask with no layers selected.
        /// </summary>
        public LayerMask LayerMask = 0;
        public float MinimumDistance = 0;

        public int GetObstacleMaskQualityPixelResolution(ObstacleMaskQualityLevel obstacleMaskQuality)
        {
            switch (ObstacleMaskQuality)
            {
                case ObstacleMaskQualityLevel.Low1024:
                    return 1024;
                case ObstacleMaskQualityLevel.Normal2048:
                    return 2048;
                case ObstacleMaskQualityLevel.High4096:
                    return 4096;
                case ObstacleMaskQualityLevel.Ultra8192:
                    return 8192;
            }

            // Any value outside the four listed cases falls back to 1024, the same as Low1024.
            return 1024;
        }
    }
}
