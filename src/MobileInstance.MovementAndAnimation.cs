using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using CoreUtil.ShardShared;

public partial class MobileInstance : DestructibleInstance
{
    public void TurnTo(Vector3 Loc)
    {
        // Movement stops and the path is cleared before turning, so Update no longer advances
        // along a path while the new rotation lerps in from zero progress.
        UpdateMovementSpeed(0);
        MoveStart = transform.position;
        pathPoints = null;
        TurnStartRotation = transform.rotation;
        TargetRotation = Quaternion.LookRotation(GetFacing(Loc), Vector3.up);
        TurnProgress = 0;
    }

    public virtual void UpdateMobileState(MobileMovementType PrimaryMovementType, MobileFrozenState SecondaryFrozenState)
    {
        movementType = PrimaryMovementType;
        FrozenState = SecondaryFrozenState;
    }

    public string GetCombatStance()
    {
        if (!PropertyStore.ContainsKey("CombatStance"))
        {
            return "Passive";
        }
        return this.GetObjectProperty<string>("CombatStance");
    }

    #region Object Status (driven by server)

    public override void HandleMouseUp()
    {
        // An ID of -1 is the left mouse button and -2 is the right. In WASD mode, Alt with a left
        // click or any right click uses the alt action. Otherwise a click interacts with this
        // mobile, except while an attack target is asked for, where it only sets the target.
        if (UICamera.currentTouchID == -1)
        {
            if (InputController.Instance.CurControlScheme == InputController.ControlScheme.WASD && Input.GetKey(KeyCode.LeftAlt))
            {
                HandleMouseAltClick();
                return;
            }
            if (InputController.Instance.TargetRequestType != InputController.TargetRequestType2.Attack)
            {
                HandleClick();
                return;
            }
            ApplicationController.Instance.InputController.SetCurrentTarget(this);
            return;
        }
        if (UICamera.currentTouchID == -2 && InputController.Instance.CurControlScheme == InputController.ControlScheme.WASD)
        {
            HandleMouseAltClick();
            return;
        }
    }

    #endregion Object Status (driven by server)

    /// <summary>
    /// Sets the title for this mobile. (The tag under your name)
    /// </summary>
    public void SetTitle(string titleString)
    {
        HeadPanel.SetTitle(titleString);
    }

    protected Vector3 GetFacing(Vector3 PointToFaceTowards)
    {
        // Only the X and Z parts of the offset are kept, so the facing stays horizontal whatever
        // the height difference. If the point is straight above or below, the vector is zero and
        // normalizes to zero.
        Vector3 delta = PointToFaceTowards - transform.position;
        float dot = Vector3.Dot(delta, new Vector3(1.0f, 0.0f, 0.0f));
        float dot2 = Vector3.Dot(delta, new Vector3(0.0f, 0.0f, 1.0f));
        return Vector3.Normalize(new Vector3(dot, 0.0f, dot2));
    }

    public override string InteractionCommand
    {
        get
        {
            // The generic objects in the world do not have an object id because they belong to the world itself.
            if (ObjectId == 0)
            {
                // The interaction checks run in priority order: a dead mobile can be picked up
                // before vendor or combat checks apply, and a mountable one offers nothing.
                return null;
            }

            if (IsMountable)
            {
                return null;
            }

            if (IsDead)
            {
                return "PickUp";
            }
            if (base.DefaultInteractionName == "Buy")
            {
                return "Buy";
            }

            // While the player is in combat mode, any living non-vendor mobile becomes an attack
            // target.
            if (ApplicationController.Instance.Player.IsInCombatMode() || DefaultInteractionName == "Attack")
            {
                return "Attack";
            }

            // If interaction is not blocked and the object is interactive, this mobile can be interacted with.
            if (!InteractionBlocked && !IsNonInteractive)
            {
                return "MobileInteract";
            }

            // Otherwise, there is no interaction for this mobile.
            return null;
        }
    }

    #region Equipment (pets, weapons, shield, torch, etc)

