// Stand-in for Post-processing Stack v1: the behaviour, profile and effect models hold the settings the game reads and writes; the context and material factory serve the game's effect renderers. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.PostProcessing
{
    public class PostProcessingModel
    {
        public bool enabled;

        public virtual void Reset()
        {
        }
    }

    public class AmbientOcclusionModel : PostProcessingModel
    {
    }

    public class ColorGradingModel : PostProcessingModel
    {
        public struct BasicSettings
        {
            public float saturation;
        }

        public struct Settings
        {
            public BasicSettings basic;
        }

        public Settings settings = new Settings { basic = new BasicSettings { saturation = 1f } };
    }

    public class AntialiasingModel : PostProcessingModel
    {
        public enum Method
        {
            Smaa,
            Fxaa
        }

        public enum FxaaPreset
        {
            Default
        }

        public struct FxaaQualitySettings
        {
            public float subpixelAliasingRemovalAmount;
            public float edgeDetectionThreshold;
            public float minimumRequiredLuminance;
            /// <summary>
            /// A single all-zero entry, unlike the stack's table of tuned presets, so any index
            /// above 0 is out of range.
            /// </summary>
            public static FxaaQualitySettings[] presets = new FxaaQualitySettings[1];
        }

        public struct FxaaConsoleSettings
        {
            public float subpixelSpreadAmount;
            public float edgeSharpnessAmount;
            public float edgeDetectionThreshold;
            public float minimumRequiredLuminance;
            public static FxaaConsoleSettings[] presets = new FxaaConsoleSettings[1];
        }

        public struct FxaaSettings
        {
            public FxaaPreset preset;
        }

        public struct Settings
        {
            public Method method;
            public FxaaSettings fxaaSettings;
        }

        public Settings settings;
    }

    public class GrainModel : PostProcessingModel
    {
        public struct Settings
        {
            public bool colored;
            public float intensity;
            public float size;
            public float luminanceContribution;
        }

        public Settings settings;
    }

    public class VignetteModel : PostProcessingModel
    {
        public enum Mode
        {
            Classic,
            Masked
        }

        public struct Settings
        {
            public Mode mode;
            public Color color;
            public Vector2 center;
            public float intensity;
            public float smoothness;
            public float roundness;
            public bool rounded;
            public Texture mask;
            public float opacity;
        }

        public Settings settings;
    }

    public class UserLutModel : PostProcessingModel
    {
        public struct Settings
        {
            public Texture2D lut;
            public float contribution;
        }

        public Settings settings;
    }

    public class PostProcessingProfile : ScriptableObject
    {
        public AmbientOcclusionModel ambientOcclusion = new AmbientOcclusionModel();
        public ColorGradingModel colorGrading = new ColorGradingModel();
    }

    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile = new PostProcessingProfile();
    }

    // Materials by shader name, made once each.
    public sealed class MaterialFactory
    {
        private readonly Dictionary<string, Material> materials = new Dictionary<string, Material>();

        public Material Get(string shaderName)
        {
            // A shader name that Shader.Find cannot resolve is not checked here, unlike the
            // post-processing stack, which throws ArgumentException.
            if (!materials.TryGetValue(shaderName, out Material material))
            {
                material = new Material(Shader.Find(shaderName)) { name = "PostFX - " + shaderName, hideFlags = HideFlags.DontSave };
                materials[shaderName] = material;
            }
            return material;
        }
    }

    // What an effect renderer knows of the frame: its size, viewport, materials and whether rendering was interrupted.
    public class PostProcessingContext
    {
        public bool interrupted;
        public int Width;
        public int Height;
        public Rect Viewport = new Rect(0f, 0f, 1f, 1f);
        public readonly MaterialFactory materialFactory = new MaterialFactory();

        public bool Interrupted
        {
            get { return interrupted; }
            set { interrupted = value; }
        }

        public bool IsInterrupted
        {
            get { return interrupted; }
        }

        public bool CEIKCHKJPOP
        {
            get { return interrupted; }
        }

        public MaterialFactory MaterialFactory
        {
            get { return materialFactory; }
        }
    }

    public static class ObjectDestroyer
    {
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Object.Destroy(obj);
            }
        }
    }
}
