/*
 * Drives one on-screen action slot (a hotbar slot, an item or a fixed target command), drawing its
 * icon, frame, hotkey, count and cooldown and letting the player click or drag it. Start finds the
 * named child objects, may bind an action from NameMapping, then runs Update once. Update runs
 * every frame, toggling overlays and calling UpdateAppearance when the resolved item's Category2
 * changes; assigning Action also calls UpdateAppearance. OnMouseDown records a pending press,
 * Update turns a long enough drag into OnMouseHold, and OnMouseUp either drops a carried object on
 * the hotbar or executes the action. The static s_carryFromSlot is shared by every element and
 * holds the hovered hotbar slot.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class UserActionElement : MonoBehaviour
{
	/// <summary>
	/// Returns the DisplayName of the first key mapping whose Owner equals Action, or an empty
	/// string when nothing matches or either controller singleton is missing.
	/// </summary>
	public string Hotkey
	{
		get
		{
			if (ApplicationController.Instance != null && InputController.Instance != null)
			{
				foreach (InputController.KeyMapping mapping in InputController.Instance.KeyMappings)
				{
					if (mapping.Owner.Equals(Action))
					{
						return mapping.DisplayName;
					}
				}
			}
			// The fallback is "" rather than null because UpdateAppearance reads Hotkey.Length
			// directly.
			return "";
		}
	}

	/// <summary>
	/// With a valid action it sets the frame, sprite, text, textured icon and lock from the action;
	/// otherwise it resets to a placeholder. The hotkey label is refreshed in both cases.
	/// </summary>
	public void UpdateAppearance()
	{
		if (HasValidAction)
		{
			if (m_actionFrame != null)
			{
				// The action frame is visible only while Action.IsAllowed.
				m_actionFrame.SetActive(Action.IsAllowed);
				if (AlternateFrames != null && AlternateFrames.Length > 0)
				{
					// The frame name combines two choices. A "CombatAbility" item with a
					// one-character hotkey gives "SilverHotkey"; the other results are "Default",
					// "Silver" and "DefaultHotkey". If no AlternateFrames entry has that name, the
					// button keeps its current sprites.
					string FrameName = "Default";
					if (ResolvedItem.Key == "CombatAbility")
					{
						FrameName = "Silver";
					}
					if (Hotkey != null && Hotkey.Length == 1)
					{
						FrameName = FrameName + "Hotkey";
					}
					FrameSprites frameSprites = AlternateFrames.FirstOrDefault((FrameSprites frame) => frame.Name == FrameName);
					if (frameSprites != null)
					{
						UIImageButton component = m_icon.GetComponent<UIImageButton>();
						component.normalSprite = frameSprites.Default;
						component.hoverSprite = frameSprites.Hover;
						component.pressedSprite = frameSprites.Click;
						// The disabled sprite is replaced only when the entry names one, so an
						// empty entry keeps the previous sprite.
						if (frameSprites.Disabled != null && frameSprites.Disabled != "")
						{
							component.disabledSprite = frameSprites.Disabled;
						}
						component.UpdateImage();
					}
				}
			}
			if (m_iconSprite != null)
			{
				// Action.Category is the sprite name. "Icons" is searched before "Icons2", the
				// first atlas that has the name wins, and if neither has it the sprite is hidden.
				string spriteName = Action.Category;
				UIAtlas atlas = GameUI.GetAtlas("Icons");
				UIAtlas atlas2 = GameUI.GetAtlas("Icons2");
				if (atlas.GetListOfSprites().Contains(spriteName))
				{
					m_iconSprite.atlas = atlas;
					m_iconSprite.spriteName = spriteName;
					m_iconSprite.enabled = true;
				}
				else if (atlas2.GetListOfSprites().Contains(spriteName))
				{
					m_iconSprite.atlas = atlas2;
					m_iconSprite.spriteName = spriteName;
					m_iconSprite.enabled = true;
				}
				else
				{
					m_iconSprite.enabled = false;
				}
			}
			if (m_iconText != null)
			{
				string text = Action.Parameter;
				if (text == null)
				{
					text = "";
				}
				m_iconText.text = text;
			}
			if (m_iconObject != null)
			{
				ItemDefinition resolvedItem = ResolvedItem;
				// No sound plays on the first call, which only sets m_appearanceInitialized. Later
				// a sound plays whenever Category2 differs from the stored label, which Update
				// records only after this call. Click-sound elements play it only while
				// m_hasClickedIcon is false, so they sound once per arming.
				if (m_appearanceInitialized && lastSelectedActionLabel != resolvedItem.Category2)
				{
					if (!m_hasClickSound || !m_hasClickedIcon)
					{
						ApplicationController.Instance.PlayOnButtonClick();
					}
					if (m_hasClickSound)
					{
						m_hasClickedIcon = true;
					}
				}
				else if (!m_appearanceInitialized)
				{
					m_appearanceInitialized = true;
				}
				// Priority serves as the client id for the texture lookup, and zero means there is
				// no icon to show.
				uint clientIdForAction = Action.Priority;
				if (clientIdForAction == 0)
				{
					// On a click-sound element that had a texture, dropping back to zero re-arms
					// the flags so the next label change plays a click again.
					if (m_hasClickSound && m_hasClickedIconInvalid)
					{
						m_hasClickedIconInvalid = false;
						m_hasClickedIcon = false;
					}
					m_iconObject.gameObject.SetActive(false);
				}
				else
				{
					Texture texture = GameUI.GetSpriteTextureForClientId(clientIdForAction, false);
					if (texture != null)
					{
						// The first time a texture appears on a click-sound element,
						// m_hasClickedIcon is cleared, so the next label change plays exactly one
						// click.
						if (m_hasClickSound && !m_hasClickedIconInvalid)
						{
							m_hasClickedIconInvalid = true;
							m_hasClickedIcon = false;
						}
						m_iconObject.gameObject.SetActive(true);
						m_iconObject.mainTexture = texture;
						// The second lookup (true) gives the mask texture. When it is null, the
						// material gets only the main texture and hue.
						Texture spriteTextureForClientId = GameUI.GetSpriteTextureForClientId(clientIdForAction, true);
						if (m_iconObjectMaterialPopulator != null)
						{
							// The old callback is detached before the new one is attached, so
							// repeated refreshes do not stack onRender handlers.
							m_iconObject.onRender -= m_iconObjectMaterialPopulator;
						}
						m_iconObjectMaterialPopulator = delegate(Material material)
						{
							if (spriteTextureForClientId != null)
							{
								material.SetTexture("_Mask", spriteTextureForClientId);
							}
							material.SetTexture("_MainTex", texture);
							// DataAction is read when the callback runs, while the two textures
							// are captured from this call.
							material.SetInt("_Hue", DataAction.Order);
						};
						m_iconObject.onRender += m_iconObjectMaterialPopulator;
						// The icon is drawn at 40% with truncation, so a 128x64 texture becomes
						// 51x25.
						m_iconObject.height = (int)(texture.height * 0.4f);
						m_iconObject.width = (int)(texture.width * 0.4f);
						Color color = Action.HighlightColor;
						m_iconObject.color = color;
					}
					else
					{
						m_iconObject.gameObject.SetActive(false);
					}
				}
			}
			// If Start found no "Disabled" child under Icon, this looks for one directly under the
			// element.
			if (m_disabledOverlay == null)
			{
				Transform transform = base.transform.Find("Icon");
				Transform transform2 = base.transform.Find("Disabled");
				if (transform2 != null)
				{
					m_disabledOverlay = transform2.gameObject;
				}
			}
			if (m_lock != null)
			{
				ItemDefinition itemDefinition = ResolvedItem;
				// The lock sprite follows IsEquipped, and SetActive is called only when the
				// visible state differs.
				if (itemDefinition.IsEquipped && !m_lock.gameObject.activeInHierarchy)
				{
					m_lock.gameObject.SetActive(true);
				}
				else if (!itemDefinition.IsEquipped && m_lock.gameObject.activeInHierarchy)
				{
					m_lock.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			// With no valid action, the slot shows the "SpellBackground" sprite from the "Icons"
			// atlas, and the assignment is skipped if it is already set.
			if (m_iconSprite != null)
			{
				m_iconSprite.enabled = true;
				if (m_iconSprite != null && m_iconSprite.spriteName != "SpellBackground")
				{
					m_iconSprite.atlas = GameUI.GetAtlas("Icons");
					m_iconSprite.spriteName = "SpellBackground";
				}
			}
			if (m_iconText != null)
			{
				m_iconText.text = "";
			}
			if (m_countIconText != null)
			{
				m_countIconText.text = "";
			}
			if (m_iconObject != null)
			{
				m_iconObject.gameObject.SetActive(false);
			}
		}
		// A one-character hotkey is shown as is, a longer one such as "F1" shows "-", and an empty
		// one shows blank.
		if (m_hotkeyText != null && m_hotkeyText.text != Hotkey)
		{
			if (Hotkey.Length == 1)
			{
				m_hotkeyText.text = Hotkey;
			}
			else if (Hotkey.Length > 1)
			{
				m_hotkeyText.text = "-";
			}
			else
			{
				m_hotkeyText.text = "";
			}
		}
	}

	/// <summary>
	/// Removes the element from AllElements, matching the Add in Start.
	/// </summary>
	private void OnDestroy()
	{
		AllElements.Remove(this);
	}

	/// <summary>
	/// Picks the hotbar or inventory slot label and shows it only while the settings panel is
	/// active. Nothing changes when either the label or the panel is missing.
	/// </summary>
	private void UpdateSlotText(bool IsHotbarElement)
	{
		UILabel uILabel = IsHotbarElement ? m_hotbarSlotText : m_inventorySlotText;
		if (uILabel != null && ApplicationController.Instance.GameUI.SettingsPanel != null)
		{
			bool activeInHierarchy = ApplicationController.Instance.GameUI.SettingsPanel.gameObject.activeInHierarchy;
			bool activeInHierarchy2 = uILabel.gameObject.activeInHierarchy;
			if (activeInHierarchy && !activeInHierarchy2)
			{
				uILabel.gameObject.SetActive(true);
			}
			else if (!activeInHierarchy && activeInHierarchy2)
			{
				uILabel.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Called from Update once a press has been dragged past c_pickupDragDist. It sends a pickup
	/// script command, or picks up an equipment target directly, then opens a "CarriedAction"
	/// cursor panel. Any other action type reaches the panel with a null item, context id 0 and an
	/// empty type.
	/// </summary>
	private void OnMouseHold()
	{
		if (IsDraggable)
		{
			ulong contextId = 0uL;
			string contextType = "";
			ItemDefinition itemDefinition = null;
			if (Action is HotbarSlot)
			{
				HotbarSlot hotbarSlot = (HotbarSlot)Action;
				itemDefinition = hotbarSlot.CurrentAction;
				contextId = ApplicationController.Instance.Player.ObjectId;
				contextType = "hotbar";
				// The 1-based slot number across pages: page 1, slot index 2 gives 1*10+2+1 = 13.
				string commandParams = (HotbarSlot.CurrentPage * 10 + hotbarSlot.SlotIndex + 1).ToString();
				ApplicationController.Instance.GameClient.SendScriptCommand("pickupAction " + contextType + " " + itemDefinition.Key + " " + itemDefinition.Category2 + " " + commandParams, contextId);
			}
			else if (Action is ItemDefinition)
			{
				itemDefinition = (ItemDefinition)Action;
				if (itemDefinition is EquipmentTooltipProvider)
				{
					DynamicObject targetObject = ((EquipmentTooltipProvider)itemDefinition).GetTargetObject();
					if (targetObject != null)
					{
						ApplicationController.Instance.Player.DoPickup(targetObject);
					}
					// An equipment pickup returns here, so no cursor panel is opened.
					return;
				}
				// With no enclosing DynamicWindow, the command is sent with context id 0 and an
				// empty context type.
				DynamicWindow componentInParent = base.transform.GetComponentInParent<DynamicWindow>();
				if (componentInParent != null)
				{
					contextId = componentInParent.WindowId;
					contextType = componentInParent.WindowName;
				}
				ApplicationController.Instance.GameClient.SendScriptCommand("pickupAction " + contextType + " " + itemDefinition.Key + " " + itemDefinition.Category2, contextId);
			}
			CursorActionPanel cursorActionPanel = (CursorActionPanel)FloatingPanelManager.Instance.AddPanel(FloatingPanelManager.Instance.CursorActionPrefab, "CarriedAction", null);
			cursorActionPanel.Initialize(itemDefinition, contextId, contextType, base.gameObject.name);
		}
	}
	
	/// <summary>
	/// Every started element is added in Start and removed in OnDestroy.
	/// </summary>
	public static List<UserActionElement> AllElements = new List<UserActionElement>();

	/// <summary>
	/// Entries are matched by Name against the frame name built in UpdateAppearance.
	/// </summary>
	public FrameSprites[] AlternateFrames;

	public bool IsDraggable;

	public bool UseActionTooltip;

	/// <summary>
	/// Stays false until the first UpdateAppearance with an icon object, which keeps that first
	/// refresh silent.
	/// </summary>
	private bool m_appearanceInitialized;

	/// <summary>
	/// Set in Start when the resolved item is an EquipmentTooltipProvider.
	/// </summary>
	private bool m_hasClickSound;

	private bool m_hasClickedIconInvalid;

	private bool m_hasClickedIcon;

	/// <summary>
	/// Compared with the distance between Input.mousePosition values, so it is measured in screen
	/// pixels.
	/// </summary>
	public static readonly float c_pickupDragDist = 40f;

	/// <summary>
	/// Rebuilt for each instance in the constructor, keyed by GameObject name.
	/// </summary>
	public Dictionary<string, ToggleAction> NameMapping;

	/// <summary>
	/// Kept so UpdateAppearance can detach the previous render callback.
	/// </summary>
	private UIDrawCall.MaterialDrawCallback m_iconObjectMaterialPopulator;

	private GameObject m_actionFrame;

	private GameObject m_slotFrame;

	private UILabel m_inventorySlotText;

	private UISprite m_iconSprite;

	private UITexture m_iconObject;

	private UILabel m_iconText;

	private UILabel m_countIconText;

	private ToggleAction DataAction;

	private GameObject m_icon;

	private UILabel m_hotkeyText;

	private GameObject m_disabledOverlay;

	private UISprite m_lock;

	private UISlider m_cooldownSlider;

	private UILabel m_lastTargetNameText;

	private UILabel m_hotbarSlotText;

	private GameObject m_activatedFrame;

	private bool m_mouseOver;

	/// <summary>
	/// Zero means no press is pending. OnMouseDown sets it, and a drag or a release clears it.
	/// </summary>
	private float m_mouseDownTime;

	private Vector3 m_mouseDownPos;

	/// <summary>
	/// Category2 of the resolved item as of the last refresh triggered in Update.
	/// </summary>
	private string lastSelectedActionLabel;

	/// <summary>
	/// Shared by all elements. It holds the hovered hotbar slot index, is -1 after the mouse
	/// leaves, and starts at 0.
	/// </summary>
	private static int s_carryFromSlot;

	/// <summary>
	/// For a hotbar slot this is the slot's CurrentAction; otherwise it is Action as an
	/// ItemDefinition, which is null for other action types.
	/// </summary>
	public ItemDefinition ResolvedItem
	{
		get
		{
			if (!(Action is HotbarSlot))
			{
				return Action as ItemDefinition;
			}
			return ((HotbarSlot)Action).CurrentAction;
		}
	}

	public HotbarSlot HotbarSlot
	{
		get
		{
			return Action as HotbarSlot;
		}
	}

	public bool IsHotbarSlot
	{
		get
		{
			return HotbarSlot != null;
		}
	}

	/// <summary>
	/// Hovering slot index 4 on page 2 gives 4 + 20 = 24, and OnMouseUp sends 25. After the mouse
	/// leaves on page 0 it gives -1.
	/// </summary>
	public static int HotbarBaseIndex
	{
		get
		{
			return s_carryFromSlot + 10 * HotbarSlot.CurrentPage;
		}
	}

	public bool HasValidAction
	{
		get
		{
			return Action != null && Action.IsEnabled;
		}
	}

	/// <summary>
	/// The setter refreshes the appearance on every assignment. Start writes DataAction directly,
	/// so a NameMapping binding is first drawn by the Update call at the end of Start.
	/// </summary>
	public ToggleAction Action
	{
		get
		{
			return DataAction;
		}
		set
		{
			DataAction = value;
			UpdateAppearance();
		}
	}

	/// <summary>
	/// "Icon" must exist, because its GameObject is taken and later used unconditionally by Update.
	/// The frame is looked for under Icon first, then under the root.
	/// </summary>
	private void Start()
	{
		m_appearanceInitialized = false;
		AllElements.Add(this);
		Transform transform = base.transform.Find("Icon");
		m_icon = transform.gameObject;
		Transform transform2 = transform.Find("Frame");
		if (transform2 == null)
		{
			transform2 = base.transform.Find("Frame");
		}
		Transform transform3 = transform.Find("Activated");
		if (transform3 != null)
		{
			m_activatedFrame = transform3.gameObject;
		}
		else if (transform2 != null)
		{
			transform3 = transform2.Find("Activated");
			if (transform3 != null)
			{
				m_activatedFrame = transform3.gameObject;
			}
		}
		// An element whose object name appears in NameMapping, for example "Ability3", binds its
		// fixed action here, before the slot number below reads it. Any other element needs Action
		// assigned from outside.
		if (NameMapping.ContainsKey(base.gameObject.name))
		{
			DataAction = NameMapping[base.gameObject.name];
		}
		// The 1-based slot number, which is empty unless the bound action is a hotbar slot.
		string text = "";
		if (IsHotbarSlot)
		{
			text = (HotbarSlot.SlotIndex + 1).ToString();
		}
		Transform transform4 = base.transform.Find("Slot");
		if (transform4 != null)
		{
			m_slotFrame = transform4.gameObject;
			Transform transform5 = transform4.Find("SlotText");
			if (transform5 != null)
			{
				m_inventorySlotText = transform5.GetComponent<UILabel>();
				if (IsHotbarSlot)
				{
					m_inventorySlotText.text = text;
				}
			}
		}
		Transform transform6 = transform.Find("IconSprite");
		if (transform6 != null)
		{
			m_iconSprite = transform6.GetComponent<UISprite>();
		}
		Transform transform7 = transform.Find("IconObject");
		if (transform7 != null)
		{
			m_iconObject = transform7.GetComponent<UITexture>();
		}
		Transform transform8 = transform.Find("IconText");
		if (transform8 != null)
		{
			m_iconText = transform8.GetComponent<UILabel>();
		}
		Transform transform9 = transform.Find("IconCount");
		if (transform9 != null)
		{
			m_countIconText = transform9.GetComponent<UILabel>();
		}
		Transform transform10 = transform.Find("Hotkey");
		if (transform10 != null)
		{
			m_hotkeyText = transform10.GetComponent<UILabel>();
		}
		Transform transform11 = transform.Find("Disabled");
		if (transform11 != null)
		{
			m_disabledOverlay = transform11.gameObject;
		}
		if (transform2 != null)
		{
			m_actionFrame = transform2.gameObject;
			// A Hotkey label under Icon takes precedence over one under Frame.
			if (m_hotkeyText == null)
			{
				transform10 = transform2.Find("Hotkey");
				if (transform10 != null)
				{
					m_hotkeyText = transform10.GetComponent<UILabel>();
				}
			}
			Transform transform12 = transform2.Find("Lock");
			if (transform12 != null)
			{
				m_lock = transform12.GetComponent<UISprite>();
			}
			if (m_hotbarSlotText == null)
			{
				Transform transform13 = transform2.Find("SlotText");
				if (transform13 != null)
				{
					m_hotbarSlotText = transform13.GetComponent<UILabel>();
					m_hotbarSlotText.text = text;
				}
			}
		}
		Transform transform14 = transform.Find("CooldownSlider");
		if (transform14 != null)
		{
			m_cooldownSlider = transform14.GetComponent<UISlider>();
		}
		Transform transform15 = base.transform.Find("LastTargetName");
		if (transform15 != null)
		{
			m_lastTargetNameText = transform15.GetComponent<UILabel>();
		}
		// A SlotText found under Icon replaces any SlotText found under Frame above.
		Transform transform16 = transform.Find("SlotText");
		if (transform16 != null)
		{
			m_hotbarSlotText = transform16.GetComponent<UILabel>();
			if (IsHotbarSlot)
			{
				m_hotbarSlotText.text = text;
			}
		}
		ItemDefinition itemDefinition = ResolvedItem;
		if (itemDefinition != null && itemDefinition is EquipmentTooltipProvider)
		{
			m_hasClickSound = true;
		}
		// Runs Update once so the element is in sync before its first frame.
		Update();
	}

	/// <summary>
	/// Maps Ability1 to Ability10 onto hotbar slot indices 0 to 9, plus three targeting commands.
	/// m_hasClickedIcon starts true, so click-sound elements stay silent until a texture first
	/// appears.
	/// </summary>
	public UserActionElement()
	{
		m_hasClickedIcon = true;
		Dictionary<string, ToggleAction> dictionary = new Dictionary<string, ToggleAction>();
		dictionary.Add("Ability1", new HotbarSlot(0));
		dictionary.Add("Ability2", new HotbarSlot(1));
		dictionary.Add("Ability3", new HotbarSlot(2));
		dictionary.Add("Ability4", new HotbarSlot(3));
		dictionary.Add("Ability5", new HotbarSlot(4));
		dictionary.Add("Ability6", new HotbarSlot(5));
		dictionary.Add("Ability7", new HotbarSlot(6));
		dictionary.Add("Ability8", new HotbarSlot(7));
		dictionary.Add("Ability9", new HotbarSlot(8));
		dictionary.Add("Ability10", new HotbarSlot(9));
		dictionary.Add("TargetSelf", new TargetSelfAction());
		dictionary.Add("TargetLast", new TargetLastCommand());
		dictionary.Add("CombatTarget", new TargetCurrentTargetCommand());
		NameMapping = dictionary;
	}

	private void Update()
	{
		if (HasValidAction)
		{
			ItemDefinition itemDefinition = ResolvedItem;
			if (m_activatedFrame != null)
			{
				// The activated frame follows the item's IsLocked flag and is left unchanged when
				// there is no item.
				if (itemDefinition != null && itemDefinition.IsLocked && !m_activatedFrame.gameObject.activeInHierarchy)
				{
					m_activatedFrame.gameObject.SetActive(true);
				}
				else if (itemDefinition != null && !itemDefinition.IsLocked && m_activatedFrame.gameObject.activeInHierarchy)
				{
					m_activatedFrame.gameObject.SetActive(false);
				}
			}
			if (!m_icon.activeInHierarchy)
			{
				m_icon.SetActive(true);
			}
			if (m_slotFrame != null && m_slotFrame.activeInHierarchy)
			{
				m_slotFrame.SetActive(false);
			}
			// An action that is not holdable shows the disabled overlay. Without an overlay, the
			// textured icon is dimmed to 0.6 alpha instead.
			if (m_disabledOverlay != null)
			{
				if (!Action.IsHoldable)
				{
					if (!m_disabledOverlay.activeInHierarchy)
					{
						m_disabledOverlay.SetActive(true);
					}
				}
				else if (m_disabledOverlay.activeInHierarchy)
				{
					m_disabledOverlay.SetActive(false);
				}
			}
			else if (m_iconObject != null)
			{
				if (Action.IsHoldable)
				{
					m_iconObject.alpha = 1f;
				}
				else
				{
					m_iconObject.alpha = 0.6f;
				}
			}
			if (m_countIconText != null)
			{
				// FrameDelay is shown as a count only when it is positive.
				uint count = Action.FrameDelay;
				if (count > 0)
				{
					m_countIconText.text = count.ToString();
				}
				else
				{
					m_countIconText.text = "";
				}
			}
			if (m_lastTargetNameText != null)
			{
				if (InputController.Instance.LastTarget != null)
				{
					m_lastTargetNameText.text = InputController.Instance.LastTarget.DisplayName;
				}
				else
				{
					m_lastTargetNameText.text = "Last Target";
				}
			}
			if (m_cooldownSlider != null)
			{
				if (itemDefinition != null && itemDefinition.Count > 0 && itemDefinition.RemainingCooldown > 0)
				{
					// Shows the remaining fraction of the cooldown: 30 remaining of a Count of 120
					// gives 0.25. Checking Count > 0 avoids a division by zero.
					float value = (float)itemDefinition.RemainingCooldown / (float)itemDefinition.Count;
					m_cooldownSlider.value = value;
				}
				else
				{
					m_cooldownSlider.value = 0f;
				}
			}
			// UpdateAppearance runs before the label is stored, so it still sees the change and
			// can play the click. EquipmentTooltipProvider items are refreshed every frame.
			if (itemDefinition != null && itemDefinition.Category2 != lastSelectedActionLabel)
			{
				UpdateAppearance();
				lastSelectedActionLabel = itemDefinition.Category2;
			}
			else if (itemDefinition != null && itemDefinition is EquipmentTooltipProvider)
			{
				UpdateAppearance();
			}
			UpdateSlotText(true);
		}
		else
		{
			if (m_icon.activeInHierarchy)
			{
				m_icon.SetActive(false);
			}
			if (m_slotFrame != null)
			{
				// Empty slot frames appear while a cursor panel exists, an object is carried, or
				// the settings panel is active.
				if (CursorActionPanel.Instance != null || ClientObjectManager.Instance.GetCarriedObject() != null || (ApplicationController.Instance.GameUI.SettingsPanel != null && ApplicationController.Instance.GameUI.SettingsPanel.gameObject.activeInHierarchy))
				{
					if (!m_slotFrame.activeInHierarchy)
					{
						m_slotFrame.SetActive(true);
					}
				}
				else if (m_slotFrame.activeInHierarchy)
				{
					m_slotFrame.SetActive(false);
				}
				UpdateSlotText(false);
			}
		}
		// A pending press that moves more than c_pickupDragDist triggers at most one pickup, and
		// only while the mouse is still over a valid action. The press is cleared either way, so
		// the later release does not execute the action.
		if (m_mouseDownTime != 0f)
		{
			if (Vector3.Distance(Input.mousePosition, m_mouseDownPos) > c_pickupDragDist)
			{
				if (m_mouseOver && HasValidAction)
				{
					OnMouseHold();
				}
				m_mouseDownTime = 0f;
			}
		}
	}

	/// <summary>
	/// Records the hovered hotbar slot for HotbarBaseIndex and shows the label, plus a white hotkey
	/// line in [FFFFFF]...[-] markup. The item's IconName is preferred over the action's.
	/// </summary>
	private void OnMouseEnter()
	{
		ApplicationController.Instance.PlayOnButtonMouseOver();
		m_mouseOver = true;
		if (IsHotbarSlot)
		{
			s_carryFromSlot = HotbarSlot.SlotIndex;
		}
		if (HasValidAction && Action.Label != null && Action.Label != "")
		{
			string text = Action.Label;
			string text2 = Hotkey;
			if (!string.IsNullOrEmpty(text2))
			{
				text = text + "\n\n[FFFFFF]Hotkey: " + text2 + "[-]";
			}
			if (UseActionTooltip)
			{
				Tooltip.ShowText(text, "ActionTooltip");
				return;
			}
			ItemDefinition itemDefinition = ResolvedItem;
			string text3 = ((itemDefinition != null) ? itemDefinition.IconName : Action.IconName);
			if (text3 != null)
			{
				Tooltip.ShowItemText(text3, text);
			}
			else
			{
				Tooltip.ShowText(text);
			}
		}
	}

	/// <summary>
	/// Clears the hovered slot and hides the tooltip by showing empty text.
	/// </summary>
	private void OnMouseExit()
	{
		if (IsHotbarSlot)
		{
			s_carryFromSlot = -1;
		}
		m_mouseOver = false;
		Tooltip.ShowText("");
	}

	/// <summary>
	/// Only direct children are toggled; the element's own object stays active, so Update keeps
	/// running.
	/// </summary>
	public void SetVisible(bool visible)
	{
		foreach (Transform child in base.transform)
		{
			child.gameObject.SetActive(visible);
		}
	}

	/// <summary>
	/// Starts a pending press that Update watches for a drag.
	/// </summary>
	private void OnMouseDown()
	{
		ApplicationController.Instance.PlayOnButtonMouseOver();
		m_mouseDownTime = Time.time;
		m_mouseDownPos = Input.mousePosition;
	}

	/// <summary>
	/// When an object is carried and this element is a hotbar slot, it drops the object at
	/// HotbarBaseIndex + 1, using the shared hovered slot. Otherwise it executes the action only if
	/// the press was not consumed by a drag.
	/// </summary>
	private void OnMouseUp()
	{
		ApplicationController.Instance.PlayOnButtonClick();
		DynamicObject carriedObject = ClientObjectManager.Instance.GetCarriedObject();
		if (DataAction != null && DataAction is HotbarSlot && carriedObject != null)
		{
			ApplicationController.Instance.GameClient.SendScriptCommand("dropItemToHotbar " + (UserActionElement.HotbarBaseIndex + 1), 0uL);
		}
		else if (m_mouseDownTime != 0f && HasValidAction)
		{
			DataAction.Execute();
		}
		m_mouseDownTime = 0f;
	}

	/// <summary>
	/// Serializable so the sprite sets can be filled in per element. Name is matched against the
	/// built frame name, and the other fields are sprite names.
	/// </summary>
	[Serializable]
	public class FrameSprites
	{
		public string Name;

		public string Default;

		public string Hover;

		public string Click;

		public string Disabled;
	}
}
