/*
 * Keeps a UI panel over a world object's anchor: each frame it projects the anchor to screen
 * space, moves the status bars to the model's screen point, and updates faction and status icons
 * when their values change. Chat lines stack above the panel, newest first, up to MaxChatLines.
 * Combat messages are spawned at random offsets, at most one per combatMessageInterval; extras
 * queue and drain one per frame. The name, title and icon fades run through fadeTweens, whose
 * order set in Initialize is read by CalculateChatYOffset. CreateOverheadPanel sets WorldAnchor
 * and Target before calling Initialize, which needs Target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OverheadPanel : MonoBehaviour {
	[Serializable]
	public class IconEntry {
		public string Name;

		public string Sprite;
	}

	/// <summary>
	/// Bit values combine, so ShowNamesOptions can hold any mix; each is tested with a mask.
	/// </summary>
	[Flags]
	public enum NameDisplayOptions {
		ShowOtherPlayers = 1,
		ShowNPCs = 2,
		ShowSelf = 4
	}

	public int MaxChatLines = 5;

	/// <summary>
	/// Both start true; UpdateDisplayNameVisibility compares them with this frame's values to act
	/// only when visibility changes.
	/// </summary>
	private bool wasOffScreen = true;

	private bool wasShowingName = true;

	public IconEntry[] FactionIcons;

	public IconEntry[] StatusIcons;

	public Transform WorldAnchor;

	private DynamicObject target;

	private List<GameObject> chatElements = new List<GameObject>();

	private List<TweenAlpha> fadeTweens = new List<TweenAlpha>();

	private Queue<string> combatMessageQueue = new Queue<string>();

	public Transform IconParent;

	public UISprite FactionIconSprite;

	public UISprite StatusIconSprite;

	public GameObject QuickKeyUI;

	private float combatMessageInterval = 0.25f;

	private float chatYOffset = 1.3f;

	public MobileStatusBars StatusBars;

	private UILabel displayNameLabel;

	private UILabel titleLabel;

	private float nextCombatMessageTime;

	private string currentFaction;

	private string currentStatus;

	private DestructibleInstance destructible;

	/// <summary>
	/// These statics are shared by every panel.
	/// </summary>
	public static bool ShowTargetQuickKeys = true;

	public static int OverheadChatSize = 16;

	public static NameDisplayOptions ShowNamesOptions = NameDisplayOptions.ShowOtherPlayers;

	public static bool AllNames = true;

	public DynamicObject Target {
		get {
			return target;
		}
		// Keeps destructible in step with target; it is null when the value is not a
		// DestructibleInstance.
		set {
			destructible = value as DestructibleInstance;
			target = value;
		}
	}

	public void OnMobileStatusChanged() {
		if (StatusBars != null) {
			StatusBars.RefreshBars();
		}
	}

	public void UpdateMobileStatusAppearance() {
		StatusBars.UpdateAppearance();
	}

	public void OnChatArrived(string message) {
		if (message == null || message == "") {
			return;
		}
		// The newest line sits at index 0, so a full list drops the oldest from the end: with
		// MaxChatLines 5 and five lines, index 4 is destroyed before the new one is inserted.
		if (chatElements.Count >= MaxChatLines) {
			UnityEngine.Object.Destroy(chatElements[chatElements.Count - 1]);
			chatElements.RemoveAt(chatElements.Count - 1);
		}
		chatElements.Insert(0, GetNewChatLabelWidget(message));
		RepositionChatElements();
	}

	private GameObject GetNewChatLabelWidget(string message) {
		GameObject chatElement = UnityEngine.Object.Instantiate(GameObjectSingleton<ApplicationController>.Instance.GameUI.OverheadChatElementPrefab);
		chatElement.layer = base.gameObject.layer;
		chatElement.transform.parent = base.transform;
		chatElement.transform.localPosition = Vector3.zero;
		chatElement.transform.localRotation = Quaternion.identity;
		chatElement.transform.localScale = new Vector3(1f, 1f, 1f);
		UILabel label = chatElement.GetComponent<UILabel>();
		label.GBHBIODJFCD = message;
		label.NOFMIPKAAKE = OverheadChatSize;
		TweenAlpha tween = chatElement.GetComponent<TweenAlpha>();
		tween.KEJLIDGLCDP = 1f;
		// The tween is reset and enabled here, so a new line restarts its fade.
		tween.Reset();
		tween.enabled = true;
		return chatElement;
	}

	public void Initialize() {
		StatusBars = GetComponentsInChildren<MobileStatusBars>(true).First();
		StatusBars.Owner = Target;
		// Reads Target, so Target must be set before this call.
		destructible = Target as DestructibleInstance;
		base.gameObject.name = "OverheadPanel" + Target.ObjectId;
		displayNameLabel = base.transform.Find("DisplayName").GetComponent<UILabel>();
		// Order matters: CalculateChatYOffset reads index 0 as the display name and index 1 as the
		// title.
		fadeTweens.Add(displayNameLabel.GetComponent<TweenAlpha>());
		titleLabel = base.transform.Find("Title").GetComponent<UILabel>();
		fadeTweens.Add(titleLabel.GetComponent<TweenAlpha>());
		fadeTweens.Add(FactionIconSprite.GetComponent<TweenAlpha>());
		fadeTweens.Add(StatusIconSprite.GetComponent<TweenAlpha>());
		foreach (TweenAlpha item in fadeTweens) {
			item.KEJLIDGLCDP = 1f;
			item.enabled = false;
		}
		UpdateDisplayNameVisibility(true);
		FactionIconSprite.gameObject.SetActive(false);
		StatusIconSprite.gameObject.SetActive(false);
	}

	public static OverheadPanel CreateOverheadPanel(DynamicObject dynamicObject, Transform worldAnchor) {
		var panel = CameraLookup.AddChild(GameObjectSingleton<ApplicationController>.Instance.GameUI.OverheadPanelParent, GameObjectSingleton<ApplicationController>.Instance.GameUI.ObjectOverheadPanelPrefab).GetComponent<OverheadPanel>();
		panel.WorldAnchor = worldAnchor;
		panel.Target = dynamicObject;
		panel.Initialize();
		return panel;
	}

	private void Update() {
		this.WorldAnchor = this.destructible.OverheadAnchor;
		if (this.WorldAnchor != null) {
			Vector3 vector = Camera.main.WorldToScreenPoint(this.WorldAnchor.position);
			// A negative z means the anchor is behind the camera, so the panel is parked at a
			// fixed spot instead.
			if (vector.z < 0f) {
				base.transform.localPosition = new Vector3(0f, 100f, 0f);
			} else {
				vector = new Vector3(Mathf.Floor(vector.x), Mathf.Floor(vector.y));
				float scale = Mathf.Max(0.001f, GameObjectSingleton<ApplicationController>.Instance.GameUI.ActiveRootHeight);
				// Screen y counts from the bottom, so this measures down from the top: with height
				// 1080, y 800 and scale 1 the result is -280.
				float y = -(Screen.height - vector.y) * scale;
				base.transform.localPosition = new Vector3(vector.x * scale, y, 0f);
				if (this.StatusBars != null) {
					Vector3 vector2 = Camera.main.WorldToScreenPoint(this.ModelTransform.position);
					// The bars sit 25 pixels below the model's screen point, and the panel's
					// position is subtracted because the bars are placed inside the panel.
					y = -(Screen.height - vector2.y + 25f) * scale;
					this.StatusBars.transform.localPosition = new Vector3(vector2.x * scale, y, 0f) - base.transform.localPosition;
				}
			}
		}
		this.UpdateQuickKeyPosition();
		this.UpdateDisplayNameVisibility(false);
		// Drains at most one queued message per frame, and only after the interval since the last
		// one has passed.
		if (Time.time >= this.nextCombatMessageTime && this.combatMessageQueue.Count > 0) {
			this.DoCombatMessage(this.combatMessageQueue.Dequeue());
		}
		float offset = this.CalculateChatYOffset();
		if (offset != this.chatYOffset) {
			this.chatYOffset = offset;
			this.RepositionChatElements();
		}
		if (this.destructible != null) {
			string faction = this.destructible.GetObjectProperty<string>("Faction");
			// Checked only when the faction is non-null and new; if a matching entry names a
			// sprite missing from the atlas, the icon's visibility stays as it was.
			if (faction != null && faction != this.currentFaction) {
				this.currentFaction = faction;
				IconEntry iconEntry = FactionIcons.FirstOrDefault(entry => entry.Name == faction);
				if (iconEntry != null) {
					if (FactionIconSprite.CKNPDAKNKEN.GetSprite(iconEntry.Sprite) != null) {
						FactionIconSprite.CLHPCPBKBOI = iconEntry.Sprite;
						FactionIconSprite.gameObject.SetActive(true);
					}
				} else {
					FactionIconSprite.gameObject.SetActive(false);
				}
				RepositionIcons();
			}
			if (this.destructible is MobileInstance) {
				MobileInstance mobile = this.destructible as MobileInstance;
				string conflictStatus = null;
				// A non-empty StatusIcon on the mobile takes priority over the player's conflict
				// status.
				if (mobile.StatusIcon != null && mobile.StatusIcon != "") {
					conflictStatus = mobile.StatusIcon;
				} else {
					conflictStatus = GameObjectSingleton<ApplicationController>.Instance.Player.GetConflictStatus(mobile);
				}
				if (conflictStatus != this.currentStatus) {
					this.currentStatus = conflictStatus;
					IconEntry statusEntry = null;
					if (conflictStatus != null) {
						statusEntry = this.StatusIcons.FirstOrDefault(entry => entry.Name == conflictStatus);
					}
					if (statusEntry != null) {
						UISpriteData sprite = StatusIconSprite.CKNPDAKNKEN.GetSprite(statusEntry.Sprite);
						if (sprite != null) {
							// Sprite height over width; with width 20 and height 30 the aspect is
							// 1.5, so an AJFFKOGEENE of 24 sets NJNOBHMINPM to 36 (truncated to
							// int).
							float aspect = (float)sprite.height / (float)sprite.width;
							if ((float)StatusIconSprite.NJNOBHMINPM / (float)StatusIconSprite.AJFFKOGEENE != aspect) {
								StatusIconSprite.NJNOBHMINPM = (int)((float)StatusIconSprite.AJFFKOGEENE * aspect);
							}
							StatusIconSprite.CLHPCPBKBOI = statusEntry.Sprite;
							StatusIconSprite.gameObject.SetActive(true);
						}
					} else {
						StatusIconSprite.gameObject.SetActive(false);
					}
					RepositionIcons();
				}
			}
		}
	}

	private void OnDestroy() {
		chatElements.Clear();
		fadeTweens.Clear();
		combatMessageQueue.Clear();
		ClearQuickKey();
	}

	public void SetStatBarsEnabled(bool enabled) {
		if (StatusBars != null) {
			StatusBars.gameObject.SetActive(enabled);
		}
	}

	public void OnCombatMessageArrived(string message) {
		// Messages that arrive within combatMessageInterval of the last one wait in the queue for
		// Update.
		if (Time.time >= nextCombatMessageTime) {
			DoCombatMessage(message);
		} else {
			combatMessageQueue.Enqueue(message);
		}
	}

	private void DoCombatMessage(string message) {
		var combatElement = UnityEngine.Object.Instantiate(GameObjectSingleton<ApplicationController>.Instance.GameUI.OverheadCombatElementPrefab);
		combatElement.layer = base.gameObject.layer;
		combatElement.transform.parent = base.transform;
		combatElement.transform.localRotation = Quaternion.identity;
		var label = combatElement.GetComponent<UILabel>();
		label.GBHBIODJFCD = message;
		// With bars at local y -40 this is 20, so y falls in about -20.15 to 12.85; x falls
		// between -15 and 18.
		float barsOffset = (0f - StatusBars.transform.localPosition.y) / 2f;
		float x = UnityEngine.Random.value * 33f - 15f;
		float y = 0f - barsOffset + UnityEngine.Random.value * 33f - 0.15f;
		float z = -1f;
		label.transform.localPosition = new Vector3(x, y, z);
		// Starts the interval that both OnCombatMessageArrived and Update check.
		this.nextCombatMessageTime = UnityEngine.Time.time + this.combatMessageInterval;
	}

	public Transform ModelTransform {
		get {
			// Uses a child named "Model" when present, otherwise the target's own transform.
			var transform = this.target.transform.Find("Model");
			if (transform == null) {
				transform = this.target.transform;
			}
			return transform;
		}
	}

	public void UpdateDisplayNameVisibility(bool force = false) {
		bool showName = this.ShouldAlwaysShowDisplayName();
		bool offScreen = this.Target.IsOffScreen();
		// An off-screen target counts as showing its name.
		if (offScreen) {
			showName = true;
		}
		// Acts only on a change from hidden to shown unless forced.
		if ((force || !this.wasShowingName) & showName) {
			foreach (TweenAlpha item in this.fadeTweens) {
				item.KEJLIDGLCDP = 1f;
				item.enabled = false;
			}
		} else if ((force || this.wasShowingName) && !showName) {
			float delay = 0f;
			// True on the first frame the target is back on screen after being off it.
			bool cameOnScreen = this.wasOffScreen && !offScreen;
			if (force || cameOnScreen) {
				// A forced call or a return to screen waits three seconds before the 0.25 second
				// fade starts.
				delay = 3f;
			}
			foreach (TweenAlpha tween in this.fadeTweens) {
				tween.KEJLIDGLCDP = 1f;
				tween.delay = delay;
				tween.duration = 0.25f;
				tween.enabled = true;
				tween.Reset();
			}
		}
		this.wasShowingName = showName;
		this.wasOffScreen = offScreen;
	}

	private bool ShouldAlwaysShowDisplayName() {
		// The dead check comes first, so a dead mobile hides its name even under the mouse or with
		// all names shown.
		if (destructible is MobileInstance && ((MobileInstance)destructible).IsDead) {
			return false;
		}
		if (Target != null && Target.IsMouseOver) {
			return true;
		}
		if (ShowAllNamesFeature.IsShowingNames) {
			return true;
		}
		if (destructible is MobileInstance) {
			MobileInstance mobile = destructible as MobileInstance;
			// Each branch pairs a mobile condition with one option bit, e.g. a non-mountable
			// mobile with InteractionBlocked shows only when ShowOtherPlayers is set.
			if (AllNames) {
				if (mobile.IsMountable && (ShowNamesOptions & NameDisplayOptions.ShowSelf) == NameDisplayOptions.ShowSelf) {
					return true;
				}
				if (!mobile.IsMountable && mobile.InteractionBlocked && (ShowNamesOptions & NameDisplayOptions.ShowOtherPlayers) == NameDisplayOptions.ShowOtherPlayers) {
					return true;
				}
				if (!mobile.InteractionBlocked && (ShowNamesOptions & NameDisplayOptions.ShowNPCs) == NameDisplayOptions.ShowNPCs) {
					return true;
				}
			}
		}
		return false;
	}

	public void RepositionChatElements() {
		float y = chatYOffset;
		for (int i = 0; i < chatElements.Count; i++) {
			UILabel label = chatElements[i].GetComponent<UILabel>();
			// The offset is added before placing, so even the first line sits one label
			// NJNOBHMINPM plus 5 above chatYOffset.
			y += (float)label.NJNOBHMINPM + 5f;
			chatElements[i].transform.localPosition = new Vector3(0f, y, 0f);
		}
	}

	public float CalculateChatYOffset() {
		// Gives -16 with neither label, 4 with one, 24 with both; Update repositions chat whenever
		// this differs from chatYOffset.
		float offset = -16f;
		if (displayNameLabel.GBHBIODJFCD != "" && fadeTweens[0].KEJLIDGLCDP > 0f) {
			offset += 20f;
		}
		if (titleLabel.GBHBIODJFCD != "" && fadeTweens[1].KEJLIDGLCDP > 0f) {
			offset += 20f;
		}
		return offset;
	}

	public void UpdateQuickKeyPosition() {
		// Gives 15, 45 when the display name counts, or 65 when a title is also set; the title is
		// checked only with the name.
		float y = 15f;
		if (displayNameLabel.GBHBIODJFCD != "" && displayNameLabel.MINADNNCHAI > 0f) {
			y += 30f;
			if (titleLabel.GBHBIODJFCD != "") {
				y += 20f;
			}
		}
		QuickKeyUI.transform.localPosition = new Vector3(0f, y, 0f);
	}

	public void SetTitle(string title) {
		titleLabel.GBHBIODJFCD = title;
		// Moves the name and icons up when a title is present and back to 0 when it is empty.
		if (title != "") {
			chatYOffset = 23f;
			displayNameLabel.transform.localPosition = new Vector3(displayNameLabel.transform.localPosition.x, 20f, 0f);
			IconParent.transform.localPosition = new Vector3(IconParent.transform.localPosition.x, 27f, 0f);
		} else {
			chatYOffset = 13f;
			displayNameLabel.transform.localPosition = new Vector3(displayNameLabel.transform.localPosition.x, 0f, 0f);
			IconParent.transform.localPosition = new Vector3(IconParent.transform.localPosition.x, 0f, 0f);
		}
	}

	public void SetDisplayName(string displayName) {
		if (displayName == "") {
			displayNameLabel.gameObject.SetActive(false);
		} else {
			displayNameLabel.gameObject.SetActive(true);
			displayNameLabel.GBHBIODJFCD = displayName;
		}
		// Places the icons past the name's right side: an AJFFKOGEENE of 120 at scale 1 gives x
		// 60.1.
		IconParent.transform.localPosition = new Vector3(displayNameLabel.AJFFKOGEENE / 2 * displayNameLabel.transform.localScale.x + 0.1f, IconParent.transform.localPosition.y, IconParent.transform.localPosition.z);
	}

	public void SetQuickKey(InputController.KeyMapping keyMapping, Color color) {
		// Does nothing when the quick-key object is missing or ShowTargetQuickKeys is off; missing
		// Glow or Key children are skipped.
		if (QuickKeyUI != null && ShowTargetQuickKeys) {
			QuickKeyUI.SetActive(true);
			Transform glow = QuickKeyUI.transform.Find("Glow");
			if (glow != null) {
				glow.GetComponent<UISprite>().GMGOMJKAHPE = color;
			}
			Transform key = QuickKeyUI.transform.Find("Key");
			if (key != null) {
				key.GetComponent<UILabel>().GBHBIODJFCD = keyMapping.DisplayName;
			}
		}
	}

	public void ClearQuickKey() {
		if (QuickKeyUI != null && QuickKeyUI.activeInHierarchy) {
			QuickKeyUI.SetActive(false);
		}
	}

	public static string GetOptionsString() {
		string text = "All Names Filter: ";
		// With ShowSelf and ShowNPCs set this builds "All Names Filter: Self, Npcs" once the
		// trailing comma is removed.
		if ((ShowNamesOptions & NameDisplayOptions.ShowSelf) == NameDisplayOptions.ShowSelf) {
			text += "Self, ";
		}
		if ((ShowNamesOptions & NameDisplayOptions.ShowOtherPlayers) == NameDisplayOptions.ShowOtherPlayers) {
			text += "Players, ";
		}
		if ((ShowNamesOptions & NameDisplayOptions.ShowNPCs) == NameDisplayOptions.ShowNPCs) {
			text += "Npcs, ";
		}
		if (text.EndsWith(", ")) {
			text = text.Remove(text.Length - 2);
		}
		// The toggle's key name comes from the key mapping with ProfileId "ToggleAllNamesAction".
		InputController.KeyMapping mapping = InputController.Instance.KeyMappings.FirstOrDefault(entry => entry.ProfileId == "ToggleAllNamesAction");
		text = text + " (" + mapping.DisplayName + (AllNames ? " to disable" : " to enable") + " \"All Names\")";
		return text;
	}

	public void HandleMouseEnter() {
		if (Target) {
			Target.HandleMouseEnter();
		}
	}

	public void HandleMouseUp() {
		if (Target) {
			Target.HandleMouseUp();
		}
	}

	public void HandleMouseExit() {
		if (Target) {
			Target.HandleMouseExit();
		}
	}

	public void RepositionIcons() {
		// The status icon shifts 30 right when the faction icon is also active, and sits at 0
		// otherwise.
		if (StatusIconSprite.gameObject.activeInHierarchy) {
			if (FactionIconSprite.gameObject.activeInHierarchy) {
				StatusIconSprite.transform.localPosition = new Vector3(30f, StatusIconSprite.transform.localPosition.y, StatusIconSprite.transform.localPosition.z);
			} else {
				StatusIconSprite.transform.localPosition = new Vector3(0f, StatusIconSprite.transform.localPosition.y, StatusIconSprite.transform.localPosition.z);
			}
		}
	}
}
