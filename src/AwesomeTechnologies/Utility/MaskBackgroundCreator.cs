/*
 * Stores the quality level chosen for a background mask and converts a quality level into its
 * pixel resolution.
 */
using UnityEngine;

namespace AwesomeTechnologies.Utility
{
    [HelpURL("http://www.vegetation-docs.example/index.php/background-mask-creator")]
    public class MaskBackgroundCreator : MonoBehaviour
    {
        /// <summary>
        /// The default level resolves to 2048 pixels.
        /// </summary>
        public QualityLevel BackgroundMaskQuality = QualityLevel.Normal2048;


        public int GetBackgroundMaskQualityPixelResolution(QualityLevel backgroundMaskQuality)
        {
            switch (backgroundMaskQuality)
            {
                case QualityLevel.Low1024: return 1024;
                case QualityLevel.Normal2048: return 2048;
                case QualityLevel.High4096: return 4096;
            }
            // Any level other than the three handled above falls back to 1024, the same as the low
            // setting.
            return 1024;
        }
    }
}
