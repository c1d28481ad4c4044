/*
 * Renders the scene each frame through a hidden, disabled helper camera into reduced-size color
 * and depth textures, then publishes them as global shader textures and scale values for
 * distortion shaders. When RGB111110Float is supported and bloom is on, LateUpdate also runs a
 * prefilter, a downsample chain and an upsample chain into a third texture, which OnPostRender
 * blends over the camera output with an additive material. The textures are rebuilt whenever the
 * screen size changes or the resolution factor moves by more than 0.01. OnDisable destroys the
 * materials and helper camera object, and the material properties recreate them lazily.
 */
using System;
using UnityEngine;

using UnityEngine.Serialization;
[ExecuteInEditMode]
[RequireComponent(typeof (Camera))]
[AddComponentMenu("KriptoFX/RFX1_BloomAndDistortion")]
public class RFX4_DistortionAndBloom : MonoBehaviour
{
    [Tooltip("Camera render texture resolution")]
    [Range(0.05f, 1f)]
    public float RenderTextureResolutoinFactor = 0.25f;


    [Tooltip("Makes transition between under/over-threshold gradual.")]
    [Range(0f, 1f)]
    [SerializeField]
    public float SoftKnee;

    [Tooltip("Controls filter quality and buffer resolution.")]
    public bool HighQuality;

    [Tooltip("Reduces flashing noise with an additional filter.")]
    public bool AntiFlicker;
    const string SHADER_NAME = "Hidden/KriptoFX/PostEffects/RFX4_Bloom";
    const string SHADER_NAME_ADDITIVE = "Hidden/KriptoFX/PostEffects/RFX4_BloomAdditive";
    const string CAMERA_NAME = "MobileCamera(Distort_Bloom_Depth)";

    #region UNITY_STANDART_BLOOM

    public bool UseBloom = true;

    [Range(0.1f, 3f), Tooltip("Filters out pixels under this level of brightness.")]
    public float Threshold = 2f;

    [Range(1f, 7f), Tooltip("Changes extent of veiling effects in A screen resolution-independent fashion.")]
    public float Radius = 7;

    [Tooltip("Blend factor of the result image.")]
    public float Intensity = 0.5f;

    /// <summary>
    /// Temporary textures for one UpdateBloom call, one slot per iteration, so the iteration count
    /// is clamped to this length; every slot is released and nulled before the call returns.
    /// </summary>
    readonly RenderTexture[] _blurBuffer1 = new RenderTexture[16];
    readonly RenderTexture[] _blurBuffer2 = new RenderTexture[16];

    #endregion UNITY_STANDART_BLOOM

    /// <summary>
    /// buf1 holds grabbed color, buf2 grabbed depth, buf3 the bloom result drawn in OnPostRender.
    /// </summary>
    RenderTexture buf1;
    RenderTexture buf2;
    RenderTexture buf3;

    /// <summary>
    /// These start at zero, so the first LateUpdate rebuilds the targets again and records the real
    /// size.
    /// </summary>
    int screenWidth;
    int screenHeight;
    float renderTextureResolutoinFactorCached;

    Camera helperCam;
    GameObject helperCamObj;

    /// <summary>
    /// Set true only when RGB111110Float render textures are supported; gates bloom.
    /// </summary>
    bool computeShaderSupported;

    Material _mat;
    Material _matAdditive;


    const int MaxIterations = 16;

    #region CAMERA

    void GrabImage()
    {
        Camera mainCamera = Camera.current;
        // Falls back to the main camera when no camera is currently rendering.
        if (mainCamera == null) mainCamera = Camera.main;

        if (helperCamObj == null)
        {
            helperCamObj = new GameObject();
            helperCamObj.hideFlags = HideFlags.HideAndDontSave; //to hide this object in the scene edit mode
            helperCamObj.name = CAMERA_NAME;
            helperCam = helperCamObj.AddComponent<Camera>();
            helperCam.enabled = false;
        }
        else
            helperCam = helperCamObj.GetComponent<Camera>();

        // CopyFrom overwrites the target settings, so the target buffers are assigned afterwards;
        // buf1 and buf2 share one size, so their color and depth can pair in one render.
        helperCam.CopyFrom(mainCamera);
        helperCam.SetTargetBuffers(buf1.colorBuffer, buf2.depthBuffer);
        helperCam.depth--;
        helperCam.Render();
    }

    #endregion CAMERA

    #region SHADER_HACK

