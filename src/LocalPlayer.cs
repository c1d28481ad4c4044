using System.Collections.Generic;
using CoreUtil.ShardEngineMath;
using CoreUtil.ShardShared;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;

/// <summary>
/// The mobile this client controls. It walks or runs where the input points (at MoveSpeed times the walk or run
/// scale), paths to a spot or an object and acts on the object once in reach, and reports its moves to the server;
/// it also holds the player's own state: music, group, guild, conflicts and hotbar.
/// </summary>
public class LocalPlayer : MobileInstance
{
    public enum MoveMode
    {
        None,
        PickUp,
        Use
    }

    private const float RunSpeedScale = 1f;
    private const float WalkSpeedScale = 0.5f;
    // A direction move aims this far ahead and is renewed by the input while it lasts.
    private const float DirectionLookAhead = 1f;
    // A path to an object is renewed once the object has moved this far from its end.
    private const float RepathDistance = 1f;
    private const float MoveReportInterval = 0.1f;

    public bool PathingEnabled = true;
    public bool AlwaysUsePathfinding;
    public bool ServerSafePath;
    public bool IsAgent = true;
    public bool IsInRelativeNavMode;
    public bool IsAlwaysRunMode;
    public bool DoMouseClickPathing = true;
    public ulong pathTargetObj;
    // Pages of ten slots, the last page reaching up to slot key 39.
    public readonly ItemDefinition[] HotbarActions = new ItemDefinition[HotbarSlot.PageSize * 10 + 30];
    public readonly HashSet<ulong> GroupMembers = new HashSet<ulong>();
    public readonly HashSet<ulong> GuildMembers = new HashSet<ulong>();
    public readonly Dictionary<ulong, string> ConflictStatuses = new Dictionary<ulong, string>();

    private ClientObject pathTarget;
    private MoveMode pathMode;
    private Vector3 moveDirection;
    private bool moveRunning;
    private float nextReportTime;
    private float stopTime = -1f;
    private EventInstance music;

    public bool IsRunning { get; set; } = true;

    public bool IsWalking => !IsRunning;

    public bool CanMove => FrozenState == MobileFrozenState.NotFrozen;

    public bool IsAttacking => IsInCombatMode();

    public bool IsDev => ApplicationController.Instance.CharacterClass != "Mortal";

    public bool IsGod => ApplicationController.Instance.CharacterClass == "God";

    public bool CanDrag => IsGod;

    protected override void Start()
    {
        base.Start();
        CameraFocus = this;
        // The window layout is kept per character: loaded on entering the world, saved on leaving it.
        FloatingPanelManager.Instance.LoadFloatingPanelLayout();
    }

    protected override void Update()
    {
        if ((stopTime >= 0f && Time.time >= stopTime) || (!CanMove && MoveSpeed2 > 0f))
        {
            StopPathing(0f);
        }
        if (pathTarget != null || pathTargetObj != 0)
        {
            FollowPathTarget();
        }
        base.Update();
    }

    public void SetWalkDirection(Vector3 direction)
    {
        MoveInDirection(direction, false);
    }

    public void SetRunDirection(Vector3 direction)
    {
        MoveInDirection(direction, true);
    }

    public void SetWalkDirectionForMouse(Vector3 direction)
    {
        MoveInDirection(direction, false);
    }

    public void SetRunDirectionForMouse(Vector3 direction)
    {
        MoveInDirection(direction, true);
    }

    /// <summary>
    /// Stops now, or after the delay unless another move comes first; a stop while moving is reported.
    /// </summary>
    public void StopPathing(float delay)
    {
        if (delay > 0f)
        {
            stopTime = Time.time + delay;
            return;
        }
        bool moving = MoveSpeed2 > 0f || pathPoints != null;
        ClearPath();
        if (moving)
        {
            ApplicationController.Instance.GameClient.SendPlayerMove(transform.position, new Vec2[0], 0f);
        }
    }

    /// <summary>
    /// Paths to the location; a safe path is left to the server, which answers with the waypoints to walk.
    /// </summary>
    public void SetPathLocation(Vector3 location, bool safe)
    {
        if (!CanMove)
        {
            return;
        }
        ClearPath();
        if (safe)
        {
            ReportMove(location, 0f, true);
            return;
        }
        PathTo(location, 0f);
    }

    /// <summary>
    /// Paths to the object; once it is in reach the player picks it up or uses it, as the mode says.
    /// </summary>
    public void SetPathObject(ClientObject target, MoveMode mode, object context = null)
    {
        if (target == null || target.IsDestroyed || !CanMove)
        {
            return;
        }
        ClearPath();
        pathTarget = target;
        pathMode = mode;
        pathTargetObj = target.DynamicInst.ObjectId;
        PathTo(target.transform.position, InputController.Instance.objectInteractRange);
    }

    public bool IsInInteractRange(ClientObject target)
    {
        return target != null && IsInInteractRange(target.transform, InputController.Instance.objectInteractRange);
    }

    /// <summary>
    /// Distance on the ground plane, so objects above or below count by their footprint.
    /// </summary>
    public bool IsInInteractRange(Transform target, float range)
    {
        Vector3 offset = target.position - transform.position;
        return new Vector2(offset.x, offset.z).magnitude <= range;
    }

