/*
 * Manages floating UI panels. It creates them from prefabs under screen-corner anchors and
 * remembers each panel id's anchor side and offset in a dictionary. It also keeps a front-to-back
 * list whose order sets rendering depth. AddPanel reuses a remembered placement or takes the next
 * cascading default, replaces any live panel with the same id at that panel's list slot, and
 * records the placement as tracked. UpdatePanelPos writes drag results back into the stored
 * placement. SaveFloatingPanelLayout and LoadFloatingPanelLayout persist placements through
 * FloatingPanelCollection, and loading recreates unit frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class FloatingPanelManager : MonoBehaviour
{
	private static FloatingPanelManager instance;

	public class PanelPlacement
	{
		public UIAnchor.AnchorPosition Side;

		public Vector2 Offset;

		public bool IsHidden;

		public bool IsTracked;

		public PanelPlacement()
		{
		}

		/// <summary>
		/// Copies only Side and Offset, so IsHidden and IsTracked start false on the copy.
		/// </summary>
		public PanelPlacement(PanelPlacement source)
		{
			Side = source.Side;
			Offset = new Vector2(source.Offset.x, source.Offset.y);
		}
	}

	private PanelPlacement nextPanelPlacement;

	private Dictionary<string, PanelPlacement> panelPlacements;

	public FloatingPanel ContainerWindowPrefab;

	public FloatingPanel EquipmentWindowPrefab;

	public FloatingPanel SkillsWindowPrefab;

	public FloatingPanel TwoButtonDialogPrefab;

	public FloatingPanel DynamicWindowPrefab;

	public FloatingPanel HtmlWindowPrefab;

	public FloatingPanel CursorActionPrefab;

	public FloatingPanel UnitFramePrefab;

	private List<FloatingPanel> panels;

	public FloatingPanelManager()
	{
		// Starting point of the cascade for panels with no remembered position; with a screen
		// width of 1280, x is 1280/4 - 130 = 190 (integer division happens before conversion to
		// float).
		nextPanelPlacement = new PanelPlacement
		{
			Side = UIAnchor.AnchorPosition.TopLeft,
			Offset = new Vector2((Screen.width / 4 - 130), -100f)
		};
		// The backpack starts with a fixed bottom-right placement, and ShouldSavePosition always
		// saves it.
		panelPlacements = new Dictionary<string, PanelPlacement>
		{
			{
				"PlayerBackpack",
				new PanelPlacement
				{
					Side = UIAnchor.AnchorPosition.BottomRight,
					Offset = new Vector2(-358f, 290f)
				}
			}
		};
		panels = new List<FloatingPanel>();
	}

	public void SaveFloatingPanelLayout()
	{
		FloatingPanelCollection collection = new FloatingPanelCollection();
		foreach (KeyValuePair<string, PanelPlacement> entry in panelPlacements)
		{
			if (ShouldSavePosition(entry.Key, entry.Value))
			{
				// Whether a live panel exists decides PanelOpen; a placement with no live panel is
				// saved as closed with a null Description.
				FloatingPanel panel = panels.FirstOrDefault((FloatingPanel p) => p.PanelId == entry.Key);
				PanelState state = new PanelState
				{
					PanelId = entry.Key,
					PanelAnchor = entry.Value.Side,
					PanelPosX = (int)entry.Value.Offset.x,
					PanelPosY = (int)entry.Value.Offset.y,
					PanelOpen = (panel != null),
					Description = ((panel != null) ? panel.GetPanelSaveData() : null)
				};
				collection.FloatingPanels.Add(state);
			}
		}
		collection.Write();
	}

	/// <summary>
	/// The backpack and the current character panel are always saved, even when hidden or
	/// untracked; any other panel must be tracked and not hidden.
	/// </summary>
	private bool ShouldSavePosition(string panelId, PanelPlacement placement)
	{
		if (panelId == "PlayerBackpack" || panelId == GetCharacterPanelId())
		{
			return true;
		}
		if (placement.IsHidden)
		{
			return false;
		}
		if (!placement.IsTracked)
		{
			return false;
		}
		return true;
	}

	public void LoadFloatingPanelLayout()
	{
		foreach (PanelState state in FloatingPanelCollection.Read().FloatingPanels)
		{
			// Loaded placements overwrite cached ones and start untracked, so apart from the
			// backpack and character panels they are only saved again once AddPanel reopens them.
			panelPlacements[state.PanelId] = new PanelPlacement
			{
				Side = state.PanelAnchor,
				Offset = new Vector2((float)state.PanelPosX, (float)state.PanelPosY)
			};
			if (state.PanelId.StartsWith("UnitFrame") && state.Description != null)
			{
				// Description is read as "id;name"; for "42;Wolf" a panel "UnitFrame42" is created
				// and labelled Wolf. Fewer than two parts or a non-numeric id skips creation.
				string[] parts = state.Description.Split(';');
				if (parts != null && parts.Length >= 2)
				{
					ulong unitId = 0uL;
					if (ulong.TryParse(parts[0], out unitId))
					{
						// AddPanel finds the placement just stored under this id, so the frame
						// opens where it was saved.
						UnitFramePanel unitFrame = (UnitFramePanel)AddPanel(Instance.UnitFramePrefab, "UnitFrame" + unitId);
						unitFrame.Initialize(unitId, false);
						unitFrame.NameLabel.text = parts[1];
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns a copy of the cursor, then moves the shared cursor 20 right and 20 down. Returned y
	/// runs -100, -120 … -300; the next step reaches -320, which is below -300, so the cursor
	/// resets to (100, -100).
	/// </summary>
	private FloatingPanelManager.PanelPlacement GetNextPanelPosition()
	{
		FloatingPanelManager.PanelPlacement placement = new FloatingPanelManager.PanelPlacement(nextPanelPlacement);
		nextPanelPlacement.Offset.x = nextPanelPlacement.Offset.x + 20f;
		nextPanelPlacement.Offset.y = nextPanelPlacement.Offset.y - 20f;
		if (nextPanelPlacement.Offset.y < -300f)
		{
			nextPanelPlacement.Offset.x = 100f;
			nextPanelPlacement.Offset.y = -100f;
		}
		return placement;
	}

	public GameObject GetPanelAnchor(UIAnchor.AnchorPosition side)
	{
		// Uses the first child anchor with a matching side, otherwise a child named TopLeftAnchor;
		// returns null if neither exists, which AddPanel treats as failure.
		UIAnchor[] anchors = GetComponentsInChildren<UIAnchor>();
		foreach (UIAnchor anchor in anchors)
		{
			if (anchor.side == side)
			{
				return anchor.gameObject;
			}
		}
		Transform fallback = base.transform.Find("TopLeftAnchor");
		if (fallback != null)
		{
			return fallback.gameObject;
		}
		return null;
	}

	public FloatingPanel AddPanel(FloatingPanel prefab, string panelId = "", FloatingPanelManager.PanelPlacement placement = null, int order = -1)
	{
		// The equipped backpack's container id is folded into "PlayerBackpack" so it shares that
		// fixed placement entry.
		if (panelId != "" && panelId == GetPlayerBackpackPanelId())
		{
			panelId = "PlayerBackpack";
		}
		bool wasDragging = false;
		// An existing panel with this id is closed, and its list index and drag state pass to the
		// replacement, keeping stacking order; a new id is inserted at index 0, the front.
		FloatingPanel existing = GetPanel(panelId);
		int insertIndex = 0;
		if (existing != null)
		{
			insertIndex = panels.IndexOf(existing);
			wasDragging = existing.IsDragging;
			RemovePanel(panelId);
		}
		FloatingPanelManager.PanelPlacement position = placement;
		// A remembered placement overrides the caller's argument. The placement object is stored
		// by reference, so later UpdatePanelPos edits change it.
		if (panelId != "" && panelPlacements.ContainsKey(panelId))
		{
			position = panelPlacements[panelId];
		}
		else if (position == null)
		{
			position = GetNextPanelPosition();
			if (prefab is ContainerPanel)
			{
				// Containers without a remembered position are shifted a further 200 right and 200
				// down; a cascade slot at (190, -100) becomes (390, -300).
				position.Offset = new Vector2(position.Offset.x + 200f, position.Offset.y - 200f);
			}
		}
		GameObject anchor = GetPanelAnchor(position.Side);
		if (anchor == null)
		{
			Debug.LogError("Failed to add floating panel with id " + panelId);
			return null;
		}
		GameObject panelObject = CameraLookup.AddChild(anchor, prefab.gameObject);
		if (panelId != null && panelId != "")
		{
			panelObject.name = prefab.name + "(" + panelId + ")";
		}
		FloatingPanel panel = panelObject.GetComponent<FloatingPanel>();
		panel.PanelId = panelId;
		panels.Insert(insertIndex, panel);
		panel.IsDragging = wasDragging;
        panel.Anchor = position.Side;
        panelObject.transform.localPosition = new Vector3(position.Offset.x, position.Offset.y);
		UpdatePanelDepths();
		if (panelId != "")
		{
			// Only named panels are remembered; marking them tracked makes them eligible for
			// saving.
			position.IsTracked = true;
			panelPlacements[panelId] = position;
		}
		return panel;
	}

	public bool HasPanelPosition(string panelId)
	{
		return panelPlacements.ContainsKey(panelId);
	}

	public void RemovePanel(FloatingPanel panel)
	{
		panels.Remove(panel);
		UpdatePanelDepths();
	}

	public void RemovePanel(string panelId)
	{
		// Matches are copied to an array first, so the loop does not depend on the list staying
		// unchanged while windows close.
		FloatingPanel[] matching = panels.Where((FloatingPanel p) => p.PanelId == panelId).ToArray<FloatingPanel>();
		for (int i = 0; i < matching.Length; i++)
		{
			FloatingPanel panel = matching[i];
			panel.CloseWindow();
		}
		UpdatePanelDepths();
	}

	public bool HasPanel(string panelId)
	{
		return panels.Any((FloatingPanel p) => p.PanelId == panelId);
	}

	public FloatingPanel GetPanel(string panelId)
	{
		return panels.FirstOrDefault((FloatingPanel p) => p.PanelId == panelId);
	}

	public void ClearCachedPanelPositions()
	{
		// Also drops the default PlayerBackpack entry, so the backpack then falls back to the
		// cascade.
		panelPlacements = new Dictionary<string, PanelPlacement>();
	}

	public void ClearCachedPanelPositionById(string panelId)
	{
		if (panelPlacements.ContainsKey(panelId))
		{
			panelPlacements.Remove(panelId);
		}
	}

	public FloatingPanel FrontmostPanel
	{
		get
		{
			// First throws InvalidOperationException when no panels are open.
			return panels.First();
		}
	}

	public bool IsDraggingPanel()
	{
		foreach (FloatingPanel panel in panels)
		{
			if (panel.IsDragging)
			{
				return true;
			}
		}
		return false;
	}

	public FloatingPanel GetMouseOverPanel(Vector3 mousePosition)
	{
		// Scans front to back, so the topmost panel under the mouse is returned.
		foreach (FloatingPanel panel in panels)
		{
			if (panel.IsMouseOverPanel(mousePosition))
			{
				return panel;
			}
		}
		return null;
	}

	public List<FloatingPanel> GetAllMouseOverPanels(Vector3 mousePosition)
	{
		List<FloatingPanel> result = new List<FloatingPanel>();
		foreach (FloatingPanel panel in panels)
		{
			if (panel.IsMouseOverPanel(mousePosition))
			{
				result.Add(panel);
			}
		}
		return result;
	}

	public void UpdatePanelPos(string panelId, float x, float y, bool hidden, UIAnchor.AnchorPosition side = UIAnchor.AnchorPosition.TopLeft)
	{
		// Unknown ids are ignored. Offsets are rounded to whole units, which matches the int
		// values written on save.
		if (panelPlacements.ContainsKey(panelId))
		{
			FloatingPanelManager.PanelPlacement placement = panelPlacements[panelId];
			placement.Offset.x = Mathf.Round(x);
			placement.Offset.y = Mathf.Round(y);
			placement.IsHidden = hidden;
			// A change of side reparents every live panel with this id under the new anchor.
			if (placement.Side != side)
			{
				GameObject anchor = GetPanelAnchor(side);
				FloatingPanel[] matching = (from p in panels
				where p.PanelId == panelId
				select p).ToArray<FloatingPanel>();
				for (int i = 0; i < matching.Length; i++)
				{
					FloatingPanel panel = matching[i];
					panel.transform.parent = anchor.transform;
					panel.Anchor = side;
				}
			}
			placement.Side = side;
		}
	}

	public void UpdatePanelDepths()
	{
		int depth = 0;
		// Depth counts from the back: with three panels, index 2 gets depth 0 and the frontmost
		// index 0 gets depth 2.
		for (int i = panels.Count - 1; i >= 0; i--)
		{
			panels[i].UpdateDepth(depth);
			depth++;
		}
	}

	public void SendPanelUpdates(FloatingPanel changedPanel)
	{
		// The snapshot lets PanelUpdate handlers open or close panels without breaking this loop.
		FloatingPanel[] snapshot = panels.ToArray();
		foreach (FloatingPanel panel in snapshot)
		{
			panel.PanelUpdate(changedPanel);
		}
	}

	public static FloatingPanelManager Instance
	{
		get
		{
			// Looked up lazily and cached; Unity's null check triggers a new lookup once the
			// cached object is destroyed.
			if (instance == null)
			{
				instance = UnityEngine.Object.FindObjectOfType<FloatingPanelManager>();
			}
			return instance;
		}
	}

	public void PopToFront(FloatingPanel panel)
	{
		// Removing and reinserting at index 0 makes the panel frontmost; a panel not yet in the
		// list is simply added at the front.
		panels.Remove(panel);
		panels.Insert(0, panel);
		UpdatePanelDepths();
	}

	private string GetPlayerBackpackPanelId()
	{
		// Returns an empty string when no backpack is equipped; AddPanel's non-empty check keeps
		// that from matching unnamed panels.
		EquipmentObject backpack = GameObjectSingleton<ApplicationController>.Instance.Player.GetEquippedObject("Backpack");
		if (backpack != null)
		{
			return "Container" + backpack.ObjectId;
		}
		return "";
	}

	private string GetCharacterPanelId()
	{
		// Returns an empty string when there is no player.
		LocalPlayer player = GameObjectSingleton<ApplicationController>.Instance.Player;
		if (player != null)
		{
			return "Character" + player.ObjectId;
		}
		return "";
	}
}
