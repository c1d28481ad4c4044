// Stand-in for Runtime Transform Gizmos' EditorGizmoSystem: active channel, on/off state, space, pivot; three plain gizmo objects.
using UnityEngine;

namespace RTEditor
{
    public class EditorGizmoSystem : MonoSingletonBase<EditorGizmoSystem>
    {
        private TransformChannel channel = TransformChannel.Translation;
        private bool turnedOff;
        private Gizmo positionGizmo, rotationGizmo, scaleGizmo;

        public CoordinateSpace TransformSpace { get; set; }

        public PivotMode ActivePivotMode { get; set; }

        // Setting a channel turns the gizmos back on.
        public TransformChannel ActiveTransformChannel
        {
            get { return channel; }
            set
            {
                channel = value;
                turnedOff = false;
                ShowActive();
            }
        }

        public TransformChannel Type
        {
            get { return ActiveTransformChannel; }
            set { ActiveTransformChannel = value; }
        }

        public bool AreGizmosTurnedOff
        {
            get { return turnedOff; }
        }

        public bool GizmoActionsOff
        {
            get { return turnedOff; }
        }

        public Gizmo PositionGizmo
        {
            get { return Get(ref positionGizmo, "PositionGizmo", TransformChannel.Translation); }
        }

        public Gizmo RotationGizmo
        {
            get { return Get(ref rotationGizmo, "RotationGizmo", TransformChannel.Rotation); }
        }

        public Gizmo ScaleGizmo
        {
            get { return Get(ref scaleGizmo, "ScaleGizmo", TransformChannel.Scale); }
        }

        // The gizmo of the active channel, or null while the gizmos are off.
        public Gizmo TransformGizmo
        {
            get
            {
                if (turnedOff) return null;
                return channel == TransformChannel.Translation ? PositionGizmo : channel == TransformChannel.Rotation ? RotationGizmo : ScaleGizmo;
            }
        }

        public void TurnOffGizmos()
        {
            turnedOff = true;
            ShowActive();
        }

        private void ShowActive()
        {
            PositionGizmo.gameObject.SetActive(!turnedOff && channel == TransformChannel.Translation);
            RotationGizmo.gameObject.SetActive(!turnedOff && channel == TransformChannel.Rotation);
            ScaleGizmo.gameObject.SetActive(!turnedOff && channel == TransformChannel.Scale);
        }

        private Gizmo Get(ref Gizmo gizmo, string name, TransformChannel gizmoChannel)
        {
            if (gizmo == null)
            {
                GameObject gizmoObject = new GameObject(name);
                gizmoObject.transform.parent = transform;
                gizmo = gizmoObject.AddComponent<Gizmo>();
                gizmoObject.SetActive(!turnedOff && channel == gizmoChannel);
            }
            return gizmo;
        }
    }

    // Stand-in for the package's gizmo base: a component the gizmo system shows and hides.
    public class Gizmo : MonoBehaviour
    {
        public bool IsReadyForObjectManipulation()
        {
            return enabled && gameObject.activeInHierarchy;
        }
    }
}