    public Material BloomMaterial
    {
        get
        {
            if (_mat == null)
            {
                // Stays null if the shader is missing or unsupported, so Shader.Find is retried on
                // every access until it succeeds.
                _mat = CheckShaderAndCreateMaterial(Shader.Find(SHADER_NAME));
            }
            return _mat;
        }
    }

    public Material AdditiveMaterial
    {
        get
        {
            if (_matAdditive == null)
            {
                _matAdditive = CheckShaderAndCreateMaterial(Shader.Find(SHADER_NAME_ADDITIVE));
                _matAdditive.renderQueue = 3900;
            }
            return _matAdditive;
        }
    }

    public static Material CheckShaderAndCreateMaterial(Shader s)
    {
        if (s == null || !s.isSupported)
            return null;

        Material mat = new Material(s);
        // DontSave keeps the material out of the saved scene; OnDisable destroys it explicitly.
        mat.hideFlags = HideFlags.DontSave;
        return mat;
    }

    #endregion SHADER_HACK

    #region CAMERADEPTH

    void OnPostRender()
    {
        // A null destination writes to the active target after this camera renders, so buf3 is
        // composited additively onto the finished frame.
        Graphics.Blit(buf3, null, AdditiveMaterial);
    }

    #endregion CAMERADEPTH

    #region UNITY_METHODS

    void Start()
    {
        InitializeRenderTarget();
    }

    void OnDisable()
    {
        if (_mat != null)
            DestroyImmediate(_mat);
        _mat = null;
        if (_matAdditive != null)
            DestroyImmediate(_matAdditive);
        _matAdditive = null;
        if (helperCamObj != null)
            DestroyImmediate(helperCamObj);

        // Clears the global keywords LateUpdate enables so other shaders do not stay in this mode
        // after disable.
        Shader.DisableKeyword("DISTORT_OFF");
        Shader.DisableKeyword("_MOBILEDEPTH_ON");
    }

    void LateUpdate()
    {
        if (screenWidth != Screen.width || screenHeight != Screen.height || Mathf.Abs(renderTextureResolutoinFactorCached - RenderTextureResolutoinFactor) > 0.01f
            || (UseBloom && computeShaderSupported && buf3 == null))
        {
            InitializeRenderTarget();
            screenWidth = Screen.width;
            screenHeight = Screen.height;
            renderTextureResolutoinFactorCached = RenderTextureResolutoinFactor;
        }

        // DISTORT_OFF is on only while the helper camera renders and is disabled at the end of
        // this method, so the main camera renders without it.
        Shader.EnableKeyword("DISTORT_OFF");
        Shader.EnableKeyword("_MOBILEDEPTH_ON");

        GrabImage();

        if (UseBloom && computeShaderSupported)
            UpdateBloom();

        Shader.SetGlobalTexture("_GrabTexture", buf1);
        Shader.SetGlobalTexture("_GrabTextureMobile", buf1);
        Shader.SetGlobalTexture("_CameraDepthTexture", buf2);
        Shader.SetGlobalFloat("_GrabTextureScale", RenderTextureResolutoinFactor);
        Shader.SetGlobalFloat("_GrabTextureMobileScale", RenderTextureResolutoinFactor);
        Shader.DisableKeyword("DISTORT_OFF");
    }

    void InitializeRenderTarget()
    {
        if (buf1 != null) buf1.Release();
        if (buf2 != null) buf2.Release();
        if (buf3 != null) buf3.Release();
        buf3 = null;
        // Casting truncates, e.g. 1080 * 0.25 = 270.
        int renderTargetWidth = (int)(Screen.width * RenderTextureResolutoinFactor);
        int renderTargetHeight = (int)(Screen.height * RenderTextureResolutoinFactor);
        RenderTextureFormat format = RenderTextureFormat.RGB111110Float;

        if (SystemInfo.SupportsRenderTextureFormat(format))
        {
            buf1 = new RenderTexture(renderTargetWidth, renderTargetHeight, 0, format);
            buf2 = new RenderTexture(renderTargetWidth, renderTargetHeight, 8, RenderTextureFormat.Depth);
            computeShaderSupported = true;
            if (UseBloom)
                buf3 = new RenderTexture(RenderTextureResolutoinFactor > 0.99 ? renderTargetWidth : renderTargetWidth / 2, RenderTextureResolutoinFactor > 0.99 ? renderTargetHeight : renderTargetHeight / 2, 0, format);
        }
        else
        {
            computeShaderSupported = false;
            // Fallback uses 16-bit color and no buf3, with bloom gated off by
            // computeShaderSupported.
            buf1 = new RenderTexture(renderTargetWidth, renderTargetHeight, 0, RenderTextureFormat.RGB565);
            buf2 = new RenderTexture(renderTargetWidth, renderTargetHeight, 8, RenderTextureFormat.Depth);
        }
    }

