/*
 * Turns key presses and autorun into a camera-relative movement vector and hands it to the local
 * player. ApplyDirection and the autorun branch add to MoveVector and set IsAutoMoving.
 * ProcessMovement then sends that vector to the player as a walk or run direction.
 * DirectionReleased only sets a flag, which ProcessMovement acts on to end autorun and pathing
 * when the player is not auto moving.
 */
using UnityEngine;
using CoreUtil.ShardShared;

public partial class InputController : MonoBehaviour
{
    public partial class MovementInput
    {
        public void ProcessMovement()
        {
            LocalPlayer player = GameObjectSingleton<ApplicationController>.Instance.Player;
            // A player with the default movement type who already has a path keeps it, and input
            // is dropped before any vector is built.
            if (player != null && player.MovementType == default(MobileMovementType) && player.HasMovementPath())
            {
                return; //ignore movement command when this player is following a path.
            }
            if (!IsAutoMoving && GameObjectSingleton<ApplicationController>.Instance.InputController.CurControlScheme == ControlScheme.WASD && AutorunToggleAction.AutorunActive)
            {
                MoveVector += Camera.main.transform.forward * 2f;
                IsAutoMoving = true;
            }
            if (IsAutoMoving)
            {
                // Zeroing y removes the camera's pitch, so looking down does not tilt the
                // direction into the ground.
                MoveVector.y = 0f;
                if (GameObjectSingleton<ApplicationController>.Instance.Player.IsWalking)
                {
                    GameObjectSingleton<ApplicationController>.Instance.Player.SetWalkDirection(MoveVector);
                }
                else
                {
                    GameObjectSingleton<ApplicationController>.Instance.Player.SetRunDirection(MoveVector);
                }
                // This pushes the next move back by half the refresh interval: with an interval of
                // 1 it becomes Time.time + 0.5.
                GameObjectSingleton<ApplicationController>.Instance.InputController.NextMoveTime = Time.time + InputController.pathRefreshInterval / 2f;
                return;
            }
            // This is reached only when not auto moving, because the branch above returns first.
            if (stopRequested)
            {
                AutorunToggleAction.AutorunActive = false;
                GameObjectSingleton<ApplicationController>.Instance.Player.StopPathing(0f);
            }
        }
        public void ApplyDirection(MoveDirection direction)
        {
            // The else-if chain applies one axis per call, so Forward|Right only adds forward.
            if ((direction & MoveDirection.Forward) == MoveDirection.Forward)
            {
                MoveVector += Camera.main.transform.forward * 2f;
            }
            else if ((direction & MoveDirection.Back) == MoveDirection.Back)
            {
                MoveVector -= Camera.main.transform.forward * 2f;
            }
            else if ((direction & MoveDirection.Right) == MoveDirection.Right)
            {
                MoveVector += Camera.main.transform.right * 2f;
            }
            else if ((direction & MoveDirection.Left) == MoveDirection.Left)
            {
                MoveVector -= Camera.main.transform.right * 2f;
            }
            IsAutoMoving = true;
        }
        public void DirectionReleased()
        {
            stopRequested = true;
        }
    }
}
