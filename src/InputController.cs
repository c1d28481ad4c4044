/*
 * Handles player input for targeting, turning toward the mouse, cycling the camera focus and
 * mouse-driven movement. SetCurrentTarget keeps the highlight on the targeted object, the server's
 * target, the quick keys and the target panel in step. RunInDirectionOfMouse turns the player
 * toward the cursor while the frozen state is Walking and otherwise sets a walk or run direction.
 * TurnToMouseLocation remembers the last facing it sent in lastFacingAngle, so only larger turns
 * reach the server.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using static PositionConverter;

public partial class InputController : MonoBehaviour
{
    [HideInInspector]
    public InputController.ControlScheme CurControlScheme;

    public static InputController Instance;

    public ZoomCameraSpline ReleaseCameraPath;

    public ZoomCameraSpline DebugCameraPath;

    private RtsCameraMouse cameraMouse;

    public const float c_SingleMoveDistance = 2f;

    public const int c_MousePrimaryButton = 0;

    public const int c_MouseSecondaryButton = 1;

    public bool SwitchHotbarEnabled;

    public bool PathfindingEnabled;

    public bool AutoattackEnabled;

    [HideInInspector]
    public Vector3 playerDestination;

    public bool DebugCamera;

    private MobileInstance[] nearbyMobiles;

    private LocalPlayer localPlayer;

    private float nextMoveTime;

    private ClientObject hoveredObject;

    private FloatingPanel openPanel;

    private DynamicObject currentTarget;

    private DynamicObject ActiveDynamicObject;

    private float lastFacingAngle;

    private InputController.TargetRequestType2 targetMode;

    private bool actionLocked;

    private float castStartTime;

    private float castEndTime;

    private InputController.CursorEntry currentCursor;

    private PlacementPreview placementPreview;

    private float mouseDownTime;

    private bool UiLeftPressed;

    private bool RightHoldEnabled;

    private Vector3 mouseDownPosition;

    private Vector3 RightPressPosition;

    private ClientObject pressedObject;

    private ClientObject RightPressTarget;

    private float leftPressTime;

    private bool LongPressActive;

    private bool DragHandled;

    private bool wasPathing;

    private CoreUtil.ShardShared.MobileFrozenState lastFrozenState;

    private float cameraDistance;

    private CameraRotation CameraRotator;

    /// <summary>
    /// Sets the CurrentTarget property and sends a TargetObject comand to the server.
    /// </summary>
    /// <param name="target">The new value of the CurrentTarget property.</param>
    public void SetCurrentTarget(DynamicObject target)
    {
        // Picking the current target again does nothing, so no repeated command is sent. Trying to
        // target the player also leaves the old target in place.
        if (currentTarget != target)
        {
            // Don't allow targeting self :)
            if (target == ApplicationController.Instance.Player)
            {
                return;
            }

            // The old target loses its highlight before the new one gets it, so only one object
            // shows as targeted.
            if (currentTarget != null)
            {
                currentTarget.SetTargetted(false);
            }

            ulong dynamicId = 0;
            if (target != null)
            {
                dynamicId = target.ObjectId;
                target.SetTargetted(true);

                // Tell the server about the targeting change.
                ApplicationController.Instance.GameClient.SendScriptCommand("targetObject " + dynamicId);
            }
            else
            {
                // Sending the command with no id clears the target on the server.
                ApplicationController.Instance.GameClient.SendScriptCommand("targetObject");
            }

            currentTarget = target;
            UpdateTargetQuickKeys();
            // The target panel shows a targeted mobile's name and health.
            if (target is MobileInstance)
            {
                ApplicationController.Instance.GameUI.TargetPanel.Initialize((MobileInstance)target);
            }
            else
            {
                ApplicationController.Instance.GameUI.TargetPanel.Hide();
            }

        }
    }

    private void TurnToMouseLocation()
    {
        LocalPlayer player = ApplicationController.Instance.Player;
        // Pathing stops first. If the ray hits no static or dynamic surface, the player stays
        // stopped and does not turn.
        player.StopPathing(0);
        RaycastHit hit;
        if (GetSurfaceHit(Camera.main.ScreenPointToRay(Input.mousePosition),
            out hit, SurfaceFilter.StaticAndDynamic) != 0)
        {
            player.TurnTo(hit.point);

            float facing = player.transform.rotation.eulerAngles.y;

            // calculate the distance between the target facing and the current facing to see if we need to update.
            float angleDiff = System.Math.Min(360 - System.Math.Abs(facing - lastFacingAngle), System.Math.Abs(facing - lastFacingAngle));
            // A last facing of 0 counts as nothing sent yet, so a send follows every time the last
            // sent facing was exactly 0.
            if (lastFacingAngle == 0 || angleDiff > facingTolerance)
            {
                ApplicationController.Instance.GameClient.SendFacing(player.transform.position, facing);
                lastFacingAngle = facing;
            }
        }
    }

    public void CycleCameraFocus()
    {
        // The Mortal class cannot cycle the camera focus.
        if (ApplicationController.Instance.CharacterClass == "Mortal")
            return;

        MobileInstance current = MobileInstance.CameraFocus.
            GetComponent<MobileInstance>();
        var mobileObjects = ClientObjectManager.Instance.MobileInstances;
        if (mobileObjects.Any())
        {
            List<MobileInstance> sortedMobiles = mobileObjects.
                Where(mobile => !mobile.IsDead).
                OrderBy(mobile => mobile.gameObject.name.Substring(6)).
                ToList();
            if (sortedMobiles.Count == 0)
                return;
            int index = 0;
            // If the current focus is dead or missing from the list, the focus goes to the first
            // mobile. With 3 mobiles and the focus at index 2, the index becomes (2 + 1) % 3 = 0
            // and wraps around.
            if (sortedMobiles.Contains(current))
            {
                index = sortedMobiles.IndexOf(current);
                index = (index + 1) % sortedMobiles.Count;
            }
            MobileInstance.CameraFocus = sortedMobiles[index].
                GetComponent<DynamicObject>();
        }
    }

    private void RunInDirectionOfMouse()
    {
        if (ApplicationController.Instance.Player.FrozenState2 == CoreUtil.
            ShardShared.MobileFrozenState.Walking)
        {
            TurnToMouseLocation();
            return;
        }

        // Movement is blocked until nextMoveTime passes. This method never changes nextMoveTime.
        if (Time.time > nextMoveTime)
        {
            // project a little ahead of the mouse position.
            Vector3 mousePos = new Vector3(
                Input.mousePosition.x - Screen.width / 2, 0,
                Input.mousePosition.y - Screen.height / 2);

            // A cursor close to the centre means walking. On a screen 1080 pixels high, an offset
            // under 216 pixels walks and a larger one runs.
            bool walking = mousePos.magnitude < 0.2f * Screen.height;

            // put into the correct facing
            float facing = CameraRotator2.transform.rotation.eulerAngles.y;
            // Turning the flat offset by the camera's yaw makes the direction relative to the view
            // rather than to world axes.
            Vector3 direction = Quaternion.Euler(0, facing, 0) *
                mousePos.normalized;

            if (walking)
            {
                ApplicationController.Instance.Player.SetWalkDirectionForMouse(
                    direction);
            }
            else
            {
                ApplicationController.Instance.Player.SetRunDirectionForMouse(
                    direction);
            }
        }
    }

    private MobileInstance[] GetNearbyMobiles()
    {
        return nearbyMobiles;
    }


    [HideInInspector]
    public DynamicObject CurrentTarget => currentTarget;
}
