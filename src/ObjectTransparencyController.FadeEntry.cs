/*
 * Holds per-object fade state for the transparency controller. Each entry records a target's
 * original shaders, and GetShader returns either the original shader or a transparent replacement
 * looked up by name. Tree shaders map to matching transparent tree shaders, and every other object
 * gets one shared transparent shader. The controller's Start resolves the fade layer mask and
 * emission layer, and SetFloatInAllMaterials writes one float to each of an entry's materials.
 */
using UnityEngine;

public partial class ObjectTransparencyController : MonoBehaviour {
    public class ShaderResolverBase {
        public Transform Target;
        public bool Seen;
        public bool IsTree;
        public Shader[] OriginalShaders;
        public Color TintColor;
        public int OriginalLayer;
    }

    public partial class FadeEntry : ShaderResolverBase {
        public static readonly float VisibleAlpha = 1.0f;
        public static readonly float FadedAlpha = 0.2f;
        public static readonly float TreeVisibleAlpha = 1.0f;
        public static readonly float TreeFadedAlpha = 0.2f;
        public static readonly float TreeBlendStart = 0.333f;
        public static readonly float HalfBlend = 0.5f;
        public static readonly float FadeSpeed = 1.9f;

        /// <summary>
        /// Alpha starts fully opaque while TargetAlpha defaults to zero.
        /// </summary>
        public float Alpha = 1.0f;
        public float TargetAlpha;
        public float Blend = 0.333f;
        public float TargetBlend = 0.333f;
        public Material[] Materials;
        public Renderer FadeRenderer;
        public MaterialPropertyBlock PropertyBlock = new MaterialPropertyBlock();

        public Shader GetShader(bool original, int index)
        {
            // With original set, both branches return OriginalShaders[index], so index must lie
            // within that array.
            if (IsTree) {
                if (original) {
                    return OriginalShaders[index];
                } else {
                    // Shader names are compared exactly, and any tree shader name not listed here
                    // falls through to the final leaves-optimized transparent shader.
                    if (OriginalShaders[index].name == "Hidden/Nature/Tree Creator Bark Optimized") {
                        return Shader.Find("Custom Nature/Tree Creator Bark Optimized - Transparent");
                    } else if (OriginalShaders[index].name == "Nature/Tree Creator Leaves Fast") {
                        return Shader.Find("Custom Nature/Tree Creator Leaves Fast - Transparent");
                    } else if (OriginalShaders[index].name == "Hidden/Nature/Tree Creator Leaves Fast Optimized") {
                        return Shader.Find("Custom Nature/Tree Creator Leaves Fast Optimized - Transparent");
                    } else if (OriginalShaders[index].name == "Hidden/Nature/Tree Creator Leaves") {
                        return Shader.Find("Custom Nature/Tree Creator Leaves - Transparent");
                    } else {
                        return Shader.Find("Custom Nature/Tree Creator Leaves Optimized - Transparent");
                    }
                }
            } else {
                if (original) {
                    return OriginalShaders[index];
                } else {
                    return Shader.Find("Custom/CustomShader_Transparent");
                }
            }
        }
    }

    public void Start()
    {
        // The layer index becomes a single-bit mask; for example, layer 8 gives 1 << 8 = 256.
        fadeLayerMask = 1 << LayerMask.NameToLayer("TransparencyCollider");
        emissionLayer = LayerMask.NameToLayer("TransparentFX");
    }

    void SetFloatInAllMaterials(Material[] materials, string propertyName, float value)
    {
        // A null or empty array is a no-op, so callers need not check an entry's materials first.
        if (materials == null || materials.Length == 0) {
            return;
        }
        for (int i = 0; i < materials.Length; ++i) {
            materials[i].SetFloat(propertyName, value);
        }
    }
}