    public void StopEquipmentEffect( ulong EquipObjectID, string boneToStop, float dieTime )
    {
        EquipmentObject bone2Stop = equippedObjects.FirstOrDefault(p => p.ObjectId == EquipObjectID);
        if (bone2Stop != null && bone2Stop.EquipmentMeshTrans != null)
        {
            ManualBoneMap map = bone2Stop.EquipmentMeshTrans.GetComponent<ManualBoneMap>();
            AutoDestroyParticle tmp;
            if (map != null && map.ObjectsToReassign != null && map.ObjectsToReassign.Length > 0)
            {
                // When a bone map reassigns objects, the particle effect lives on the first
                // reassigned object, not under the equipment mesh.
                tmp = map.ObjectsToReassign[0].GetComponentInChildren<AutoDestroyParticle>();
            }
            else
            {
                tmp = bone2Stop.EquipmentMeshTrans.GetComponentInChildren<AutoDestroyParticle>();
            }

            if (tmp != null)
            {
                tmp.KillEffect(dieTime);
            }
        }
    }    

    public virtual void HandleBlockedMove(CoreUtil.ShardEngineMath.Vec3 PrevPosition, float YAngle, ulong ContainerID)
    {
        // A container change means the mobile was moved between containers, so the server position
        // is applied directly. The facing and speed reset below is skipped in that case.
        if (ContainerId != ContainerID)
        {
            ContainerId = ContainerID;
            SetPosition(PrevPosition, false);
            return;
        }
        // Distance2 is compared against 1, so the position is snapped back only when the client
        // and server disagree by more than that. Smaller drift is left alone to avoid visible
        // jitter.
        if (PrevPosition.Distance2(PositionConverter.ConvertToServerPos(transform.position, false)) > 1f)
        {
            SetPosition(PrevPosition, true);
        }
        TurnStartRotation = transform.rotation;
        TargetRotation = Quaternion.Euler(0f, YAngle, 0f);
        TurnProgress = 0f;
        UpdateMovementSpeed(0);
    }

    new protected virtual void OnDrawGizmos()
    {
        if (pathPoints != null)
        {
            Vector3 current = transform.position;
            foreach (Vector3 next in pathPoints)
            {
                Vector3 adjustedNext = new Vector3(next.x, current.y, next.z);
                Gizmos.DrawLine(current, adjustedNext);
                current = adjustedNext;
            }
        }
    }

    public override bool HasWalkableSurface()
    {
        return false;
    }

    /// <summary>
    /// Gets the attach point transform of this mobile.
    /// </summary>
    public Transform AttachPointTransform
    {
        get
        {
            return modelTransform;
        }

    }

    /// <summary>
    /// Refreshes the shader properties of equipment that is currently equipped.
    /// </summary>
    /// <param name="ObjId"></param>
    public void RefreshEquippedObject(ulong ObjId)
    {
        EquipmentObject equippedObj = equippedObjects.FirstOrDefault(p => p.ObjectId == ObjId);
        if (equippedObj != null)
        {
            RefreshEquipmentObjectShaderProperties(equippedObj);
        }

    }
    #endregion Equipment (pets, weapons, shield, torch, etc)

    #region Object Shared Data Access

    public void SetSkillValue(string Name, double Current, double Max, double Pct, double CoolDown)
    {
        StatBlock tmp = null;
        // Entries are created on first use and changed in place afterwards, so references obtained
        // from GetSkillValue stay current. The four values are stored in the StatBlock fields in
        // this order.
        if (SkillValues.ContainsKey(Name))
        {
            tmp = SkillValues[Name];
        }
        else
        {
            tmp = new StatBlock();
            SkillValues[Name] = tmp;
        }
        tmp.Strength = Current;
        tmp.Agility = Max;
        tmp.Intellect = Pct;
        tmp.Stamina = CoolDown;

    }

    /// <summary>
    /// Access this mobile's overhead panel.
    /// </summary>
    public OverheadPanel OverheadDisplay
    {
        get
        {
            return HeadPanel;
        }
    }
    #endregion Object Shared Data Access

    /// <summary>
    /// If this mobile has cloth on it, we will remove the capsule collider simulations from the mobile.
    /// </summary>
    /// <param name="Colliders_"></param>
    public void RemoveClothColliders(CapsuleCollider[] Colliders_)
    {
        foreach (CapsuleCollider c in Colliders_)
        {
            // Colliders that are not registered are ignored. The cloth simulation is refreshed
            // once after the whole batch.
            if (clothColliders.Contains(c))
            {
                clothColliders.Remove(c);
            }
        }
        UpdateClothSimComponents();

    }

