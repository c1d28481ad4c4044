/*
 * Drives the client-side view of anything that moves: it turns server property changes into
 * animator parameters, sounds and UI updates, scales walk and run animation speed to movement
 * speed, and steps movement along path points on the ground surface. Speed flows from
 * UpdateMovementSpeed into MoveSpeed2 and into the mount's MoveSpeedScale2, and UpdateRunAnimSpeed
 * later reads these to set bodyAnimator.speed. OnObjectPropertyChanged handles a set of keys
 * locally, then hands every key on to the base class. InitializePosition seeds position, rotation,
 * scale and any in-progress path from the spawn messages.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CoreUtil;
using CoreUtil.ShardEngineMath;

/// <summary>
/// This is a complicated mother-scratcher, but is used for NPC, players, etc. Anything that moves.
/// It contains animation components, footsteps, mounting, instance variables, etc.
/// </summary>
public partial class MobileInstance : DestructibleInstance
{
    public const float c_PositionMismatchTolerance = 1.0f;
    public const float c_MovingPositionMismatchTolerance = 2.0f;
    
    static DynamicObject cameraFocus;
    /// <summary>
    /// Shared collider set; UpdateClothSimComponents copies it into one array and gives that same
    /// array to every cloth component.
    /// </summary>
    HashSet<CapsuleCollider> clothColliders = new HashSet<CapsuleCollider>();

    public Dictionary<string, StatBlock> SkillValues;
    public List<EquipmentScene> portraitScenes;
    
    // The object that contains the mobile's mount model. Will only be non-null on the clients of such users.
    // This is useful for determining where to anchor objects like unit frames, health bars, XP bars, etc.
    [HideInInspector]
    public MobileInstance MountObj;
    
    float savedWalkAnimSpeed = 0;
    float savedRunAnimSpeed = 0;
    float jumpTimer = 0;

    const float MoveStepLength = 0.15f;
    const float MaxRotationSpeed = 4f;
    const float MaxFollowDistance = 12f;

    protected string CharacterName;
    protected Animator bodyAnimator;
    protected Animator mountAnimator;
    protected int CurrentAnimationHash;
    protected Vector3 MoveStart;
    protected List<Vector3> pathPoints;
    protected bool interactionBlocked;
    protected Vector3 LastGroundCheckPosition;
    protected float moveTimer;
    protected bool HasGroundBelow;
    protected Quaternion TurnStartRotation;
    protected Quaternion TargetRotation;
    protected float TurnProgress;
    /// <summary>
    /// Resting local position of the model; its y is the height the model goes back to on landing.
    /// </summary>
    Vector3 modelLocalPosition;
    /// <summary>
    /// On an IsFlying change, currentLocalPosition records where the model is, anchorLocalPosition
    /// holds where it should go, and flightTimer restarts at zero.
    /// </summary>
    Vector3 currentLocalPosition;
    float flightTimer;
    Vector3 anchorLocalPosition;
    /// <summary>
    /// Last speed given to UpdateMovementSpeed, kept before the sneaking override;
    /// UpdateRunAnimSpeed reads it.
    /// </summary>
    protected float MoveSpeed2;
    protected float baseSpeed;
    protected float BaseScale;
    protected bool isReady;
    protected CoreUtil.ShardShared.MobileMovementType movementType;
    protected CoreUtil.ShardShared.MobileFrozenState FrozenState;
    protected List<EquipmentObject> equippedObjects;
    protected IEnumerable<InteriorArea> interiorAreas;
    protected Transform modelTransform;
    protected bool BowLayerActive;
    protected Dictionary<int, int> animPriorities;
    /// <summary>
    /// Per-bone toggle state keyed by bone transform; ActivateBoneToggle either marks an entry
    /// active or adds a new active one.
    /// </summary>
    Dictionary<Transform, BoneToggleState> BoneToggles;
    
    /// <summary>
    /// Builds mouse hints for the tooltip. A living mobile offers its default interaction and Set
    /// as Target, and an Attack default shows only while autoattack is on. A dead mobile offers
    /// looting unless interaction is blocked. An interaction-menu hint is always added last: button
    /// index 1 under WASD, otherwise index 0 with Alt held.
    /// </summary>
    protected override Tooltip.TooltipHint[] GetKeyHints()
    {
        // Check the type of control scheme in play
        List<Tooltip.TooltipHint> list = new List<Tooltip.TooltipHint>();
        
        // If alive,
        if (!IsDead)
        {
            if (DefaultInteractionName != "Attack")
            {
                list.Add(Tooltip.TooltipHint.MouseHint (0, DefaultInteractionName));
            }
            else
            {
                if (InputController.Instance.AutoattackEnabled)
                {
                    list.Add (Tooltip.TooltipHint.MouseHint (0, "Attack"));
                }
            }
            
            // Add target
            list.Add (Tooltip.TooltipHint.MouseHint (0, "Set as Target"));
        }
        else
        {
            // else if Loot,
            if (!InteractionBlocked)
            {
                // add loot all
                list.Add (Tooltip.TooltipHint.MouseHint (0, "Open/Loot All (Hold Ctrl)"));
            }
        }
        
        // Add interact
        if (InputController.Instance.CurControlScheme == InputController.ControlScheme.WASD)
        {
            list.Add (Tooltip.TooltipHint.MouseHint (1, "Interaction Menu"));
        }
        else
        {
            list.Add (Tooltip.TooltipHint.MouseHint (0, "(Hold Alt) Interaction Menu"));
        }
        
        return list.ToArray();
    }

    /// <summary>
    /// Re-tints the Model subtree of each portrait scene, then refreshes each equipped object on
    /// its own.
    /// </summary>
    public override void RefreshShaderProperties()
    {
        base.RefreshShaderProperties();
        
        foreach (EquipmentScene equipmentScene in portraitScenes)
        {
            Transform modelRoot = equipmentScene.transform.Find("Model");
            if (modelRoot != null)
            {
                IEnumerable<Renderer> renderers = modelRoot.GetComponentsInChildren<Renderer>();
                // Alpha is forced to 1, so the id colour is opaque whatever alpha TintColor
                // carries.
                Color idColour = new Color(TintColor.r, TintColor.g, TintColor.b, 1.0f);
                ProcessChildMaterials(renderers, idColour, PickerColor, HueTableIndex, false);
            }
        }
        
        // Our apparel is a special case, because they aren't parented to our model.
        // Thus, they will need to refresh their shaders separately from us.
        foreach (EquipmentObject apparel in equippedObjects)
        {
            RefreshEquipmentObjectShaderProperties(apparel);
        }
    }
    
    public virtual bool IsMountable { get { return false; } }
    
    /// <summary>
    /// Returns false when CombatMode was never set, so the typed getter only runs for a key that
    /// exists.
    /// </summary>
    public bool IsInCombatMode()
    {
        if (!PropertyStore.ContainsKey ("CombatMode"))
        {return false;}
    
        return this.GetObjectProperty<bool>("CombatMode");
    }
    
    // Frozen Getter
    public CoreUtil.ShardShared.MobileFrozenState FrozenState2 { get { return FrozenState; } }

    /// <summary>
    /// Sneaking drives both animators with speed 0, while MoveSpeed2 and the mount's
    /// MoveSpeedScale2 keep the real speed. Layer 1 is weighted on when moving or mounted, and
    /// layer 2 only when stopped and unmounted, so when both layers exist exactly one is on. For
    /// example, speed 3 with no mount gives layer 1 a weight of 1 and layer 2 a weight of 0.
    /// Neither layer is touched while the bow layer is active.
    /// </summary>
    protected virtual void UpdateMovementSpeed (float speed)
    {
        float useSpeed = speed;
        if (movementType == CoreUtil.ShardShared.MobileMovementType.Sneaking)
        {
            useSpeed = 0.0f;
        }
        
        if (bodyAnimator)
        {
            // For certain mobiles, we would rather use layers than property adjustments
            if (!BowLayerActive)
            {
                if (bodyAnimator.layerCount > 1)
                {
                    bodyAnimator.SetLayerWeight (1, useSpeed > 0.0f || mountAnimator != null ? 1.0f : 0.0f);
                }
                if (bodyAnimator.layerCount > 2)
                {
                    bodyAnimator.SetLayerWeight (2, useSpeed <= 0.0f && mountAnimator == null ? 1.0f : 0.0f);
                }
            }
            AnimatorExtensions.SafeSetFloat (bodyAnimator, AnimatorHashes.Speed, useSpeed);
        }
        if (mountAnimator)
        {
            AnimatorExtensions.SafeSetFloat (mountAnimator, AnimatorHashes.Speed, useSpeed);
        }
        if (MountObj)
        {
            MountObj.MoveSpeedScale2 = speed;
        }
        MoveSpeed2 = speed;
    }

    /// <summary>
    /// True whenever GetClothSimComponents returns any collection, even an empty one.
    /// </summary>
    bool HasClothColliders()
    {
        return GetClothSimComponents() != null;
    }
    
    /// <summary>
    /// Updates the animation speed based on the current movement speed. Applies the RunAnimSpeed and WalkAnimSpeed variables to the speed from the server. May alter how fast the character runs and walks.
    /// </summary>
    protected void UpdateRunAnimSpeed()
    {
        if (bodyAnimator == null)
        {return;}
        
        // Figure out which movement speed we're going at.
        float useSpeed = MoveSpeed2;
        
        // An equipped mobile takes its speed from the container mobile found by ContainerId; if
        // that lookup finds nothing, MoveSpeed2 is kept.
        if (IsEquipped)
        {
            MobileInstance equippedTo = ClientObjectManager.Instance.GetMobileObjectById(ContainerId);
            if (equippedTo)
            {
                useSpeed = equippedTo.MoveSpeedScale2;
            }
        }
        
        // If we're running or walking, set the new animation speed.
        AnimatorStateInfo curState = bodyAnimator.GetCurrentAnimatorStateInfo(0);
        // Only the base movement, run and walk states count here; any other state resets the
        // animator speed to 1.
        bool isRunning = 
            (curState.fullPathHash == AnimatorHashes.BaseMovement ||
            curState.fullPathHash == AnimatorHashes.BaseRun ||
            curState.fullPathHash == AnimatorHashes.BaseWalk);
        
        // Speeds above 2.0 use RunAnimSpeed, and speeds above 0 up to 2.0 use WalkAnimSpeed. For
        // example, speed 4 with RunAnimSpeed 0.5 gives an animator speed of 2. Zero or negative
        // speed falls through to 1.
        if (isRunning && useSpeed > 2.0f)
        {
            bodyAnimator.speed = useSpeed * ((Mobile)ClientObjectRef).RunAnimSpeed;
        }
        else if (isRunning && useSpeed > 0)
        {
            bodyAnimator.speed = useSpeed * ((Mobile)ClientObjectRef).WalkAnimSpeed;
        }
        else
        {
            bodyAnimator.speed = 1.0f;
        }
    }
    
    private void UpdateClothSimComponents()
    {
        CapsuleCollider[] colliders = clothColliders.ToArray();
        foreach (EquippableClothSimComponent component in GetClothSimComponents())
        {
            component.SetColliders(colliders);
        }
    }

    /// <summary>
    /// The last path point when a path exists, otherwise MoveStart.
    /// </summary>
    public Vector3 GetPathDestination()
    {
        if (pathPoints != null && pathPoints.Count > 0)
        {
            return pathPoints.Last();
        }
        
        return MoveStart;
    }
    
    /// <summary>
    /// Steps from the current position along GetFacing(end) by trueDistance, measured on the XZ
    /// plane, then puts the height on the dynamic surface. If the step reaches or passes the
    /// target, it is clamped to the remaining distance and true is returned. For example, a target
    /// 5 away with a step of 6 moves 5 and returns true.
    /// </summary>
    protected bool MoveTowards (Vector3 end, float trueDistance, out Vector3 pos)
    {
        bool retVal = false;
        Vector2 endPos = new Vector2(end.x, end.z);
        Vector2 startPos = new Vector2(transform.position.x, transform.position.z);
        // Height is ignored, so a target straight above or below has distance 0 and counts as
        // reached at once.
        float distance = Vector2.Distance(endPos, startPos);
        
        if (trueDistance >= distance)
        {
            trueDistance = distance;
            retVal = true;
        }
        
        Vector3 facing = GetFacing(end);
        
        pos = transform.position + facing * trueDistance;
        pos.y = PositionConverter.GetDynamicSurfaceY(pos);
        return (retVal);
    }
    
    /// <summary>
    /// The anchor for overhead elements, taken from the mount when one is equipped.
    /// </summary>
    public override Transform OverheadAnchor
    {
        // Tries a MountedOverheadAnchor under the equipped Mount first, then OverheadAnchor
        // directly under this transform, then Model/OverheadAnchor; returns null if none of them
        // exist.
        get
        {
            // Use the model overheadanchor 
            EquipmentObject mountObj = GetEquippedObject("Mount");
            if (mountObj != null)
            {
                Transform mountAnchor = mountObj.transform.Find ("MountedOverheadAnchor");
                if (mountAnchor != null)
                {
                    return mountAnchor;
                }
            }
            
            Transform groundParent = transform.Find("OverheadAnchor");
            if (groundParent == null)
            {
                groundParent = transform.Find ("Model/OverheadAnchor");
            }
            
            return groundParent;
        }
    }
    
    // Movement Type Getter
    public CoreUtil.ShardShared.MobileMovementType MovementType { get { return movementType; } }

    public void SetQuickKey (InputController.KeyMapping qKey, Color color)
    {
        // Dead mobiles are skipped, so neither the glow nor the head panel key changes.
        if (!IsDead)
        {
            SetOverrideGlow (color, false);
            if (HeadPanel != null)
            {
                HeadPanel.SetQuickKey (qKey, color);
            }
        }
    }
    
    /// <summary>
    /// Each handled key casts data directly to bool or string, so data must have that type or the
    /// cast throws.
    /// </summary>
    public override void OnObjectPropertyChanged(string key, object data)
    {
        if (key == "CombatMode")
        {
            bool combatMode = (bool)data;
            // Only the local player's UI combat indicator follows this value; other mobiles only
            // update their animator.
            if (this is LocalPlayer) ApplicationController.Instance.GameUI.SetCombatIndicator(combatMode);
            if (bodyAnimator)
            {
                AnimatorExtensions.SafeSetBool (bodyAnimator, AnimatorHashes.Combat, combatMode);
                AnimatorExtensions.SafeSetFloat(bodyAnimator, AnimatorHashes.CombatFloat, combatMode ? 1f : 0f);
                UpdateTorch (combatMode);
                PlayAnimation (combatMode ? AnimatorHashes.Draw : AnimatorHashes.Holster, null);
            }
        }
        
        if (key == "IsJumping")
        {
            AnimatorExtensions.SafeSetBool(bodyAnimator, AnimatorHashes.IgnoreMovement, (bool)data);
        }
        
        if (key == "IsFlying")
        {
            if (bodyAnimator)
            {
                AnimatorExtensions.SafeSetBool(bodyAnimator, "Flying", (bool)data);
                PlayAnimation((bool)data ? AnimatorHashes.Rise : AnimatorHashes.Land, null);
                currentLocalPosition = modelTransform.localPosition;
                // Flying moves toward a local height of 9, and landing goes back to the model's
                // resting height; x and z stay where they are now.
                anchorLocalPosition = new Vector3(currentLocalPosition.x, (bool)data ? 9f : modelLocalPosition.y, currentLocalPosition.z);
                flightTimer = 0.0f;
            }
        }
        
        // The tests for IsDead, Pose, DisplayName, Title and CombatStance form one else-if chain
        // hanging off this IsSneaking test.
        if (key == "IsSneaking")
        {
            if (bodyAnimator)
            {
                AnimatorExtensions.SafeSetFloat(bodyAnimator, AnimatorHashes.Sneak, (bool)data ? 1 : 0);
            }
        }
        
        else if (key == "IsDead")
        {
            bool isDead = (bool)data;
            if (bodyAnimator != null)
            {
                AnimatorExtensions.SafeSetBool(bodyAnimator, AnimatorHashes.IsDead, isDead);
            }
            if (HeadPanel)
            {
                HeadPanel.SetStatBarsEnabled (!isDead);
            }
            
            // The environment sound is turned off on death and back on when the mobile revives.
            if (isDead)
            {
                PlayAnimation(AnimatorHashes.Die, null);
                FMODPlayEnvironmentSound environmentSound = gameObject.GetComponent<FMODPlayEnvironmentSound>();
                
                if(environmentSound != null)
                {
                    environmentSound.DisableEnvironmentSound();
                }
            }
            if (!isDead)
            {
                FMODPlayEnvironmentSound environmentSound = gameObject.GetComponent<FMODPlayEnvironmentSound>();
                
                if(environmentSound != null)
                {
                    environmentSound.EnableEnvironmentSound();
                }
            }
            
            // Did we die? If we're targeted, get rid of that.
            if (isDead && ApplicationController.Instance.InputController.CurrentTarget == this)
            {
                ApplicationController.Instance.InputController.SetCurrentTarget(null);
            }
        }
        else if (key == "Pose" && !IsDead)
        {
            if ((string)data == "Standing")
            {
                PlayAnimation(AnimatorHashes.Idle, null);
            }
            else if ((string)data == "Sitting")
            {
                PlayAnimation(AnimatorHashes.Sit, null);
            }
            else if ((string)data == "Laying")
            {
                PlayAnimation(AnimatorHashes.LayIdle, null);
            }
        }
        else if (key == "DisplayName")
        {
            SetDisplayName((string)data);
        }
        else if (key == "Title")
        {
            SetTitle((string)data);
        }
        else if (key == "CombatStance")
        {
            if (this is LocalPlayer) ApplicationController.Instance.GameUI.SetCombatStance((string)data);
            if (bodyAnimator)
            {
                // Stance names map to StanceFloat values 0, 1 and 2; any other name leaves the
                // parameter as it was.
                switch ((string)data)
                {
                    case "Defensive":
                        AnimatorExtensions.SafeSetFloat(bodyAnimator, AnimatorHashes.StanceFloat, 0.0f);
                        break;
                    case "Passive":
                        AnimatorExtensions.SafeSetFloat(bodyAnimator, AnimatorHashes.StanceFloat, 1.0f);
                        break;
                    case "Aggressive":
                        AnimatorExtensions.SafeSetFloat(bodyAnimator, AnimatorHashes.StanceFloat, 2.0f);
                        break;
                }
            }
        }
        
        base.OnObjectPropertyChanged(key, data);
    }

    /// <summary>
    /// Activates the bone toggle.
    /// </summary>
    /// <param name="boneTransform">Bone transform.</param>
    /// <param name="mapID">Map ID.</param>
    public void ActivateBoneToggle(Transform boneTransform, int mapID)
    {
        // An existing entry keeps its stored map ID; mapID is only used when a new entry is
        // created.
        if (BoneToggles.ContainsKey(boneTransform))
        {
            // The state is read out, changed and stored back under the same key.
            BoneToggleState toggleState = BoneToggles[boneTransform];
            toggleState.IsActive = true;
            BoneToggles[boneTransform] = toggleState;
        }
        else
        {
            BoneToggles.Add(boneTransform, new BoneToggleState(true, mapID));
        }
    }

    public void ClearQuickKey()
    {
        // Unlike SetQuickKey, this also runs for dead mobiles.
        ClearOverrideGlow();
        if (HeadPanel != null)
        {
            HeadPanel.ClearQuickKey();
        }
    }

    public override void HandleMouseEnter()
    {
        IsMouseOver = true;
        UpdateGlow();
        // The delayed tooltip coroutine starts only for dead mobiles, and its handle is kept in
        // TooltipCoroutine.
        if (IsDead)
        {
            TooltipCoroutine = StartCoroutine(UpdateTooltipDelay());
        }
    }
    
    public void PlayEquipmentEffect(ulong equipObjId, string effectName, float lifetime = 0.0f, string arg = null)
    {
        // Nothing happens if no equipped object has this id or the object has no mesh transform,
        // and a failed effect instantiation also ends the call.
        EquipmentObject obj = equippedObjects.FirstOrDefault(equipped => equipped.ObjectId == equipObjId);
        if (obj != null && obj.EquipmentMeshTrans != null)
        {
            GameObject gObj = ClientObjectManager.Instance.InstantiateEffect(effectName);
            if (gObj == null)
            {
                return;
            }
            // An AutoDestroyParticle is added when missing, so every spawned effect cleans itself
            // up.
            AutoDestroyParticle particle = gObj.GetComponent<AutoDestroyParticle>();
            if (particle == null)
            {
                particle = gObj.AddComponent<AutoDestroyParticle>();
            }
        
            // A lifetime of 0 keeps whatever Lifetime the particle component already has.
            if (lifetime != 0.0f)
            {
                particle.Lifetime = lifetime;
            }
        
            gObj.name = effectName;
            // If there's an effect bone available
            var effectBoneScript = obj.EquipmentMeshTrans.GetComponent<ManualBoneMap>();
            // The first reassigned object in the mesh's ManualBoneMap is used as the effect bone;
            // without one, the mesh transform itself is the parent.
            if (effectBoneScript != null && effectBoneScript.ObjectsToReassign != null && effectBoneScript.ObjectsToReassign.Length > 0)
            {
                gObj.transform.parent = effectBoneScript.ObjectsToReassign[0].transform;
            }
            else
            {
                gObj.transform.parent = obj.EquipmentMeshTrans;
            }
        
            // Reset after parenting, so the effect sits exactly on the origin of its parent.
            gObj.transform.localPosition = Vector3.zero;
            gObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
        
            // arg is passed to InitEffect, and effects without that method are still fine because
            // no receiver is required.
            gObj.SendMessage("InitEffect", arg, SendMessageOptions.DontRequireReceiver);
        }
    }
    
    /// <summary>
    /// Sets the start position.
    /// </summary>
    /// <param name="entities">The entities that the state messages are pulled from</param>
    internal override void InitializePosition(NetMessage[] entities)
    {
        // With a MobileStateMessage, the mobile takes its position, a Y-axis rotation from the
        // Speed field, and BaseScale from the ViewportMessage width. Any waypoints are converted
        // to client positions and replayed as a move.
        MobileStateMessage movableBox = ClientObjectManager.FindEntity<MobileStateMessage>(entities);
        ViewportMessage navBox = ClientObjectManager.FindEntity<ViewportMessage>(entities);
        if(movableBox != null)
        {
            SetPosition(movableBox.Position, true);
            transform.localRotation = Quaternion.Euler(0.0f,(float)movableBox.Speed,0.0f);
            BaseScale = navBox.Width;
            if (movableBox.Waypoints != null && movableBox.Waypoints.Length > 0)
            {
                HandleMobileMove(movableBox.Waypoints.Select(waypoint => PositionConverter.ConvertToClientPos(waypoint, false)), movableBox.TurnRate,movableBox.Position);
            }
        }
        else
        {
            // Without a state message, a MoveObjectMessage is used instead. BaseScale is set only
            // for instant moves, and the object manager applies the from and to positions with the
            // message timestamp.
            MoveObjectMessage serverPos = ClientObjectManager.FindEntity<MoveObjectMessage>(entities);
            if (serverPos.IsInstant)
            {
                BaseScale = navBox.Width;
            }

            ClientObjectManager.Instance.UpdateObjectPosition(this, serverPos.FromPosition, serverPos.ToPosition, serverPos.Timestamp, serverPos.IsInstant, true);
        }
    }
}
