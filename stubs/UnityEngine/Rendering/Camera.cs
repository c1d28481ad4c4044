// Stand-in for Unity's Camera: real viewing maths from the transform, field of view, aspect and screen size; draws nothing.
using System;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    [Flags]
    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }

    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }

    public class Camera : Behaviour
    {
        float fov = 60f, orthoSize = 5f, aspectSet = -1f;

        public float fieldOfView { get => fov; set => fov = value; }
        public bool orthographic { get; set; }
        public float orthographicSize { get => orthoSize; set => orthoSize = value; }
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public int cullingMask { get; set; } = -1;
        public float depth { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture { get; set; }
        public DepthTextureMode depthTextureMode { get; set; }
        public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
        public bool useOcclusionCulling { get; set; } = true;

        /// <summary>
        /// Always null in this stub; Unity gives the camera that is rendering at the moment of the
        /// call.
        /// </summary>
        public static Camera current => null;

        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        float targetWidth => targetTexture != null ? targetTexture.width : Screen.width;
        float targetHeight => targetTexture != null ? targetTexture.height : Screen.height;

        public Rect pixelRect
        {
            get
            {
                Rect r = rect;
                return new Rect(r.x * targetWidth, r.y * targetHeight, r.width * targetWidth, r.height * targetHeight);
            }
        }

        public int pixelWidth => Mathf.Max(1, Mathf.RoundToInt(pixelRect.width));
        public int pixelHeight => Mathf.Max(1, Mathf.RoundToInt(pixelRect.height));

        public float aspect
        {
            get => aspectSet > 0f ? aspectSet : (float)pixelWidth / pixelHeight;
            set => aspectSet = value;
        }

        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Matrix4x4 m = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
                m.m20 = -m.m20; m.m21 = -m.m21; m.m22 = -m.m22; m.m23 = -m.m23;
                return m;
            }
        }

        public Matrix4x4 cameraToWorldMatrix => worldToCameraMatrix.inverse;

        public Matrix4x4 projectionMatrix => orthographic
            ? Matrix4x4.Ortho(-orthoSize * aspect, orthoSize * aspect, -orthoSize, orthoSize, nearClipPlane, farClipPlane)
            : Matrix4x4.Perspective(fov, aspect, nearClipPlane, farClipPlane);

        // Camera-space offset (x right, y up, z forward) of the point at viewport (vx, vy) and depth z.
        Vector3 ViewportToLocal(float vx, float vy, float z)
        {
            float x = vx * 2f - 1f, y = vy * 2f - 1f;
            if (orthographic)
            {
                return new Vector3(x * orthoSize * aspect, y * orthoSize, z);
            }
            float t = Mathf.Tan(fov * 0.5f * Mathf.Deg2Rad) * z;
            return new Vector3(x * t * aspect, y * t, z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return transform.position + transform.rotation * ViewportToLocal(position.x, position.y, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (orthographic)
            {
                return new Vector3((local.x / (orthoSize * aspect) + 1f) * 0.5f, (local.y / orthoSize + 1f) * 0.5f, local.z);
            }
            float t = Mathf.Tan(fov * 0.5f * Mathf.Deg2Rad) * local.z;
            return new Vector3((local.x / (t * aspect) + 1f) * 0.5f, (local.y / t + 1f) * 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 dir = orthographic ? transform.forward : near - transform.position;
            return new Ray(near, dir);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }

        public void CopyFrom(Camera other)
        {
            fov = other.fov; orthoSize = other.orthoSize; aspectSet = other.aspectSet;
            orthographic = other.orthographic; nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane;
            rect = other.rect; cullingMask = other.cullingMask; depth = other.depth; clearFlags = other.clearFlags;
            backgroundColor = other.backgroundColor; targetTexture = other.targetTexture;
            depthTextureMode = other.depthTextureMode; renderingPath = other.renderingPath;
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
        }

        // What the camera shows at a pixel of its target, for the picking that reads it back: the _PickerColor of the nearest
        // renderer under it on its culling mask (the colour the picking shader draws), else the background.
        internal Color PickedColor(float x, float y)
        {
            Ray ray = ViewportPointToRay(new Vector3(x / pixelWidth, y / pixelHeight, 0f));
            Color color = backgroundColor;
            float nearest = float.MaxValue;
            foreach (Renderer r in FindObjectsOfType<Renderer>())
            {
                if (r.enabled && (cullingMask & (1 << r.gameObject.layer)) != 0 && r.blocks.TryGetValue(0, out MaterialPropertyBlock block)
                    && r.bounds.IntersectRay(ray, out float distance) && distance < nearest)
                {
                    nearest = distance;
                    color = block.Get(Shader.PropertyToID("_PickerColor"), backgroundColor);
                }
            }
            return color;
        }

        /// <summary>
        /// These three do nothing here: Unity draws with the replacement shader, renders into the
        /// given buffers, and Render draws the view into its target at once.
        /// </summary>
        public void SetReplacementShader(Shader shader, string replacementTag) { }
        public void SetTargetBuffers(RenderBuffer colorBuffer, RenderBuffer depthBuffer) { }
        public void Render() { }
    }
}

namespace UnityEngine.Rendering
{
    public enum CameraEvent { BeforeLighting = 6, BeforeReflections = 21 }
}