    #endregion UNITY_METHODS

    #region UNITY_BLOOM

    void UpdateBloom()
    {
        // Mobile uses an LDR temporary format, other platforms HDR.
        bool fixedResolution = Application.isMobilePlatform;

        if (buf1 == null)
            return;

        var rtW = buf1.width;
        var rtH = buf1.height;

        // Without HighQuality the chain starts at half of buf1, e.g. 480x270 becomes 240x135.
        if (!HighQuality)
        {
            rtW /= 2;
            rtH /= 2;
        }

        var format = fixedResolution ? RenderTextureFormat.Default : RenderTextureFormat.DefaultHDR;

        // Depth follows log2 of height: rtH 135 gives about 7.08, plus Radius 7 minus 8 is 6.08,
        // so 6 iterations, and the 0.08 fraction makes _SampleScale 0.58.
        float rRadius = Mathf.Log(rtH, 2) + Radius - 8;
        int iRadius = (int)rRadius;
        int iterations = Mathf.Clamp(iRadius, 1, MaxIterations);
        float thre = Mathf.GammaToLinearSpace(Threshold);
        BloomMaterial.SetFloat("_Threshold", thre);
        // The 1e-5 keeps knee above zero so 0.25 / knee stays finite when SoftKnee is 0.
        float knee = thre * SoftKnee + 1e-5f;
        Vector3 curve = new Vector3(thre - knee, knee * 2, 0.25f / knee);
        BloomMaterial.SetVector("_Curve", curve);

        // Prefilter pass
        bool useAntiFlicker = !HighQuality && AntiFlicker;
        BloomMaterial.SetFloat("_PrefilterOffs", useAntiFlicker ? -0.5f : 0f);
        BloomMaterial.SetFloat("_SampleScale", 0.5f + rRadius - iRadius);
        BloomMaterial.SetFloat("_Intensity", Mathf.Max(0.0f, Intensity));
        RenderTexture prefiltered = RenderTexture.GetTemporary(rtW, rtH, 0, format);
        // Pass index 1 with AntiFlicker, otherwise 0; the offset above uses the HighQuality-gated
        // flag instead.
        Graphics.Blit(buf1, prefiltered, BloomMaterial, AntiFlicker ? 1 : 0);

        var last = prefiltered;
        int i;

        // Downsample passes
        for (i = 0; i < iterations; i++)
        {
            // Each level halves the previous with integer division, e.g. 240x135 gives 120x67,
            // 60x33, 30x16, 15x8, 7x4, 3x2.
            _blurBuffer1[i] = RenderTexture.GetTemporary(last.width / 2, last.height / 2, 0, format);
            Graphics.Blit(last, _blurBuffer1[i], BloomMaterial, i == 0 ? (AntiFlicker ? 3 : 2) : 4);
            last = _blurBuffer1[i];
        }

        // Upsample passes
        for (i = iterations - 2; i >= 0; i--)
        {
            var basetex = _blurBuffer1[i];
            BloomMaterial.SetTexture("_BaseTex", basetex);
            _blurBuffer2[i] = RenderTexture.GetTemporary(basetex.width, basetex.height, 0, format);
            Graphics.Blit(last, _blurBuffer2[i], BloomMaterial, HighQuality ? 6 : 5);
            last = _blurBuffer2[i];
        }
        // Previous bloom contents are not needed before the final pass overwrites buf3.
        buf3.DiscardContents();
        Graphics.Blit(last, buf3, BloomMaterial, HighQuality ? 8 : 7);

        // Release the temporary buffers
        for (i = 0; i < MaxIterations; i++)
        {
            if (_blurBuffer1[i] != null) RenderTexture.ReleaseTemporary(_blurBuffer1[i]);
            if (_blurBuffer2[i] != null) RenderTexture.ReleaseTemporary(_blurBuffer2[i]);
            _blurBuffer1[i] = null;
            _blurBuffer2[i] = null;
        }

        RenderTexture.ReleaseTemporary(prefiltered);
    }

    #endregion
}