    protected virtual void Update()
    {
        UpdateRunAnimSpeed();

        // An equipped mobile is driven by whatever it is attached to, so it skips ground checks,
        // path movement, turning and bone toggles.
        if (IsEquipped)
        {
            return;
        }

        // The ground raycast runs only after the mobile has moved, and the renderer layer changes
        // only when the ground state flips, so a stationary mobile pays nothing per frame.
        if (!IsMountable && transform.position != LastGroundCheckPosition)
        {
            RaycastHit theHit;
            bool IsInAirNow = PositionConverter.RaycastDown(transform.position, PositionConverter.GroundRaycastMask, out theHit);
            if (IsInAirNow && HasGroundBelow == false)
            {
                SetRendererLayerRecursively(PositionConverter.NonLandingRendererLayer);
            }
            else if (!IsInAirNow && HasGroundBelow == true)
            {
                SetRendererLayerRecursively(PositionConverter.DefaultRendererLayer);
            }
            HasGroundBelow = IsInAirNow;
            LastGroundCheckPosition = transform.position;
        }

        if (MoveSpeed2 > 0)
        {
            // The distance for this frame is speed times frame time. For example, a speed of 6 at
            // 0.016 s moves about 0.096 units.
            float realDistToMove = MoveSpeed2 * Time.deltaTime;
            Vector3 afterMovePos;
            bool bReachedTarget = MoveTowards(MoveStart, realDistToMove, out afterMovePos);
            if (afterMovePos != transform.position)
            {
                SetClientPosition(afterMovePos);
            }

            if (bReachedTarget)
            {
                // Once MoveStart is reached, the path's first point is dropped, so pathPoints[0]
                // always matches the current MoveStart leg. An empty remainder ends the move, and
                // otherwise the next point starts a new leg.
                if (pathPoints != null && pathPoints.Count > 0)
                {
                    pathPoints = ListExtensions.ToList<Vector3>(pathPoints.Skip(1));
                    if (pathPoints.Count == 0)
                    {
                        DestinationReached();
                    }
                    else
                    {
                        this.StartMove(pathPoints.First());
                    }
                }
                else
                {
                    DestinationReached();
                }
            }
        }
        else if (pathPoints != null && pathPoints.Count > 0)
        {
            // With no speed but a path still pending, a mobile within 1 unit of its current leg
            // start counts as arrived, so a stopped mobile does not keep a stale path.
            if (Vector3.Distance(transform.position, MoveStart) <= 1f)
            {
                DestinationReached();
            }
        }

        if (TargetRotation != transform.rotation)
        {
            // TurnProgress grows by 5 per second, so a turn completes in about 0.2 s. At 60 fps
            // each frame adds about 0.083. Lerp clamps the value at 1, so once the target is
            // reached the rotations are equal and the block stops running.
            TurnProgress += Time.deltaTime * 5;
            transform.rotation = Quaternion.Lerp(TurnStartRotation, TargetRotation, TurnProgress);

        }
        UpdateBoneToggle();
    }

    // Highlight color of this mobile.
    protected override Color HighlightColor
    {
        get
        {
            if (OverrideGlowActive)
            {
                return GlowColor;
            }
            else if (IsTargetted)
            {
                if (ApplicationController.Instance.Player.IsInCombatMode())
                {
                    return Color.red;
                }
                else
                {
                    return new Color(.5f, .62f, .97f);
                }
            }

            return Color.white;
        }
    }

    // Return the skill object from our skill cache
    public StatBlock GetSkillValue(string Name)
    {
        if (SkillValues.ContainsKey(Name))
        {
            return SkillValues[Name];
        }
        return null;
    }

    // Do we currently have pathfinding information?
    public bool HasMovementPath()
    {
        return pathPoints != null;
    }

