// Stand-in for the HighlightingSystem asset: highlighters hold their glow mode and colours, renderers their blur settings; blitting copies the image unchanged.
using UnityEngine;

namespace HighlightingSystem
{
    public class HighlightingBase : MonoBehaviour
    {
        public virtual void Blit(RenderTexture source, RenderTexture destination)
        {
            Graphics.Blit(source, destination);
        }
    }

    public class HighlightingRenderer : HighlightingBase
    {
        public bool _zTest;
        public int _downsampleFactor;
        public int _iterations;
        public float _blurMinSpread;
        public float _blurFalloff;
    }

    public class Highlighter : MonoBehaviour
    {
        private bool constant;
        private Color flashingColorB;
        private float flashingFrequency;

        public bool FlashingActive { get; private set; }
        public Color HighlightColor { get; private set; }

        public void FlashingOn(Color color1, Color color2, float frequency)
        {
            FlashingActive = true;
            FlashingParams(color1, color2, frequency);
        }

        public void FlashingParams(Color color1, Color color2, float frequency)
        {
            HighlightColor = color1;
            flashingColorB = color2;
            flashingFrequency = frequency;
        }

        public void FlashingOff()
        {
            FlashingActive = false;
        }

        public void ConstantOn(Color color, float time)
        {
            ConstantOnImmediate(color);
        }

        public void ConstantOnImmediate(Color color)
        {
            constant = true;
            HighlightColor = color;
        }

        public void ConstantOffImmediate()
        {
            constant = false;
        }

        public void ConstantParams(Color color)
        {
            HighlightColor = color;
        }
    }
}
