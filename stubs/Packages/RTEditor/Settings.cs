// Stand-ins for Runtime Transform Gizmos' settings classes and enums: values the editor code reads.
using System;
using UnityEngine;

namespace RTEditor
{
    public enum FocusMode
    {
        Instant,
        ConstantSpeed,
        Smooth
    }

    public enum EditorCameraPanMode
    {
        Standard,
        Smooth
    }

    public enum EditorCameraZoomMode
    {
        Standard,
        Smooth
    }

    public enum CameraRotationMode
    {
        LookAround,
        Orbit
    }

    [Serializable]
    public class ObjectSelectionSettings
    {
        private readonly ObjectSelectionBoxRenderSettings boxRenderSettings = new ObjectSelectionBoxRenderSettings();

        public ApplyScope ObjectSelectionMode { get; set; }

        public ObjectSelectionBoxRenderSettings ObjectSelectionBoxRenderSettings
        {
            get { return boxRenderSettings; }
        }
    }

    [Serializable]
    public class ObjectSelectionBoxRenderSettings
    {
        public BoundsDisplay SelectionBoxStyle { get; set; }
    }

    [Serializable]
    public class ObjectSelectionRectangleRenderSettings
    {
        public Color FillColor { get; set; } = new Color(0f, 1f, 0f, 0.2f);

        public Color BorderLineColor { get; set; } = Color.green;
    }

    [Serializable]
    public class EditorCameraFocusSettings
    {
        public FocusMode FocusMode { get; set; } = FocusMode.Smooth;
        public float FocusSmoothValue { get; set; } = 0.1f;
        public float SmoothFocusTime { get; set; } = 0.3f;
        public float ConstantFocusSpeed { get; set; } = 10f;
        public float FocusDistanceScale { get; set; } = 2f;
    }

    [Serializable]
    public class EditorCameraPanSettings
    {
        public EditorCameraPanMode PanMode { get; set; } = EditorCameraPanMode.Standard;
        public float StandardPanSpeed { get; set; } = 3f;
        public float SmoothPanSpeed { get; set; } = 3f;
        public float SmoothValue { get; set; } = 0.15f;
        public bool InvertXAxis { get; set; }
        public bool InvertYAxis { get; set; }
    }

    [Serializable]
    public class EditorCameraZoomSettings
    {
        public EditorCameraZoomMode ZoomMode { get; set; } = EditorCameraZoomMode.Standard;
        public float OrthographicStandardZoomSpeed { get; set; } = 10f;
        public float PerspectiveStandardZoomSpeed { get; set; } = 10f;
        public float OrthographicSmoothZoomSpeed { get; set; } = 10f;
        public float PerspectiveSmoothZoomSpeed { get; set; } = 10f;
        public float OrthographicSmoothValue { get; set; } = 0.15f;
        public float PerspectiveSmoothValue { get; set; } = 0.15f;
    }

    [Serializable]
    public class RuntimeEditorApplicationStartupSettings
    {
        public bool AcquireVertexSnappingInfoOnStartup { get; set; }
        public bool AttachObjectCollidersToAllSceneObjectsAtStartup { get; set; }
        public ObjectColliderAttachmentSettings ObjectColliderAttachmentSettings { get; set; } = new ObjectColliderAttachmentSettings();
    }

    [Serializable]
    public class ObjectColliderAttachmentSettings
    {
    }
}