    public void DoPickup(DynamicObject item)
    {
        if (item != null && !item.DenyPickup)
        {
            ApplicationController.Instance.GameClient.SendRequestPickUp(item.ObjectId);
        }
    }

    /// <summary>
    /// Makes the object the target; with auto-attack on, combat mode is switched on to swing at it.
    /// </summary>
    public void AttackObject(DynamicObject target)
    {
        InputController.Instance.SetCurrentTarget(target);
        if (InputController.Instance.AutoattackEnabled && !IsInCombatMode())
        {
            ApplicationController.Instance.GameClient.SendScriptCommand("toggleCombat");
        }
    }

    public override void HandleBlockedMove(Vec3 PrevPosition, float YAngle, ulong ContainerID)
    {
        ClearPath();
        base.HandleBlockedMove(PrevPosition, YAngle, ContainerID);
    }

    public bool IsInGuildWith(MobileInstance mobile)
    {
        return GuildMembers.Contains(mobile.ObjectId);
    }

    public string GetConflictStatus(MobileInstance mobile)
    {
        string status;
        return ConflictStatuses.TryGetValue(mobile.ObjectId, out status) ? status : null;
    }

    public void PlayMusic(string eventPath)
    {
        StopMusic();
        music = RuntimeManager.CreateInstance(eventPath);
        music.start();
    }

    public void StopMusic()
    {
        music.stop(STOP_MODE.ALLOWFADEOUT);
        music.release();
    }

    /// <summary>
    /// The action bar the server sends, one slot a line: slot (from 1), key, category, caption, icon sprite, script
    /// command, remaining cooldown in milliseconds, item client id (0: none). Slots not listed are empty.
    /// </summary>
    public void SetHotbarActions(string slots)
    {
        System.Array.Clear(HotbarActions, 0, HotbarActions.Length);
        foreach (string line in slots.Split(new[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries))
        {
            string[] field = line.Split('|');
            ItemDefinition action = ItemDefinition.Create(field[1]);
            action.Key = field[1];
            action.Category2 = field[2];
            action.Caption = action.Parameter = field[3];
            action.Category = field[4];
            action.ScriptCommand = field[5];
            action.RemainingCooldown = int.Parse(field[6]);
            action.Priority = uint.Parse(field[7]);
            action.RequirementCheckEnabled = true;
            HotbarActions[int.Parse(field[0]) - 1] = action;
        }
    }

    /// <summary>
    /// A skill the server sends: name|value|cap|experience|experience for the next point.
    /// </summary>
    public void SetSkill(string skill)
    {
        string[] field = skill.Split('|');
        System.Func<int, double> number = i => double.Parse(field[i], System.Globalization.CultureInfo.InvariantCulture);
        SetSkillValue(field[0], number(1), number(2), number(3), number(4));
    }

    public void OnLogout()
    {
        StopMusic();
        FloatingPanelManager.Instance.SaveFloatingPanelLayout();
    }

    private void MoveInDirection(Vector3 direction, bool run)
    {
        direction.y = 0f;
        if (!CanMove || direction == Vector3.zero)
        {
            return;
        }
        direction.Normalize();
        bool changed = direction != moveDirection || run != moveRunning;
        ClearPath();
        moveDirection = direction;
        moveRunning = run;
        Vector3 destination = transform.position + direction * DirectionLookAhead;
        MoveSpeedScale = run ? RunSpeedScale : WalkSpeedScale;
        StartMove(destination);
        ReportMove(destination, 0f, changed);
    }

    private void PathTo(Vector3 destination, float radius)
    {
        MoveSpeedScale = IsRunning ? RunSpeedScale : WalkSpeedScale;
        pathPoints = new List<Vector3> { destination };
        StartMove(destination);
        ReportMove(destination, radius, true);
    }

    private void FollowPathTarget()
    {
        if (pathTarget == null || pathTarget.IsDestroyed)
        {
            StopPathing(0f);
            return;
        }
        if (IsInInteractRange(pathTarget))
        {
            DynamicObject target = pathTarget.DynamicInst;
            MoveMode mode = pathMode;
            StopPathing(0f);
            if (mode == MoveMode.PickUp)
            {
                DoPickup(target);
            }
            else if (mode == MoveMode.Use)
            {
                target.DoDoubleClickAction();
            }
            return;
        }
        if (Vector3.Distance(pathTarget.transform.position, GetPathDestination()) > RepathDistance)
        {
            PathTo(pathTarget.transform.position, InputController.Instance.objectInteractRange);
        }
    }

    private void ReportMove(Vector3 destination, float radius, bool now)
    {
        if (!now && Time.time < nextReportTime)
        {
            return;
        }
        nextReportTime = Time.time + MoveReportInterval;
        ApplicationController.Instance.GameClient.SendPlayerMove(transform.position, new[] { PositionConverter.ConvertToServerPos2(destination) }, radius);
    }

    private void ClearPath()
    {
        stopTime = -1f;
        pathTarget = null;
        pathTargetObj = 0;
        pathPoints = null;
        moveDirection = Vector3.zero;
        MoveStart = transform.position;
        UpdateMovementSpeed(0f);
    }
}
