// Stand-in for the Standard Assets image effects (UnityStandardAssets.ImageEffects, the older global-namespace ones and Magica's blur): camera components that hold their settings; each effect's OnRenderImage, which marks it as one the camera renders through, copies the image unchanged.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class GlobalFog : MonoBehaviour
    {
        public int fogMode;
        public float startDistance;
        public float globalDensity;
        public float heightScale;
        public float height;
        public Color globalFogColor;
    }

    public class ScreenOverlay : MonoBehaviour
    {
        public enum OverlayBlendMode
        {
            AlphaBlend
        }

        public OverlayBlendMode blendMode;
        public float intensity;
        public Texture2D texture;
        public Shader overlayShader;

        private void OnRenderImage(RenderTexture source, RenderTexture destination) => Graphics.Blit(source, destination);
    }
}

namespace Magica
{
    public class BlurEffect : MonoBehaviour
    {
        public int iterations;
        public float blurSpread;
        public Shader blurShader;

        private void OnRenderImage(RenderTexture source, RenderTexture destination) => Graphics.Blit(source, destination);
    }
}

public class MotionBlur : MonoBehaviour
{
    public float blurAmount;
    public Shader shader;

    private void OnRenderImage(RenderTexture source, RenderTexture destination) => Graphics.Blit(source, destination);
}

public class GlowEffect : MonoBehaviour
{
    public float glowIntensity;
    public Color glowTint;
    public Shader blurShader;
    public Shader downsampleShader;
    public Shader compositeShader;

    private void OnRenderImage(RenderTexture source, RenderTexture destination) => Graphics.Blit(source, destination);
}

public class NoiseEffect : MonoBehaviour
{
    public float grainIntensityMin;
    public float grainIntensityMax;
    public Texture grainTexture;
    public Texture scratchTexture;
    public Shader shaderRGB;
    public Shader shaderYUV;

    private void OnRenderImage(RenderTexture source, RenderTexture destination) => Graphics.Blit(source, destination);
}

public class VortexEffect : MonoBehaviour
{
    public Vector2 radius;
    public float angle;
    public Shader shader;

    private void OnRenderImage(RenderTexture source, RenderTexture destination) => Graphics.Blit(source, destination);
}
