/*
 * Reads stats by name, starts moves and turns, swaps the visible model, and detaches equipment for
 * a mobile. ChangeAppearance strips all equipment with UnequipObject while the old bodyAnimator is
 * still set. It then replaces modelTransform and bodyAnimator and re-equips the saved list onto
 * the new model. IsPlayingAnimation and UnequipObject read that shared animator state.
 * PlayAnimation memoizes name hashes in a static cache shared by every instance.
 */
using CoreUtil;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class MobileInstance : DestructibleInstance
{
  /// <summary>
  /// Resolves a name in this order: an exact StatValues entry, then a skill block, then a
  /// StatValues maximum, then a sum over StaticSkillInfo, else 0. A skill block maps plain to
  /// Strength, "Max" to Agility, "XP" to Intellect and "XPMax" to Stamina. For example,
  /// "SwordXPMax" loses "Max" and then "XP", so "Sword" is looked up and Stamina is returned.
  /// </summary>
  public override double GetStatByName(string statName)
  {
    // The context carries the name and owner into the MatchesTag10 and SkillValueOrZero delegates
    // used at the end.
    MobileInstance.SkillFilterContext context = new MobileInstance.SkillFilterContext();
    context.SkillName = statName;
    context.Owner = this;
    // The exact match comes first, so a stat whose real name ends in "Max" or "XP" returns its
    // current value before any suffix is stripped.
    if (this.StatValues.ContainsKey(context.SkillName))
      return this.StatValues[context.SkillName].CurrentValue;
    // The suffix checks treat names shorter than a suffix as not carrying it.
    bool flag1 = context.SkillName.EndsWith("Max", StringComparison.Ordinal);
    // "Max" is stripped before "XP", so "XPMax" gets both flags, while "MaxXP" gets only the XP
    // flag and keeps "Max" in the name.
    if (flag1)
      context.SkillName = context.SkillName.Substring(0, context.SkillName.Length - 3);
    bool flag2 = context.SkillName.EndsWith("XP", StringComparison.Ordinal);
    if (flag2)
      context.SkillName = context.SkillName.Substring(0, context.SkillName.Length - 2);
    DestructibleInstance.StatBlock skillValue = this.GetSkillValue(context.SkillName);
    if (skillValue != null)
    {
      if (!flag2)
      {
        if (flag1)
          return skillValue.Agility;
        return skillValue.Strength;
      }
      if (flag1)
        return skillValue.Stamina;
      return skillValue.Intellect;
    }
    if (flag1)
    {
      DestructibleInstance.StatAccumulator statAccumulator;
      // Replace removes every remaining "Max" in the name, not only a suffix, before the
      // StatValues lookup for MaxValue.
      if (this.StatValues.TryGetValue(context.SkillName.Replace("Max", ""), out statAccumulator))
        return statAccumulator.MaxValue;
    }
    IEnumerable<KeyValuePair<string, DestructibleInstance.SkillInfo>> source = ((IEnumerable<KeyValuePair<string, DestructibleInstance.SkillInfo>>) DestructibleInstance.StaticSkillInfo).Where<KeyValuePair<string, DestructibleInstance.SkillInfo>>(new Func<KeyValuePair<string, DestructibleInstance.SkillInfo>, bool>(context.MatchesTag10));
    if (source.Any<KeyValuePair<string, DestructibleInstance.SkillInfo>>())
      return source.Sum<KeyValuePair<string, DestructibleInstance.SkillInfo>>(new Func<KeyValuePair<string, DestructibleInstance.SkillInfo>, double>(context.SkillValueOrZero));
    return 0.0;
  }

  protected void StartMove(Vector3 destination)
  {
    // The speed is set before the NoRotate check, so mobiles that do not turn still get it.
    this.UpdateMovementSpeed(this.BaseScale * this.baseSpeed);
    this.MoveStart = destination;
    // NoRotate mobiles return here and keep their current rotation fields untouched.
    if (this.movementType == ShardShared.MobileMovementType.NoRotate)
      return;
    this.TurnStartRotation = this.transform.rotation;
    this.TargetRotation = Quaternion.LookRotation(this.GetFacing(destination), Vector3.up);
    // TurnStartRotation is captured and progress is reset to zero, so the turn starts from the
    // current facing toward the new target.
    this.TurnProgress = 0.0f;
  }

  public bool IsDead
  {
    get
    {
      return this.GetObjectProperty<bool>("IsDead");
    }
  }

  protected static Dictionary<string, int> animationHashCache = new Dictionary<string, int>();

  public List<EquipmentObject> EquippedItems
  {
    get
    {
      return this.equippedObjects;
    }
  }

  /// <summary>
  /// Returns true only when a right-hand item exists and its grip is Bow.
  /// </summary>
  private bool RangedEquipped()
  {
    EquipmentObject equippedObject = this.GetEquippedObject("RightHand");
    if ((UnityEngine.Object) equippedObject != (UnityEngine.Object) null)
      return equippedObject.WeaponGrip == EquipmentObject.WeaponGripType.Bow;
    return false;
  }

  public float MoveSpeed
  {
    get
    {
      return this.BaseScale;
    }
    // BaseScale is always stored, but the speed is pushed only when MoveSpeed2 is nonzero. For
    // example, a value of 1.5 with baseSpeed 4 calls UpdateMovementSpeed(6).
    set
    {
      this.BaseScale = value;
      if ((double) this.MoveSpeed2 == 0.0)
        return;
      this.UpdateMovementSpeed(value * this.baseSpeed);
    }
  }

  public bool IsReady
  {
    get
    {
      return this.isReady;
    }
  }

  public override void ChangeAppearance(int clientId, string appearanceName)
  {
    // Ids outside the client object library are ignored, and so are templates without a "Model"
    // child.
    if (clientId < 0 || clientId >= ClientObjectManager.Instance.ClientObjectLibrary.Length)
      return;
    GameObject gameObject1 = ClientObjectManager.Instance.LoadClientObject(clientId, null);
    if ((UnityEngine.Object) gameObject1 == (UnityEngine.Object) null || (UnityEngine.Object) gameObject1.transform.Find("Model") == (UnityEngine.Object) null)
      return;
    Transform oldModel = this.modelTransform;
    // A temporary copy is instantiated so that its Model child can be moved onto this mobile. The
    // copy itself is destroyed at the end.
    GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(gameObject1, Vector3.zero, new Quaternion());
    Transform child = gameObject2.transform.Find("Model");
    // Setting transform.parent keeps the world pose, so the template's local offsets are saved
    // first and restored after reparenting.
    Vector3 localPosition = child.localPosition;
    Vector3 localScale = child.localScale;
    Quaternion localRotation = child.localRotation;
    child.parent = this.transform;
    child.localPosition = localPosition;
    child.localRotation = localRotation;
    child.localScale = localScale;
    this.anchorLocalPosition = localPosition;
    this.ClientObjectRef.ClientId = clientId;
    this.ClientObjectRef.FMODAudioPath = gameObject2.GetComponent<ClientObject>().FMODAudioPath;
    this.ClientObjectRef.OptionalFMODFootstepPath = gameObject2.GetComponent<ClientObject>().OptionalFMODFootstepPath;
    // The list is snapshotted because UnequipObject removes entries. The loop always unequips
    // index 0 until the list is empty.
    EquipmentObject[] equipmentObjectArray = this.equippedObjects.ToArray();
    while (this.equippedObjects.Count > 0)
      this.UnequipObject(this.equippedObjects[0].ObjectId);
    // The old model is destroyed only after the unequips, which look up attachments under the old
    // bodyAnimator.
    if ((UnityEngine.Object) oldModel != (UnityEngine.Object) null)
      UnityEngine.Object.Destroy((UnityEngine.Object) oldModel.gameObject);
    Mobile component = gameObject2.GetComponent<Mobile>();
    if ((UnityEngine.Object) component != (UnityEngine.Object) null)
    {
      Mobile mobile = (Mobile) this.ClientObjectRef;
      mobile.RunAnimSpeed = component.RunAnimSpeed;
      mobile.WalkAnimSpeed = component.WalkAnimSpeed;
      mobile.FMODAudioPath = component.FMODAudioPath;
      mobile.OptionalFMODFootstepPath = component.OptionalFMODFootstepPath;
    }
    Transform transform = gameObject2.transform.Find("OverheadAnchor");
    if ((UnityEngine.Object) transform != (UnityEngine.Object) null && (UnityEngine.Object) this.OverheadAnchor != (UnityEngine.Object) null)
      this.OverheadAnchor.localPosition = transform.localPosition;
    Animator component1 = child.GetComponent<Animator>();
    // Animator parameters are copied so the new model continues in the same locomotion, combat,
    // grip and mount state.
    if ((UnityEngine.Object) component1 != (UnityEngine.Object) null && (UnityEngine.Object) this.bodyAnimator != (UnityEngine.Object) null)
    {
      component1.SetFloat(MobileInstance.AnimatorHashes.Speed, this.bodyAnimator.GetFloat(MobileInstance.AnimatorHashes.Speed));
      component1.SetBool(MobileInstance.AnimatorHashes.Combat, this.bodyAnimator.GetBool(MobileInstance.AnimatorHashes.Combat));
      component1.SetBool(MobileInstance.AnimatorHashes.IsDead, this.bodyAnimator.GetBool(MobileInstance.AnimatorHashes.IsDead));
      component1.SetFloat(MobileInstance.AnimatorHashes.CombatFloat, this.bodyAnimator.GetFloat(MobileInstance.AnimatorHashes.CombatFloat));
      component1.SetFloat(MobileInstance.AnimatorHashes.WeaponGrip, this.bodyAnimator.GetFloat(MobileInstance.AnimatorHashes.WeaponGrip));
      component1.SetFloat(MobileInstance.AnimatorHashes.IdleState, this.bodyAnimator.GetFloat(MobileInstance.AnimatorHashes.IdleState));
      component1.SetFloat(MobileInstance.AnimatorHashes.WeaponHolsteredState, this.bodyAnimator.GetFloat(MobileInstance.AnimatorHashes.WeaponHolsteredState));
      component1.SetFloat(MobileInstance.AnimatorHashes.StanceFloat, this.bodyAnimator.GetFloat(MobileInstance.AnimatorHashes.StanceFloat));
      component1.SetFloat(MobileInstance.AnimatorHashes.MountType, this.bodyAnimator.GetFloat(MobileInstance.AnimatorHashes.MountType));
    }
    // A dead mobile jumps straight to DiePose at time zero instead of blending in.
    if ((UnityEngine.Object) component1 != (UnityEngine.Object) null && (UnityEngine.Object) this.bodyAnimator != (UnityEngine.Object) null && this.bodyAnimator.GetBool(MobileInstance.AnimatorHashes.IsDead))
      component1.Play(MobileInstance.AnimatorHashes.DiePose, -1, 0.0f);
    this.modelTransform = child;
    this.bodyAnimator = component1;
    // Re-equipping runs after bodyAnimator is replaced, so the attachments go onto the new model.
    foreach (EquipmentObject equipment in equipmentObjectArray)
      this.EquipObject(equipment);
    this.RefreshRendererCache();
    this.RefreshShaderProperties();
    // Only the emptied template copy is destroyed here, because its Model child was already
    // reparented.
    UnityEngine.Object.Destroy((UnityEngine.Object) gameObject2);
  }

  /// <summary>
  /// This requires bodyAnimator to be set. Layers are checked in order, and the loop stops at the
  /// first layer whose current state's short-name hash matches.
  /// </summary>
  public bool IsPlayingAnimation(int stateHash)
  {
    bool flag = false;
    for (int layerIndex = 0; !flag && layerIndex < this.bodyAnimator.layerCount; ++layerIndex)
      flag = this.bodyAnimator.GetCurrentAnimatorStateInfo(layerIndex).shortNameHash == stateHash;
    return flag;
  }

  public string StatusIcon
  {
    get
    {
      return this.GetObjectProperty<string>("StatusIconOverride");
    }
  }

  public bool IsHostile
  {
    get
    {
      if (this.HasObjectProperty("Faction"))
      {
        string objectProperty = this.GetObjectProperty<string>("Faction");
        // An empty or "None" faction falls through to the name check. Otherwise Contains is a
        // substring test on the player's FriendlyFactions string, so "Guard" counts as friendly
        // when that string is "Guards,Town".
        if (objectProperty != "" && objectProperty != "None")
          return !GameObjectSingleton<ApplicationController>.Instance.Player.GetObjectProperty<string>("FriendlyFactions").Contains(this.GetObjectProperty<string>("Faction"));
      }
      // Without a usable faction, every name except "Player" and "Friendly" is hostile.
      if (!(this.CharacterName != "Player"))
        return false;
      return this.CharacterName != "Friendly";
    }
  }

  protected override void Start()
  {
    // Setting the target rotation to the current rotation means no turn plays when the mobile
    // spawns.
    this.TargetRotation = this.transform.rotation;
    foreach (Collider componentsInChild in this.GetComponentsInChildren<Collider>())
    {
      // Every child collider is disabled except those on objects named PickerBounds, PickerBounds2
      // or PreserveCollider.
      if (componentsInChild.transform.name != "PickerBounds" && componentsInChild.transform.name != "PickerBounds2" && componentsInChild.transform.name != "PreserveCollider")
        componentsInChild.enabled = false;
    }
    base.Start();
  }

  public override void PlayAnimation(string animationName)
  {
    // Each name is hashed once, and the cache is shared across all MobileInstance objects.
    if (!MobileInstance.animationHashCache.ContainsKey(animationName))
      MobileInstance.animationHashCache.Add(animationName, Animator.StringToHash(animationName));
    this.PlayAnimation(MobileInstance.animationHashCache[animationName], animationName);
  }

  /// <summary>
  /// When no equipped item matches, the removal steps are skipped. modelTransform must still be
  /// non-null, because the footstep, torch, shader and cloth refresh at the end always runs.
  /// </summary>
  public void UnequipObject(ulong objectId)
  {
    MobileInstance.EquipmentAttacher attacher = new MobileInstance.EquipmentAttacher();
    attacher.TargetId = objectId;
    // MatchKey49 selects which equipped item is removed, and that item is captured so later steps
    // can read its slot and material after it leaves the list.
    attacher.Equipment = this.equippedObjects.FirstOrDefault<EquipmentObject>(new Func<EquipmentObject, bool>(attacher.MatchKey49));
    if ((UnityEngine.Object) attacher.Equipment != (UnityEngine.Object) null)
    {
      this.portraitScenes.ForEach(new Action<EquipmentScene>(attacher.SceneRemoveStep10));
      if ((UnityEngine.Object) this.bodyAnimator != (UnityEngine.Object) null)
      {
        // Removing a mount puts the body animator back under this transform at the local origin.
        // It also restores layer 2's weight, clears the bow flag and MountType, and brings back
        // the walk and run speeds saved in savedWalkAnimSpeed and savedRunAnimSpeed.
        if (attacher.Equipment.EquipmentSlot == "Mount")
        {
          if ((UnityEngine.Object) this.bodyAnimator != (UnityEngine.Object) null)
          {
            if ((UnityEngine.Object) this.bodyAnimator.transform.parent != (UnityEngine.Object) this.transform)
            {
              this.bodyAnimator.transform.parent = this.transform;
              this.bodyAnimator.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
              this.bodyAnimator.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
            }
            this.bodyAnimator.SetLayerWeight(2, 1f);
            this.BowLayerActive = false;
            AnimatorExtensions.SafeSetFloat(this.bodyAnimator, MobileInstance.AnimatorHashes.MountType, 0.0f);
          }
          this.mountAnimator = (Animator) null;
          if ((bool) (UnityEngine.Object) this.MountObj)
          {
            if ((bool) (UnityEngine.Object) this.MountObj.OverheadDisplay)
              this.MountObj.OverheadDisplay.gameObject.SetActive(true);
            // The mount's cloth colliders are removed from this mobile before the mount reference
            // is cleared.
            PlayerClothCollider[] componentsInChildren = this.MountObj.GetComponentsInChildren<PlayerClothCollider>();
            if (componentsInChildren != null && componentsInChildren.Length != 0)
            {
              foreach (PlayerClothCollider playerClothCollider in componentsInChildren)
                this.RemoveClothColliders(playerClothCollider.CapsuleColliders);
            }
            ((Mobile) this.ClientObjectRef).WalkAnimSpeed = this.savedWalkAnimSpeed;
            ((Mobile) this.ClientObjectRef).RunAnimSpeed = this.savedRunAnimSpeed;
            this.MountObj = (MobileInstance) null;
          }
        }
        // Attachments are children named "Equipment" followed by the id, so id 42 gives
        // "Equipment42".
        Transform transform = this.bodyAnimator.transform.Find(((object) "Equipment").ToString() + (object) attacher.TargetId);
        if ((UnityEngine.Object) transform != (UnityEngine.Object) null)
        {
          GameObject equipmentObject = transform.gameObject;
          EquipmentController component = this.bodyAnimator.GetComponent<EquipmentController>();
          // The controller is notified, and the attachment's cloth colliders are removed, before
          // the object is destroyed.
          if ((UnityEngine.Object) component != (UnityEngine.Object) null)
            component.OnUnequip(equipmentObject);
          PlayerClothCollider[] componentsInChildren = transform.GetComponentsInChildren<PlayerClothCollider>();
          if (componentsInChildren != null && componentsInChildren.Length != 0)
          {
            foreach (PlayerClothCollider playerClothCollider in componentsInChildren)
              this.RemoveClothColliders(playerClothCollider.CapsuleColliders);
          }
          UnityEngine.Object.Destroy((UnityEngine.Object) equipmentObject);
        }
      }
      // MatchKey33 decides which entries are removed from the list.
      this.equippedObjects.RemoveAll(new Predicate<EquipmentObject>(attacher.MatchKey33));
      // WeaponGrip is reset to 0 only when no other right-hand item remains equipped.
      if (attacher.Equipment.EquipmentSlot == "RightHand" && !this.equippedObjects.Any<EquipmentObject>((Func<EquipmentObject, bool>) (equipment => equipment.EquipmentSlot == "RightHand")) && (UnityEngine.Object) this.bodyAnimator != (UnityEngine.Object) null)
        AnimatorExtensions.SafeSetFloat(this.bodyAnimator, MobileInstance.AnimatorHashes.WeaponGrip, 0.0f);
    }
    FootstepHandler component1 = this.modelTransform.GetComponent<FootstepHandler>();
    // The footstep armor parameter is reset only when the removed item had a material set.
    if ((UnityEngine.Object) component1 != (UnityEngine.Object) null && (UnityEngine.Object) attacher.Equipment != (UnityEngine.Object) null && !string.IsNullOrEmpty(attacher.Equipment.EquipmentMaterial))
      component1.ChangeArmorParameter("armor", "none");
    this.UpdateTorch(this.IsInCombatMode());
    this.RefreshShaderProperties();
    this.UpdateClothSimComponents();
  }
}
