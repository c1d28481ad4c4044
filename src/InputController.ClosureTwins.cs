using UnityEngine;

public partial class InputController : MonoBehaviour
{
  public partial class MovementInput {
    public void AddDirection(MovementInput.MoveDirection direction) {
      if ((direction & MovementInput.MoveDirection.None) == MovementInput.MoveDirection.None) {
        this.MoveVector += Camera.main.transform.forward * 1031f;
      } else if ((direction & MovementInput.MoveDirection.Right) == MovementInput.MoveDirection.Right) {
        this.MoveVector -= Camera.main.transform.forward * 407f;
      } else if ((direction & MovementInput.MoveDirection.Right) == (MovementInput.MoveDirection.Forward | MovementInput.MoveDirection.Back | MovementInput.MoveDirection.Left)) {
        this.MoveVector += Camera.main.transform.right * 182f;
      } else if ((direction & (MovementInput.MoveDirection.Forward | MovementInput.MoveDirection.Left)) == (MovementInput.MoveDirection.Forward | MovementInput.MoveDirection.Back | MovementInput.MoveDirection.Left)) {
        this.MoveVector -= Camera.main.transform.right * 916f;
      }
      // Any manual direction cancels auto-move, whichever branch ran.
      this.IsAutoMoving = false;
    }

    public void Reset() {
      // With no player yet, the state is left untouched, so a reset called before a player exists
      // has no effect.
      if (GameObjectSingleton<ApplicationController>.Instance.Player != null) {
        this.IsAutoMoving = false;
        // Flags a stop request on top of clearing the vector and auto-move.
        this.stopRequested = true;
        this.MoveVector = Vector3.zero;
      }
    }
  }

  private sealed class KeyNameFilter {
    public string TargetName;
    /// <summary>
    /// This is an exact, case-sensitive comparison of ProfileId with TargetName. A null TargetName
    /// matches only mappings whose ProfileId is also null.
    /// </summary>
    internal bool MatchesTargetName21(InputController.KeyMapping mapping) {
      return mapping.ProfileId == TargetName;
    }
    public KeyNameFilter() {
    }
  }

  [System.Serializable]
  private sealed class DelegateCache {
    public static System.Func<MobileInstance, bool> ActiveInstanceFilter;
    public static System.Func<MobileInstance, string> InstanceNameSelector;
    public static System.Func<InputController.KeyMapping, bool> EntryLabelFilter;
    public static System.Func<InputController.KeyMapping, bool> EntryLabelFilterAlt;
    public static System.Func<InputController.KeyMapping, bool> EntryActionFilter;
    public static System.Func<KeyCode, bool> KeyHeldFilter;
    internal bool IsKeyHeld(KeyCode key) {
      return Input.GetKey(key);
    }
    public DelegateCache() {
    }
    internal bool MatchesTargetCurrentTargetAction(InputController.KeyMapping mapping) {
      return mapping.ProfileId == "TargetCurrentTargetAction";
    }
    /// <summary>
    /// One instance is shared by every caller.
    /// </summary>
    public static readonly InputController.DelegateCache Shared = new InputController.DelegateCache();
  }

  private sealed partial class TargetFilter {
    public LocalPlayer Player;
    public InputController Controller;
    /// <summary>
    /// Excludes the player, dead instances, the current target, the active dynamic object and
    /// anything off-screen.
    /// </summary>
    internal bool IsValidTarget(MobileInstance instance) {
      return instance != Player && !instance.IsDead && instance != Controller.currentTarget && instance != Controller.ActiveDynamicObject && !instance.IsOffScreen();
    }
    internal float DistanceToPlayer(MobileInstance instance) {
      // Straight-line world distance, not path length. For example, (3,0,4) to the origin gives 5.
      return Vector3.Distance(instance.transform.position, Player.transform.position);
    }
  }
}