    // Each toggled bone is shown only while it is flagged active and matches the current weapon grip.
    // The active flag is cleared afterwards.
    private void UpdateBoneToggle()
    {
        for (int Index = 0; Index < BoneToggles.Count; Index++)
        {
            // A fresh key list is built on every pass so the dictionary can be written back inside
            // the loop. Writing through the indexer replaces a value and does not add a key, so
            // Count stays fixed.
            Transform T_ = ListExtensions.ToList<Transform>(BoneToggles.Keys)[Index];
            if (T_ != null)
            {
                // The float grip parameter is compared exactly with the toggle's Index, so the
                // bone shows only for that exact grip value.
                if (BoneToggles[T_].IsActive && bodyAnimator.GetFloat("WeaponGrip") == BoneToggles[T_].Index)
                {
                    // set to active if desired and its false
                    if (!T_.gameObject.activeSelf) { T_.gameObject.SetActive(true); }
                }
                else
                {
                    // set to false
                    if (T_.gameObject.activeSelf) { T_.gameObject.SetActive(false); }
                }
                // BoneToggleState is copied out, changed and stored back, because changing a field
                // through the indexer would only change a temporary copy. The flag is reset every
                // frame, so a toggle stays visible only while it is re-armed each frame.
                BoneToggleState tmp = BoneToggles[T_];
                tmp.IsActive = false;

                BoneToggles[T_] = tmp;
            }
        }

    }

    public Vector3 MoveStartPosition
    {
        get
        {
            return this.MoveStart;
        }
    }

    protected virtual void DestinationReached()
    {
        // We have reached the end of our movement path
        pathPoints = null;

        UpdateMovementSpeed(0);
    }

    #region Mobile Object Interface
    public void Initialize(MobileInstance parent)
    {
        ClientObjectProxy = parent.ClientObjectProxy;
        ObjectProperties = parent.ObjectProperties;
        Cloaked = parent.Cloaked;
        UpdateMobileState(parent.MovementType, parent.FrozenState2);
        Name = parent.Name;
        BaseScale = parent.MoveSpeed;
        DisplayNameValue = parent.DisplayName;
        // Share the parent's skill values instead of copying them.
        SkillValues = parent.SkillValues;

        equippedObjects = parent.equippedObjects;

        // Initialize must run after the properties are copied, and before the head panel and
        // shader refresh use them.
        Initialize(parent.ObjectId, null);
        HeadPanel.SetDisplayName(DisplayName);

        RefreshTooltip();
        RefreshShaderProperties();
    }

    /// <summary>
    /// If there is an equipped object in the specified slot, hide or show the renderers of that object,
    /// including the objects reassigned through its bone map.
    /// </summary>
    /// <param name="Slot"></param>
    /// <param name="Visible"></param>
    public void SetEquipSlotVisible(string Slot, bool Visible)
    {
        EquipmentObject Match = GetEquippedObject(Slot);
        if (Match != null)
        {
            if (Match.EquipmentMeshTrans != null)
            {
                // Check if bone meshes set by the world. 
                ManualBoneMap map = Match.EquipmentMeshTrans.GetComponent<ManualBoneMap>();
                if(map != null && map.ObjectsToReassign != null && map.ObjectsToReassign.Length > 0 ) 
                { 
                    // Null entries in the reassign list are skipped. Objects that were reassigned
                    // live outside the equipment mesh hierarchy, so they are toggled separately.
                    foreach(GameObject tmp in map.ObjectsToReassign.Where( p => (p != null) ))
                    {
                        foreach (Renderer mr in tmp.GetComponentsInChildren<Renderer>(true))
                        {
                            mr.gameObject.SetActive(Visible);
                        }
                    }

                }

                // Hide or show the renderers under the equipment mesh.
                foreach (Transform t in Match.EquipmentMeshTrans)
                {
                    if (t != null)
                    {
                        foreach (Renderer mr in t.GetComponentsInChildren<Renderer>(true))
                        {
                            mr.gameObject.SetActive(Visible);
                        }

                    }
                }
            }
        }
    }

