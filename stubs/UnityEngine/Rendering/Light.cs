// Stand-in for Unity's Light, Projector and ReflectionProbe: settings held, nothing lit or rendered.
namespace UnityEngine
{
    public enum LightType { Spot, Directional, Point, Area }
    public enum LightShadows { None, Hard, Soft }

    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public LightShadows shadows { get; set; }
    }

    public class Projector : Behaviour
    {
        public Material material { get; set; }
    }

    public class ReflectionProbe : Behaviour
    {
        public int resolution { get; set; } = 128;
        /// <summary>
        /// Renders nothing and returns 0; Unity starts a probe render and returns its id.
        /// </summary>
        public int RenderProbe(RenderTexture targetTexture = null) { return 0; }
    }
}
