using System.Collections.Generic;
using System.Linq;
using CoreUtil.ShardEngineMath;
using UnityEngine;

public partial class MobileInstance : DestructibleInstance
{
    /// <summary>
    /// Animator parameter and state hashes; BaseMovement, BaseRun and BaseWalk are full paths on the base layer.
    /// </summary>
    public static class AnimatorHashes
    {
        /// <summary>
        /// Hashed once when the type is first used, so per-frame animator calls never hash strings.
        /// The "Base Layer." names are full paths and match a state's fullPathHash, not its
        /// shortNameHash.
        /// </summary>
        public static readonly int BaseMovement = Animator.StringToHash("Base Layer.Movement");
        public static readonly int BaseRun = Animator.StringToHash("Base Layer.Run");
        public static readonly int BaseWalk = Animator.StringToHash("Base Layer.Walk");
        public static readonly int Combat = Animator.StringToHash("Combat");
        public static readonly int CombatFloat = Animator.StringToHash("CombatFloat");
        public static readonly int Die = Animator.StringToHash("Die");
        public static readonly int DiePose = Animator.StringToHash("DiePose");
        public static readonly int Draw = Animator.StringToHash("Draw");
        public static readonly int EmptyState = Animator.StringToHash("");
        public static readonly int Holster = Animator.StringToHash("Holster");
        public static readonly int Idle = Animator.StringToHash("Idle");
        public static readonly int IdleState = Animator.StringToHash("IdleState");
        public static readonly int IgnoreMovement = Animator.StringToHash("IgnoreMovement");
        public static readonly int IsDead = Animator.StringToHash("IsDead");
        public static readonly int Land = Animator.StringToHash("Land");
        public static readonly int LayIdle = Animator.StringToHash("LayIdle");
        public static readonly int MountType = Animator.StringToHash("MountType");
        public static readonly int Rise = Animator.StringToHash("Rise");
        public static readonly int Sit = Animator.StringToHash("Sit");
        public static readonly int Sneak = Animator.StringToHash("Sneak");
        public static readonly int Speed = Animator.StringToHash("Speed");
        public static readonly int StanceFloat = Animator.StringToHash("StanceFloat");
        public static readonly int UnarmedIdle = Animator.StringToHash("UnarmedIdle");
        public static readonly int WasHit = Animator.StringToHash("WasHit");
        public static readonly int WeaponGrip = Animator.StringToHash("WeaponGrip");
        public static readonly int WeaponHolsteredState = Animator.StringToHash("WeaponHolsteredState");
    }

    /// <summary>
    /// A value type, so an entry read from BoneToggles is a copy; a change has to be written back
    /// into the dictionary.
    /// </summary>
    public struct BoneToggleState
    {
        public bool IsActive;
        public int Index;

        public BoneToggleState(bool isActive, int index)
        {
            IsActive = isActive;
            Index = index;
        }
    }

    /// <summary>
    /// MatchKey49 and MatchKey33 both compare ObjectId with TargetId, so either one works as a
    /// predicate that finds the item with that id.
    /// </summary>
    private sealed class EquipmentAttacher
    {
        public ulong TargetId;
        public EquipmentObject Equipment;

        internal bool MatchKey49(EquipmentObject equipment)
        {
            return equipment.ObjectId == TargetId;
        }

        internal bool MatchKey33(EquipmentObject equipment)
        {
            return equipment.ObjectId == TargetId;
        }

        /// <summary>
        /// Has the shape of an Action&lt;EquipmentScene&gt;, so it can be passed to ForEach over
        /// the portrait scenes.
        /// </summary>
        internal void SceneRemoveStep10(EquipmentScene scene)
        {
            scene.RemoveEquippedObject(Equipment);
        }
    }

    private sealed partial class SkillFilterContext
    {
        public string SkillName;
        public MobileInstance Owner;
    }

    /// <summary>
    /// The speed the mobile moves at now; 0 while it stands.
    /// </summary>
    public float MoveSpeedScale2
    {
        // A plain pass-through to MoveSpeed2. This is not MoveSpeedScale, which HandleMobileMove
        // sets.
        get { return MoveSpeed2; }
        set { MoveSpeed2 = value; }
    }

