/*
 * Builds the controller's cursor table when the component starts and manages some of its targeting
 * state. Start fills cursorsByName with textures from Resources and their offsets, then calls
 * UpdateCursor. CreatePlacementPreview and ClearTargetRequest share the placementPreview field,
 * and each destroys any existing preview's GameObject. IsTargetRequestActive reads actionLocked
 * and castEndTime, and clears the lock once the cast end time has passed.
 */
using UnityEngine;
using CoreUtil;

public partial class InputController : MonoBehaviour
{
	public ZoomCameraSpline ActiveCameraPath
	{
		get
		{
			// When DebugCamera is true, DebugCameraPath is used; otherwise ReleaseCameraPath.
			return DebugCamera ? DebugCameraPath : ReleaseCameraPath;
		}
	}

	private void Start() {
		// Resources.Load returns null when no asset exists at the path, and the "as Texture2D"
		// cast gives null for a non-texture asset, so any Icon here can be null.
		cursorsByName["PointerDefault"] = new CursorEntry
		{
			Icon = Resources.Load("Cursors/Cursor_Pointer_Default") as Texture2D,
			Offset = new Vector2(x: 1, y: 1),
		};
		cursorsByName["PointerDefaultClick"] = new CursorEntry
		{
			Icon = Resources.Load("Cursors/Cursor_Pointer_Default_Click") as Texture2D,
			Offset = new Vector2(x: 1, y: 1),
		};
		cursorsByName["PointerCombat"] = new CursorEntry
		{
			Icon = Resources.Load("Cursors/Cursor_Pointer_Combat") as Texture2D,
			Offset = new Vector2(x: 1, y: 1),
		};
		cursorsByName["PointerCombatClick"] = new CursorEntry
		{
			Icon = Resources.Load("Cursors/Cursor_Pointer_Combat_Click") as Texture2D,
			Offset = new Vector2(x: 1, y: 1),
		};
		// The five Target entries share a (16, 16) offset, and Target4 loads the "_Full" texture
		// variant.
		cursorsByName["Target0"] = new CursorEntry
		{
			Icon = Resources.Load("Cursors/Cursor_Spell_0") as Texture2D,
			Offset = new Vector2(x: 16, y: 16),
		};
		cursorsByName["Target1"] = new CursorEntry
		{
			Icon = Resources.Load("Cursors/Cursor_Spell_1") as Texture2D,
			Offset = new Vector2(x: 16, y: 16),
		};
		cursorsByName["Target2"] = new CursorEntry
		{
			Icon = Resources.Load("Cursors/Cursor_Spell_2") as Texture2D,
			Offset = new Vector2(x: 16, y: 16),
		};
		cursorsByName["Target3"] = new CursorEntry
		{
			Icon = Resources.Load("Cursors/Cursor_Spell_3") as Texture2D,
			Offset = new Vector2(x: 16, y: 16),
		};
		cursorsByName["Target4"] = new CursorEntry
		{
			Icon = Resources.Load("Cursors/Cursor_Spell_4_Full") as Texture2D,
			Offset = new Vector2(x: 16, y: 16),
		};
		cursorsByName["Attack"] = new CursorEntry
		{
			Icon = Resources.Load("Cursors/Cursor_Attack") as Texture2D,
			Offset = new Vector2(x: 0, y: 0),
		};
		cursorsByName["Buy"] = new CursorEntry
		{
			Icon = Resources.Load("Cursors/Cursor_Buy") as Texture2D,
			Offset = new Vector2(x: 0, y: 0),
		};
		cursorsByName["MobileInteract"] = new CursorEntry
		{
			Icon = Resources.Load("Cursors/Cursor_MobileInteract") as Texture2D,
			Offset = new Vector2(x: 0, y: 0),
		};
		cursorsByName["PickUp"] = new CursorEntry
		{
			Icon = Resources.Load("Cursors/Cursor_PickUp") as Texture2D,
			Offset = new Vector2(x: 0, y: 0),
		};
		cursorsByName["PointUp"] = new CursorEntry
		{
			Icon = Resources.Load("Cursors/PointUpCursor") as Texture2D,
			Offset = new Vector2(x: 0, y: 0),
		};
		cursorsByName["PointDown"] = new CursorEntry
		{
			Icon = Resources.Load("Cursors/PointDownCursor") as Texture2D,
			Offset = new Vector2(x: 0, y: 32),
		};
		cursorsByName["PointLeft"] = new CursorEntry
		{
			Icon = Resources.Load("Cursors/PointLeftCursor") as Texture2D,
			Offset = new Vector2(x: 0, y: 16),
		};
		cursorsByName["PointRight"] = new CursorEntry
		{
			Icon = Resources.Load("Cursors/PointRightCursor") as Texture2D,
			Offset = new Vector2(x: 32, y: 16),
		};
		// UpdateCursor is called only after every entry has been added, so any name it looks up is
		// already in the table.
		UpdateCursor();
	}

	public void CreatePlacementPreview(uint targetPlayerId, string bundle, Vector3 rotation, Vector3 scale) {
		// Destroying the old preview's GameObject first keeps at most one preview per call.
		if (placementPreview != null) {
			Destroy(placementPreview.gameObject);
		}
		GameObject previewObject = new GameObject();
		placementPreview = previewObject.AddComponent<PlacementPreview>();
		// The uint-to-int cast is unchecked by default, so 4294967295 becomes -1.
		placementPreview.ClientId = (int)targetPlayerId;
		placementPreview.CustomAssetBundle = bundle;
		placementPreview.rotation = rotation;
		placementPreview.scale = scale;
	}

	public void LoadCustomKeymappings() {
		foreach (var req in AllKeyMappings)
		{
			req.Load();
		}
	}

	public bool IsDraggingPanel2
	{
		get
		{
			return FloatingPanelManager.Instance.IsDraggingPanel();
		}
	}

	private void ClearTargetRequest() {
		TargetRequestType = TargetRequestType2.None;
		if (placementPreview != null) {
			Destroy(placementPreview.gameObject);
		}
		// UpdateTargetQuickKeys runs after the type is reset, so it sees None.
		UpdateTargetQuickKeys();
	}

	public bool IsTargetRequestActive
	{
		get
		{
			// This getter has a side effect: with castEndTime 10.0 and Time.time 10.5, it clears
			// actionLocked and returns false, so later reads also return false.
			if (!actionLocked || Time.time > castEndTime)
			{
				actionLocked = false;
				return false;
			}
			else return true;
		}
	}
}
