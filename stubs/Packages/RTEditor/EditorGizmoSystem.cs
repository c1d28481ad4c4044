// Stand-in for Runtime Transform Gizmos' EditorGizmoSystem: active channel, on/off state, space, pivot; three gizmo
// objects, the active one moving, turning or scaling the selection as the mouse drags.
using System.Collections.Generic;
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

        // A change of type is an undoable step.
        public TransformChannel Type
        {
            get { return ActiveTransformChannel; }
            set { new GizmoStateCommand(channel, value).Execute(); }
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
                gizmo.Channel = gizmoChannel;
                gizmoObject.SetActive(!turnedOff && channel == gizmoChannel);
            }
            return gizmo;
        }
    }

    // Stand-in for the package's gizmo base: shown while its channel is active, it manipulates the selection. A left
    // drag moves the selected objects over their ground plane, turns them about the vertical or scales them; the drag's
    // end is one undoable step.
    public class Gizmo : MonoBehaviour
    {
        private const float DegreesPerPixel = 0.5f;
        private const float ScalePerPixel = 0.01f;

        internal TransformChannel Channel;
        private List<TransformSnapshot> before;
        private Vector3 lastMouse;
        private bool moved;

        public bool IsReadyForObjectManipulation()
        {
            return enabled && gameObject.activeInHierarchy && EditorObjectSelection.Instance.NumberOfSelectedObjects > 0;
        }

        private void Update()
        {
            Vector3 mouse = Input.mousePosition;
            if (before == null && Input.GetMouseButtonDown(0) && IsReadyForObjectManipulation())
            {
                before = Snapshots();
                moved = false;
            }
            else if (before != null && Input.GetMouseButton(0))
            {
                moved |= mouse != lastMouse;
                foreach (GameObject selected in EditorObjectSelection.Instance.SelectedGameObjects)
                {
                    Drag(selected.transform, lastMouse, mouse);
                }
            }
            else if (before != null)
            {
                if (moved)
                {
                    new GizmoUndoCommand(before, Snapshots(), this).Execute();
                }
                before = null;
            }
            lastMouse = mouse;
        }

        private void OnDisable()
        {
            before = null;
        }

        private void Drag(Transform target, Vector3 from, Vector3 to)
        {
            Camera view = Camera.main;
            if (Channel == TransformChannel.Translation && view != null)
            {
                Plane ground = new Plane(Vector3.up, target.position);
                Ray start = view.ScreenPointToRay(from), end = view.ScreenPointToRay(to);
                if (ground.Raycast(start, out float a) && ground.Raycast(end, out float b))
                {
                    target.position += end.GetPoint(b) - start.GetPoint(a);
                }
            }
            else if (Channel == TransformChannel.Rotation)
            {
                target.Rotate(0f, (to.x - from.x) * DegreesPerPixel, 0f, Space.World);
            }
            else if (Channel == TransformChannel.Scale)
            {
                target.localScale *= Mathf.Max(0.01f, 1f + (to.y - from.y) * ScalePerPixel);
            }
        }

        private static List<TransformSnapshot> Snapshots()
        {
            List<TransformSnapshot> snapshots = new List<TransformSnapshot>();
            foreach (GameObject selected in EditorObjectSelection.Instance.SelectedGameObjects)
            {
                TransformSnapshot snapshot = new TransformSnapshot();
                snapshot.TakeSnapshot(selected);
                snapshots.Add(snapshot);
            }
            return snapshots;
        }
    }
}
