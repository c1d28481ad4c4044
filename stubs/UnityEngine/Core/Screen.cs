// Stand-in for UnityEngine.Screen, Resolution, Cursor and SystemInfo: display and machine facts the host can set.
using System;

namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public enum FullScreenMode
    {
        ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed
    }

    public enum ScreenOrientation
    {
        Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3
    }

    public sealed class Screen
    {
        static int s_Width = 1920, s_Height = 1080;

        public static int width { get => s_Width; internal set => s_Width = value; }
        public static int height { get => s_Height; internal set => s_Height = value; }
        /// <summary>
        /// Always 96 here; Unity reports the display's real DPI, or 0 when unknown.
        /// </summary>
        public static float dpi => 96f;
        public static bool fullScreen { get; set; } = true;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; }
        public static Rect safeArea => new Rect(0f, 0f, s_Width, s_Height);
        public static Resolution currentResolution => new Resolution { width = s_Width, height = s_Height, refreshRate = 60 };
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 }, new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 }, new Resolution { width = 2560, height = 1440, refreshRate = 60 }
        };
        [Obsolete("Use Cursor.lockState and Cursor.visible instead.")]
        public static bool lockCursor { get => Cursor.lockState == CursorLockMode.Locked; set => Cursor.lockState = value ? CursorLockMode.Locked : CursorLockMode.None; }
        [Obsolete("Property showCursor has been deprecated. Use Cursor.visible instead")]
        public static bool showCursor { get => Cursor.visible; set => Cursor.visible = value; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
            fullScreen = fullscreen;
        }
        /// <summary>
        /// preferredRefreshRate is ignored in this stub; Unity requests that rate from the display.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) => SetResolution(width, height, fullscreen);
        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode) => SetResolution(width, height, fullscreenMode != FullScreenMode.Windowed);
        internal static void Reset()
        {
            s_Width = 1920;
            s_Height = 1080;
            fullScreen = true;
        }
    }

    public enum CursorLockMode
    {
        None, Locked, Confined
    }

    public enum CursorMode
    {
        Auto, ForceSoftware
    }

    public class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
        /// <summary>
        /// Does nothing here; Unity replaces the cursor image.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public sealed class SystemInfo
    {
        public const string unsupportedIdentifier = "n/a";
        public static string deviceUniqueIdentifier => Environment.MachineName;
        public static string deviceName => Environment.MachineName;
        public static string deviceModel => "PC";
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static int processorCount => Environment.ProcessorCount;
        public static string processorType => "CPU";
        public static int systemMemorySize => 8192;
        public static int graphicsMemorySize => 1024;
        public static string graphicsDeviceName => "Null Device";
        public static string graphicsDeviceVersion => "Null";
        public static int graphicsShaderLevel => 50;
        public static int maxTextureSize => 16384;
        public static bool supportsComputeShaders => false;
        public static bool supportsImageEffects => true;
        public static bool supportsRenderTextures => true;
        public static bool supportsShadows => true;
        public static bool supports3DTextures => true;
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) => true;
        public static bool SupportsTextureFormat(TextureFormat format) => true;
    }
}
