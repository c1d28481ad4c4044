/*
 * Part of the InputController behaviour that declares the default table of rebindable key
 * mappings, each pairing an action object with a profile id and sometimes a default key, plus a
 * second table for god-mode tools, along with tuning fields and input state. GetCommandMapping
 * looks up the main table by profile id. TryDropObject sends a drop request for the carried
 * object, either onto the hovered object or onto the surface point under the mouse. IsCasting
 * reports an ongoing cast and clears the action lock once the cast end time has passed, so reading
 * it changes state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class InputController : MonoBehaviour
{
	/// <summary>
	/// Public fields on a MonoBehaviour are serialized by Unity, so a value saved on a scene or
	/// prefab instance overrides the initializer shown here.
	/// </summary>
	public bool AutozoomEnabled = true;

	public float facingTolerance = 10f;

	public float dragDistance = 6f;

	public float objectInteractRange = 5f;

	/// <summary>
	/// Keyed by QuickKeySlot; a Dictionary holds at most one MobileInstance per slot, so assigning
	/// to a slot again replaces the earlier target.
	/// </summary>
	private Dictionary<QuickKeySlot, MobileInstance> quickKeyTargets = new Dictionary<QuickKeySlot, MobileInstance>();

	private float speedMultiplier = 1f;

	/// <summary>
	/// Created with the component, so it is non-null from the start unless something reassigns this
	/// public field.
	/// </summary>
	public MouseOverTracker ObjectPicker = new MouseOverTracker();

	/// <summary>
	/// Static readonly, so every InputController shares this one value and, unlike the public
	/// fields, it cannot be tuned in the Inspector.
	/// </summary>
	private static readonly float pathRefreshInterval = 0.033f;

	/// <summary>
	/// Hidden from the Inspector so the defaults below come from code. The declared length 78 must
	/// equal the number of initializers or the code will not compile; the table holds 33 named
	/// actions, hotbar slots 0 to 39 and custom actions 1 to 5. GetCommandMapping searches by
	/// ProfileId with FirstOrDefault, so ProfileIds should stay unique: with a duplicate, only the
	/// earlier entry is ever returned.
	/// </summary>
	[HideInInspector]
	public KeyMapping[] KeyMappings = new KeyMapping[78]
	{
		new KeyMapping
		{
			// ProfileId, not the Owner's class name, is the lookup key, and the two differ in
			// places, e.g. TargetLastCommand is found by "TargetLastAction" and
			// SeasonsWindowToggle by "ToggleChallengeWindowAction". Entries with no DefaultKey get
			// no key from this table. The four movement entries set IgnoreModifiers, unlike the
			// rest.
			DefaultKey = KeyCode.Space,
			Owner = new ToggleCombatModeCommand(),
			ProfileId = "ToggleCombatModeAction"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.G,
			Owner = new TargetSelfAction(),
			ProfileId = "TargetSelfAction"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.T,
			Owner = new TargetLastCommand(),
			ProfileId = "TargetLastAction"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.Y,
			Owner = new TargetCurrentTargetCommand(),
			ProfileId = "TargetCurrentTargetAction"
		},
		new KeyMapping
		{
			Owner = new TargetHighlightCommand(),
			ProfileId = "TargetHighlightAction"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.Tab,
			Owner = new CycleTargetMenuAction(),
			ProfileId = "CycleTargetAction"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.Escape,
			Owner = new CancelActionCommand(),
			ProfileId = "CancelAction"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.LeftShift,
			Owner = new ShowAllNamesFeature(),
			ProfileId = "ShowAllNamesAction"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.LeftControl,
			Owner = new ShowObjectHandlesAction(ObjectHandleManager.ObjectHandleFilter.GameObjects),
			ProfileId = "ShowObjectHandlesActionObjects"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.LeftArrow,
			Owner = new CameraRotationAction(CameraRotationAction.RotationDirection.Counterclockwise),
			ProfileId = "CameraRotationActionCCW"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.RightArrow,
			Owner = new CameraRotationAction(CameraRotationAction.RotationDirection.Clockwise),
			ProfileId = "CameraRotationActionCW"
		},
		new KeyMapping
		{
			Owner = new MoveDirectionCommand(MovementInput.MoveDirection.Forward),
			ProfileId = "Forward",
			IgnoreModifiers = true
		},
		new KeyMapping
		{
			Owner = new MoveDirectionCommand(MovementInput.MoveDirection.Left),
			ProfileId = "Left",
			IgnoreModifiers = true
		},
		new KeyMapping
		{
			Owner = new MoveDirectionCommand(MovementInput.MoveDirection.Back),
			ProfileId = "Back",
			IgnoreModifiers = true
		},
		new KeyMapping
		{
			Owner = new MoveDirectionCommand(MovementInput.MoveDirection.Right),
			ProfileId = "Right",
			IgnoreModifiers = true
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.Numlock,
			Owner = new AutorunToggleAction(),
			ProfileId = "ToggleAutorunAction"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.Period,
			Owner = new ToggleWalkRunAction(),
			ProfileId = "ToggleWalkRunAction"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.B,
			Owner = new BackpackToggleAction(),
			ProfileId = "ToggleBackpackAction"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.C,
			Owner = new CharacterWindowAction(),
			ProfileId = "ToggleCharacterWindowAction"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.K,
			Owner = new SkillWindowAction(),
			ProfileId = "ToggleSkillWindowAction"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.L,
			Owner = new AbilityWindowAction(),
			ProfileId = "ToggleAbilityWindowAction"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.O,
			Owner = new AchievementWindowAction(),
			ProfileId = "ToggleAchievementWindowAction"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.F,
			Owner = new FriendWindowToggleAction(),
			ProfileId = "ToggleFriendWindowAction"
		},
		new KeyMapping
		{
			Owner = new GuildWindowToggleAction(),
			ProfileId = "ToggleGuildWindowAction"
		},
		new KeyMapping
		{
			Owner = new AllegianceWindowToggle(),
			ProfileId = "ToggleAllegianceWindowAction"
		},
		new KeyMapping
		{
			Owner = new SeasonsWindowToggle(),
			ProfileId = "ToggleChallengeWindowAction"
		},
		new KeyMapping
		{
			Owner = new UiVisibilityToggle(),
			ProfileId = "ToggleUIAction"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.Insert,
			Owner = new CycleOverheadNamesAction(),
			ProfileId = "CycleOverheadNamesOptions"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.J,
			Owner = new ToggleHealthBarsAction(),
			ProfileId = "ToggleHealthBars"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.H,
			Owner = new AllNamesToggleAction(),
			ProfileId = "ToggleAllNamesAction"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.Z,
			Owner = new ResetCameraRotationAction(),
			ProfileId = "ResetCameraRotation"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.M,
			Owner = new MapWindowAction(),
			ProfileId = "ToggleMapWindowAction"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.F12,
			Owner = new FpsToggleAction(),
			ProfileId = "ToggleFPSWindowAction"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.Alpha1,
			Owner = new HotbarSlot(0),
			ProfileId = "HotbarItemAction0"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.Alpha2,
			Owner = new HotbarSlot(1),
			ProfileId = "HotbarItemAction1"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.Alpha3,
			Owner = new HotbarSlot(2),
			ProfileId = "HotbarItemAction2"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.Alpha4,
			Owner = new HotbarSlot(3),
			ProfileId = "HotbarItemAction3"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.Alpha5,
			Owner = new HotbarSlot(4),
			ProfileId = "HotbarItemAction4"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.Alpha6,
			Owner = new HotbarSlot(5),
			ProfileId = "HotbarItemAction5"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.Alpha7,
			Owner = new HotbarSlot(6),
			ProfileId = "HotbarItemAction6"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.Alpha8,
			Owner = new HotbarSlot(7),
			ProfileId = "HotbarItemAction7"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.Alpha9,
			Owner = new HotbarSlot(8),
			ProfileId = "HotbarItemAction8"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.Alpha0,
			Owner = new HotbarSlot(9),
			ProfileId = "HotbarItemAction9"
		},
		new KeyMapping
		{
			Owner = new HotbarSlot(10),
			ProfileId = "HotbarItemAction10"
		},
		new KeyMapping
		{
			Owner = new HotbarSlot(11),
			ProfileId = "HotbarItemAction11"
		},
		new KeyMapping
		{
			Owner = new HotbarSlot(12),
			ProfileId = "HotbarItemAction12"
		},
		new KeyMapping
		{
			Owner = new HotbarSlot(13),
			ProfileId = "HotbarItemAction13"
		},
		new KeyMapping
		{
			Owner = new HotbarSlot(14),
			ProfileId = "HotbarItemAction14"
		},
		new KeyMapping
		{
			Owner = new HotbarSlot(15),
			ProfileId = "HotbarItemAction15"
		},
		new KeyMapping
		{
			Owner = new HotbarSlot(16),
			ProfileId = "HotbarItemAction16"
		},
		new KeyMapping
		{
			Owner = new HotbarSlot(17),
			ProfileId = "HotbarItemAction17"
		},
		new KeyMapping
		{
			Owner = new HotbarSlot(18),
			ProfileId = "HotbarItemAction18"
		},
		new KeyMapping
		{
			Owner = new HotbarSlot(19),
			ProfileId = "HotbarItemAction19"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.F1,
			Owner = new HotbarSlot(20),
			ProfileId = "HotbarItemAction20"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.F2,
			Owner = new HotbarSlot(21),
			ProfileId = "HotbarItemAction21"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.F3,
			Owner = new HotbarSlot(22),
			ProfileId = "HotbarItemAction22"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.F4,
			Owner = new HotbarSlot(23),
			ProfileId = "HotbarItemAction23"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.F5,
			Owner = new HotbarSlot(24),
			ProfileId = "HotbarItemAction24"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.F6,
			Owner = new HotbarSlot(25),
			ProfileId = "HotbarItemAction25"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.F7,
			Owner = new HotbarSlot(26),
			ProfileId = "HotbarItemAction26"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.F8,
			Owner = new HotbarSlot(27),
			ProfileId = "HotbarItemAction27"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.Q,
			Owner = new HotbarSlot(28),
			ProfileId = "HotbarItemAction28"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.E,
			Owner = new HotbarSlot(29),
			ProfileId = "HotbarItemAction29"
		},
		new KeyMapping
		{
			Owner = new HotbarSlot(30),
			ProfileId = "HotbarItemAction30"
		},
		new KeyMapping
		{
			Owner = new HotbarSlot(31),
			ProfileId = "HotbarItemAction31"
		},
		new KeyMapping
		{
			Owner = new HotbarSlot(32),
			ProfileId = "HotbarItemAction32"
		},
		new KeyMapping
		{
			Owner = new HotbarSlot(33),
			ProfileId = "HotbarItemAction33"
		},
		new KeyMapping
		{
			Owner = new HotbarSlot(34),
			ProfileId = "HotbarItemAction34"
		},
		new KeyMapping
		{
			Owner = new HotbarSlot(35),
			ProfileId = "HotbarItemAction35"
		},
		new KeyMapping
		{
			Owner = new HotbarSlot(36),
			ProfileId = "HotbarItemAction36"
		},
		new KeyMapping
		{
			Owner = new HotbarSlot(37),
			ProfileId = "HotbarItemAction37"
		},
		new KeyMapping
		{
			Owner = new HotbarSlot(38),
			ProfileId = "HotbarItemAction38"
		},
		new KeyMapping
		{
			Owner = new HotbarSlot(39),
			ProfileId = "HotbarItemAction39"
		},
		new KeyMapping
		{
			Owner = new CustomAction(1),
			ProfileId = "CustomAction1"
		},
		new KeyMapping
		{
			Owner = new CustomAction(2),
			ProfileId = "CustomAction2"
		},
		new KeyMapping
		{
			Owner = new CustomAction(3),
			ProfileId = "CustomAction3"
		},
		new KeyMapping
		{
			Owner = new CustomAction(4),
			ProfileId = "CustomAction4"
		},
		new KeyMapping
		{
			Owner = new CustomAction(5),
			ProfileId = "CustomAction5"
		}
	};

	/// <summary>
	/// Kept apart from KeyMappings, so GetCommandMapping never finds these entries; looking up
	/// "ToggleGodMode" there returns the default value. The length 8 must match the eight
	/// initializers.
	/// </summary>
	[HideInInspector]
	public KeyMapping[] GodKeyMappings = new KeyMapping[8]
	{
		new KeyMapping
		{
			// The hotbar mapping above is not one key per slot in order: Alpha1 to Alpha9 drive
			// slots 0 to 8, Alpha0 drives slot 9, F1 to F8 drive slots 20 to 27, Q and E drive 28
			// and 29, and the other slots have no default key.
			DefaultKey = KeyCode.Backslash,
			Owner = new GodModeCommand(),
			ProfileId = "ToggleGodMode"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.RightBracket,
			Owner = new FlyCameraToggle(),
			ProfileId = "ToggleFlyCamera"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.LeftBracket,
			Owner = new NoDrawsToggle(),
			ProfileId = "ToggleShowNoDraws"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.KeypadPlus,
			Owner = new TimeFreezeToggle(),
			ProfileId = "ToggleFreezeTime"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.Semicolon,
			Owner = new CameraFocusCycler(),
			ProfileId = "CycleCameraFocus"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.Quote,
			Owner = new PlayerFocusReset(),
			ProfileId = "ResetCameraFocus"
		},
		new KeyMapping
		{
			DefaultKey = KeyCode.Equals,
			Owner = new PlayerVisibilityAction(),
			ProfileId = "ToggleHidePlayer"
		},
		new KeyMapping
		{
			Owner = new SkyboxToggleAction(),
			ProfileId = "ToggleSkybox"
		}
	};

	/// <summary>
	/// String keys use the default ordinal comparer, so a lookup must match the name's case
	/// exactly.
	/// </summary>
	private Dictionary<string, CursorEntry> cursorsByName = new Dictionary<string, CursorEntry>();

	/// <summary>
	/// Starts at the origin, so the first comparison against it sees whatever the current mouse
	/// position is as a change from zero.
	/// </summary>
	private Vector3 lastMousePosition = Vector3.zero;

	private float HoldThreshold = 0.15f;

	private MovementInput movementInput = new MovementInput();

	/// <summary>
	/// Returns true whenever a request was sent for a carried object, not when the drop is
	/// confirmed, and false when nothing is carried, so callers can fall through to other handling.
	/// </summary>
	private bool TryDropObject()
	{
		DynamicObject carriedObject = ClientObjectManager.Instance.GetCarriedObject();
		if (carriedObject != null)
		{
			// The (bool) conversion is the test for a hovered object being present; a hovered
			// object that is non-interactive or drop-blocked sends the drop to the ground path
			// below instead of being used as a target.
			if ((bool)hoveredObject && !hoveredObject.IsNonInteractive && !hoveredObject.IsDropBlocked)
			{
				// A drop onto another object passes that object's id and a null position.
				GameObjectSingleton<ApplicationController>.Instance.GameClient.SendRequestDrop(carriedObject.ObjectId, null, hoveredObject.DynamicInst.ObjectId, false);
			}
			else
			{
				// Casts a ray from the main camera through the current mouse position and keeps
				// the first surface hit under the filter that allows all surfaces.
				PositionConverter.GetSurfaceHit(Camera.main.ScreenPointToRay(Input.mousePosition), out var hit, PositionConverter.SurfaceFilter.All);
				// A ground drop passes the hit point and zero in place of a target object id, the
				// reverse of the hovered case.
				GameObjectSingleton<ApplicationController>.Instance.GameClient.SendRequestDrop(carriedObject.ObjectId, hit.point, 0uL, false);
			}
			return true;
		}
		return false;
	}

	public MovementInput CurrentMovementInput
	{
		get
		{
			return movementInput;
		}
	}

	/// <summary>
	/// Reading this property has a side effect. Example with castEndTime = 12.0 and actionLocked
	/// true: at Time.time 11.9 or 12.0 it returns true (the bound is inclusive); at 12.01 it
	/// returns false and clears actionLocked, so later reads stay false even if castEndTime is
	/// moved forward, until actionLocked is set again.
	/// </summary>
	public bool IsCasting
	{
		get
		{
			if (actionLocked && Time.time <= castEndTime)
			{
				return true;
			}
			actionLocked = false;
			return false;
		}
	}

	/// <summary>
	/// Linear, case-sensitive search of KeyMappings only. Returns the first entry whose ProfileId
	/// equals name, or the default value when none does, e.g. for a null or empty name or for an
	/// Owner class name such as "TargetLastCommand".
	/// </summary>
	public KeyMapping GetCommandMapping(string name)
	{
		return KeyMappings.FirstOrDefault((KeyMapping mapping) => mapping.ProfileId == name);
	}

}