    public virtual void PlayAnimation(int Animation, string animName_ = null)
    {
        if (Animation != AnimatorHashes.EmptyState && bodyAnimator != null)
        {
            bool bFound = false;
            for (int i = 0; i < bodyAnimator.layerCount; i++)
            {
                if (bodyAnimator.HasState(i, Animation))
                {
                    bFound = true;
                    break;
                }
            }

            // If animation is unknown, ignore the play request
            if (!bFound)
            {
                return;
            }
        }
        else
        {
            // An empty hash, or a mobile without an animator, falls back to Idle.
            Animation = AnimatorHashes.Idle;
        }

        if (bodyAnimator != null)
        {
            // Don't restart the hit reaction if it is already playing
            if (Animation == AnimatorHashes.WasHit)
            {
                for (int i = 0; i < bodyAnimator.layerCount; i++)
                {
                    if (bodyAnimator.GetCurrentAnimatorStateInfo(i).shortNameHash == AnimatorHashes.WasHit)
                    {
                        return;
                    }
                }
            }

            // This override applies only when the last animation played through here is still the
            // active state on some layer. Once that animation has finished or been replaced, any
            // request plays no matter its priority.
            bool shouldOverride = false;
            for (int i = 0; !shouldOverride && i < bodyAnimator.layerCount; i++)
            {
                shouldOverride = bodyAnimator.GetCurrentAnimatorStateInfo(i).shortNameHash == CurrentAnimationHash;
            }

            if (shouldOverride)
            {
                // If the current animation has a higher priority than the animation to play, ignore the play request
                int CurrentAnimPriority = GetAnimPriority(CurrentAnimationHash);
                // A request with lower priority than the running animation is dropped, while equal
                // or higher priority replaces it.
                if (GetAnimPriority(Animation) < CurrentAnimPriority)
                    return;
            }

            // Switch to the bow layer while drawing a bow
            if (!BowLayerActive && mountAnimator != null && Animation == Animator.StringToHash("draw_bow") && bodyAnimator.GetLayerWeight(2) != 1.0f)
            {
                bodyAnimator.SetLayerWeight(1, 0f);
                bodyAnimator.SetLayerWeight(2, 1.0f);
                BowLayerActive = true;
                StartCoroutine(ClearBowLayerWeight());
            }

            // Replaying the same animation restarts it from time 0 on the default layer. A
            // crossfade to the state that is already running would not restart it.
            if (Animation == CurrentAnimationHash && shouldOverride)
            {
                // Restart the same animation if the update is the same and we should override.
                bodyAnimator.Play(Animation, -1, 0.0f);
            }
            else
            {
                bool hasStandUp = false;
                for (int i = 0; i < bodyAnimator.layerCount; i++)
                {
                    if (bodyAnimator.HasState(i, AnimatorHashes.UnarmedIdle))
                    {
                        hasStandUp = true;
                    }
                }

                // Go through the unarmed idle state when returning to idle
                if (Animation == AnimatorHashes.Idle && hasStandUp)
                {
                    bodyAnimator.CrossFade(AnimatorHashes.UnarmedIdle, 0f);
                }

                // Crossfade to the new clip
                bodyAnimator.CrossFade(Animation, 0f);
            }
        }

        // The custom animation name is forwarded even when the animator request was dropped for
        // being unknown, because only the hash check returns early.
        if (((Mobile)(object)ClientObjectRef).HasCustomAnimations && animName_ != null)
        {
            SendMessage("PlayCustomAnimation", animName_);
        }

        //Update the anim state we just played
        CurrentAnimationHash = Animation;
    }

    // If this mobile has cloth on it, we will register the capsule collider simulations for the mobile.
    // The cloth is then deformed based on the simulation when the animations play.
    public void AddClothColliders(CapsuleCollider[] Colliders_)
    {
        for (int i = 0; i < Colliders_.Length; i++)
        {
            // No duplicate check is done, so adding the same collider twice registers it twice.
            clothColliders.Add(Colliders_[i]);
        }
        UpdateClothSimComponents();
    }

    public override void SetClientPosition(Vector3 newLoc)
    {
        if (CameraFocus == (DynamicObject)this && InputController.Instance != null)
        {
            // The camera eases toward the mobile only outside WASD and when it is within 3 units.
            // Otherwise it snaps to the mobile's position before that position is updated.
            if (InputController.Instance.CurControlScheme != InputController.ControlScheme.WASD && Vector3.Distance(newLoc, InputController.Instance.transform.position) < 3.0f)
            {
                // jumpTimer serves as the follow speed. It rises or falls by MoveStepLength on
                // each call, depending on whether the camera is being turned, and is clamped between 4 and
                // MaxFollowDistance. For example, a speed of 10 at 0.016 s gives a lerp factor of
                // 0.16.
                var speed = Mathf.Clamp(!InputController.Instance.CameraRotator2.IsIdle ? jumpTimer - MoveStepLength : jumpTimer + MoveStepLength, 4f, MaxFollowDistance);
                jumpTimer = speed;
                var moveFactor = speed * Time.deltaTime;

                Vector3 newPos = transform.position;
                newPos.x = Mathf.Lerp(InputController.Instance.transform.position.x, newLoc.x, moveFactor);
                newPos.z = Mathf.Lerp(InputController.Instance.transform.position.z, newLoc.z, moveFactor);
                newPos.y = Mathf.Lerp(InputController.Instance.transform.position.y, newLoc.y, moveFactor);
                InputController.Instance.transform.position = newPos;
            }
            else
            {
                InputController.Instance.transform.position = transform.position;
            }
        }

        transform.position = newLoc;
    }