    /// <summary>
    /// The collections are created here so they exist before Initialize or InitializePreview runs.
    /// EquipObject calls equippedObjects.Contains and would throw on a null list.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        SkillValues = new Dictionary<string, StatBlock>();
        portraitScenes = new List<EquipmentScene>();
        equippedObjects = new List<EquipmentObject>();
        BoneToggles = new Dictionary<Transform, BoneToggleState>();
        animPriorities = new Dictionary<int, int>();
    }

    internal override void Initialize(ulong objectId, NetMessage[] messages)
    {
        // Runs before base.Initialize, so modelTransform and bodyAnimator are already set while it
        // runs. isReady stays false until it returns.
        FindModel();
        base.Initialize(objectId, messages);
        isReady = true;
    }

    /// <summary>
    /// Readies a preview model, which gets no server state, to take equipment.
    /// </summary>
    public void InitializePreview()
    {
        FindModel();
        isReady = true;
    }

    /// <summary>
    /// Transform.Find with no slash looks only at direct children. Without a "Model" child,
    /// bodyAnimator stays unset and EquipObject skips the mesh, mount and grip work.
    /// </summary>
    private void FindModel()
    {
        modelTransform = transform.Find("Model");
        if (modelTransform != null)
        {
            bodyAnimator = modelTransform.GetComponent<Animator>();
            modelLocalPosition = modelTransform.localPosition;
        }
    }

    protected IEnumerable<EquippableClothSimComponent> GetClothSimComponents()
    {
        return GetComponentsInChildren<EquippableClothSimComponent>();
    }

    protected int GetAnimPriority(int stateHash)
    {
        int priority;
        // A state with no entry counts as priority 0.
        return animPriorities.TryGetValue(stateHash, out priority) ? priority : 0;
    }

    /// <summary>
    /// Tints the item's worn meshes (EquipmentMeshTrans) and its paperdoll copies (EquipmentWindowMeshTrans) with the
    /// item's colour, hue and picker colour (the paperdoll picks the item itself), cloaked with the wearer.
    /// </summary>
    protected void RefreshEquipmentObjectShaderProperties(EquipmentObject equipment)
    {
        DynamicObject item = equipment.GetComponent<DynamicObject>();
        Color tint = TintColor;
        // Keeps the item's own RGB but takes the wearer's tint alpha, so gear fades along with its
        // wearer. With no DynamicObject the wearer's tint is used as a whole.
        Color color = item != null ? new Color(item.BaseColor.r, item.BaseColor.g, item.BaseColor.b, tint.a) : tint;
        // The worn mesh goes last, after the paperdoll copies. Nulls are dropped because
        // EquipmentMeshTrans stays unset when AttachEquipmentMesh gives up.
        IEnumerable<Transform> copies = equipment.EquipmentWindowMeshTrans.Append(equipment.EquipmentMeshTrans).Where(copy => copy != null);
        // The true flag includes inactive renderers, so hidden pieces are tinted too. The items
        // count as cloaked when CloakActive is set or the tint alpha is below 1.
        ProcessChildMaterials(copies.SelectMany(copy => copy.GetComponentsInChildren<Renderer>(true)), color, item != null ? item.PickerColor : PickerColor, item != null ? item.HueIndex : 0, CloakActive || tint.a < 1f);
    }

    /// <summary>
    /// A path from the server: snaps to the server's position when the mobile is off by more than the tolerance,
    /// then walks the waypoints at MoveSpeed times the given scale.
    /// </summary>
    public void HandleMobileMove(IEnumerable<Vector3> waypoints, float speedScale, Vec3 position)
    {
        // Set before StartMove so the first leg already uses the new scale.
        MoveSpeedScale = speedScale;
        // While MoveSpeed2 is above 0 the moving tolerance applies; a standing mobile is held to
        // c_PositionMismatchTolerance.
        float tolerance = MoveSpeed2 > 0f ? c_MovingPositionMismatchTolerance : c_PositionMismatchTolerance;
        // The check is done in server coordinates, so the client position is converted first.
        if (position.Distance2(PositionConverter.ConvertToServerPos(transform.position, false)) > tolerance)
        {
            SetPosition(position, true);
        }
        // Copied into a list so the sequence is enumerated only once and later changes to the
        // source don't reach the path.
        pathPoints = waypoints.ToList();
        if (pathPoints.Count > 0)
        {
            StartMove(pathPoints[0]);
        }
        else
        {
            // An empty path counts as arrival at once.
            DestinationReached();
        }
    }

    /// <summary>
    /// Puts an item on: a mount carries the mobile, anything else has its model for this body fitted to the
    /// skeleton as child "Equipment" + id (UnequipObject takes it off again).
    /// </summary>
    public void EquipObject(EquipmentObject equipment)
    {
        // A null item is ignored, with no side effects.
        if (equipment == null)
        {
            return;
        }
        // The list holds each item once; the rest of the method still runs for an item that is
        // already listed.
        if (!equippedObjects.Contains(equipment))
        {
            equippedObjects.Add(equipment);
        }
        // Without an animator there is no mesh, mount or grip. Footsteps, portrait scenes, torch
        // and tint still update.
        if (bodyAnimator != null)
        {
            // An exact, case-sensitive slot match.
            if (equipment.EquipmentSlot == "Mount")
            {
                Mount(equipment.GetComponent<MobileInstance>());
            }
            else
            {
                AttachEquipmentMesh(equipment);
            }
            // An Invalid grip leaves the current WeaponGrip parameter unchanged.
            if (equipment.WeaponGrip != EquipmentObject.WeaponGripType.Invalid)
            {
                AnimatorExtensions.SafeSetFloat(bodyAnimator, AnimatorHashes.WeaponGrip, (float)equipment.WeaponGrip);
            }
        }
        FootstepHandler footsteps = modelTransform != null ? modelTransform.GetComponent<FootstepHandler>() : null;
        // An empty material leaves the footstep armour parameter as it was.
        if (footsteps != null && !string.IsNullOrEmpty(equipment.EquipmentMaterial))
        {
            footsteps.ChangeArmorParameter("armor", equipment.EquipmentMaterial);
        }
        // Every open portrait scene receives the item as well.
        portraitScenes.ForEach(scene => scene.AddEquippedObject(equipment));
        UpdateTorch(IsInCombatMode());
        // Runs after the attach so that EquipmentMeshTrans, when set, is tinted.
        RefreshEquipmentObjectShaderProperties(equipment);
        UpdateClothSimComponents();
    }

    private void AttachEquipmentMesh(EquipmentObject equipment)
    {
        // The prefab depends on this body's ClientId, so one item can show a different model on
        // each body.
        GameObject prefab = equipment.GetPrefabForClientId(ClientObjectRef.ClientId);
        EquipmentController controller = bodyAnimator.GetComponent<EquipmentController>();
        // Without a prefab, or when the controller refuses the slot, nothing is attached and
        // EquipmentMeshTrans is left as it was.
        if (prefab == null || (controller != null && !controller.CanShowEquipment(prefab, equipment.EquipmentSlot)))
        {
            return;
        }
        GameObject mesh = Instantiate(prefab);
        // For example, ObjectId 42 gives the name "Equipment42".
        mesh.name = "Equipment" + equipment.ObjectId;
        // Setting parent keeps the world pose, so the local position and rotation are zeroed below
        // to align with the animator root. OnEquip sees the mesh before that reset.
        mesh.transform.parent = bodyAnimator.transform;
        if (controller != null)
        {
            controller.OnEquip(mesh);
        }
        mesh.transform.localPosition = Vector3.zero;
        mesh.transform.localEulerAngles = Vector3.zero;
        equipment.EquipmentMeshTrans = mesh.transform;
        // Each PlayerClothCollider's capsules are registered with the cloth simulation.
        foreach (PlayerClothCollider clothCollider in mesh.GetComponentsInChildren<PlayerClothCollider>())
        {
            AddClothColliders(clothCollider.CapsuleColliders);
        }
    }

    private void Mount(MobileInstance mount)
    {
        // An item in the Mount slot without a MobileInstance is ignored here, but it stays in
        // equippedObjects.
        if (mount == null)
        {
            return;
        }
        MountObj = mount;
        mountAnimator = mount.bodyAnimator;
        if (mount.OverheadDisplay != null)
        {
            mount.OverheadDisplay.gameObject.SetActive(false);
        }
        // The mount's capsules also collide with the rider's cloth.
        foreach (PlayerClothCollider clothCollider in mount.GetComponentsInChildren<PlayerClothCollider>())
        {
            AddClothColliders(clothCollider.CapsuleColliders);
        }
        // A direct cast, so it throws InvalidCastException if ClientObjectRef is not a Mobile.
        Mobile rider = (Mobile)ClientObjectRef;
        Mobile mountBody = mount.ClientObjectProxy as Mobile;
        // Saved before the overwrite below; swapping the order would save the mount's speeds
        // instead.
        savedWalkAnimSpeed = rider.WalkAnimSpeed;
        savedRunAnimSpeed = rider.RunAnimSpeed;
        // If the mount's proxy is not a Mobile, the rider keeps its own animation speeds.
        if (mountBody != null)
        {
            rider.WalkAnimSpeed = mountBody.WalkAnimSpeed;
            rider.RunAnimSpeed = mountBody.RunAnimSpeed;
        }
        AnimatorExtensions.SafeSetFloat(bodyAnimator, AnimatorHashes.MountType, 1f);
        // Reapplies the current speed so the swapped walk and run animation speeds take effect
        // now.
        UpdateMovementSpeed(MoveSpeed2);
    }
}