    public IEnumerator ClearBowLayerWeight()
    {
        yield return new WaitForSeconds(1.5f);
        bodyAnimator.SetLayerWeight(bodyAnimator.GetLayerIndex("DEFAULT"), 1.0f);
        bodyAnimator.SetLayerWeight(bodyAnimator.GetLayerIndex("BOW"), 0f);
        BowLayerActive = false;
        yield return 0;
    }

    /// <summary>
    /// A new chat entry has arrived for this mobile. If this mobile is being rendered, we display it above its head.
    /// </summary>
    public void OnChatArrived(string chatLine)
    {
        HeadPanel.OnChatArrived(chatLine);
    }
    #endregion Mobile Object Interface

    /// <summary>
    /// The dynamic object that the input controller follows.
    /// </summary>
    public static DynamicObject CameraFocus
    {
        get
        {
            return cameraFocus;
        }
        set
        {
            // Assigning a focus snaps the camera to it at once, so the follow logic never starts
            // from far away.
            if (value != null && InputController.Instance != null)
            {
                InputController.Instance.transform.position = value.transform.position;
            }
            cameraFocus = value;
        }
    }

    // Update the torch state to be on or off.
    // The torch is basically on all the time unless...
    private void UpdateTorch(bool isCasting)
    {
        // If we have a torch...
        if (GetEquippedObject("Torch") != null)
        {
            // ... let's assume it should be on....
            bool torchOn = true;
            // ... unless the mobile is casting and ... 
            EquipmentObject rightHand = GetEquippedObject("RightHand");
            if (rightHand != null)
            {
                // Casting with a two-handed, spear or bow grip hides the torch. When not casting,
                // a right-hand item marked HideTorch hides it. With an empty right hand the torch
                // is always shown.
                if (isCasting &&
                    (rightHand.WeaponGrip == EquipmentObject.WeaponGripType.TwoHanded ||
                     rightHand.WeaponGrip == EquipmentObject.WeaponGripType.Spear ||
                      rightHand.WeaponGrip == EquipmentObject.WeaponGripType.Bow))
                {
                    torchOn = false;
                }
                // ...or, there's an item in the right hand that should hide the torch.
                else
                {
                    if (rightHand.HideTorch)
                    {
                        torchOn = false;
                    }
                }

            }
            SetEquipSlotVisible("Torch", torchOn);
        }
    }    


    public override string DefaultInteractionName
    {
        get
        {
            // Only a hostile mobile that is still alive defaults to Attack.
            if (!IsHostile || IsDead)
            {
                return base.DefaultInteractionName;
            }
            else
            {
                return "Attack";
            }
        }
    }


    public int AnimationHash
    {
        get
        {
            return CurrentAnimationHash;
        }
    }

    public bool InteractionBlocked
    {
        get
        {
            return interactionBlocked;
        }
        set
        {
            interactionBlocked = value;
        }
    }

    /// <summary>
    /// Returns an equipment object given the item in the slot.
    /// </summary>
    /// <param name="EquipSlot"></param>
    /// <returns></returns>
    public EquipmentObject GetEquippedObject(string EquipSlot)
    {
        return equippedObjects.FirstOrDefault(p => p.EquipmentSlot == EquipSlot);
    }

    public float MoveSpeedScale
    {
        set
        {
            baseSpeed = value;
        }
    }

    public override bool HasInterior()
    {
        return false;
    }

    /// <summary>
    /// The character name of this mobile.
    /// </summary>
    public string Name
    {
        get
        {
            return CharacterName;
        }
        set
        {
            CharacterName = value;
        }
    }
}
