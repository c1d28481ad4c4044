/*
 * Shows one key mapping's caption and bound key as a settings row, with hover and active highlight
 * sprites. A click starts rebinding, tracked in a static field so only one row rebinds at a time,
 * and opens the shared remap dialog. Each Update then waits for a released key: Escape clears the
 * binding, and any other key binds together with a held alternate key.
 */
using UnityEngine;

using System;
using System.Linq;


public class KeyboardControlEntryWidget : MonoBehaviour {
	/// <summary>
	/// Non-null while a row is rebinding. OnMouseClick does nothing until Update resets it to null
	/// after a key is taken.
	/// </summary>
	private static KeyboardControlEntryWidget s_activeRemap;
	public UILabel ControlName;
	public UILabel ControlMapping;
	public GameObject DefaultSprite;
	public GameObject HoverSprite;
	public GameObject ActiveSprite;
	public GameObject RemapDialogShortcut {
		get {
			return SettingsPanel.Instance.RemapDialog;
		}
	}
	public InputController.KeyMapping InputMapping;
	private bool m_ignoreInput = false;
	/// <summary>
	/// Casts indices from zero to the KeyCode name count and returns the first key released this
	/// frame, or None.
	/// </summary>
	private KeyCode FetchKey() {
		int length = System.Enum.GetNames(typeof(KeyCode)).Length;
		for (int idx = 0; idx < length; idx++) {
			if (Input.GetKeyUp((KeyCode)idx)) {
				return (KeyCode)idx;
			}
		}
		return KeyCode.None;
	}

	public void OnMouseOver(GameObject go) {
		if (s_activeRemap != this) {
			ApplicationController.Instance.PlayOnButtonMouseOver();
			if (null != InputMapping.Owner) {
				if (null != InputMapping.Owner.Label) {
					if ("" != InputMapping.Owner.Label) {
						Tooltip.ShowText(InputMapping.Owner.Label);
					}
				}
			}
			DefaultSprite.SetActive(false);
			HoverSprite.SetActive(true);
		}
	}

	public void OnMouseOut(GameObject go) {
		if (s_activeRemap != this) {
			Tooltip.ShowText("");
			DefaultSprite.SetActive(true);
			HoverSprite.SetActive(false);
		}
	}

	public void OnMouseClick(GameObject go) {
		if (null == s_activeRemap) {
			ApplicationController.Instance.PlayOnButtonClick();
			s_activeRemap = this;
			DefaultSprite.SetActive(false);
			HoverSprite.SetActive(false);
			ActiveSprite.SetActive(true);
			RemapDialogShortcut.SetActive(true);
			ControlMapping.text = "";
			// Makes the next Update skip key reading, so the click's own release is not taken as
			// the new binding.
			m_ignoreInput = true;
		}
	}

	public void Update() {
		// Enabled works as a one-shot refresh request: labels are copied once, then the flag is
		// cleared.
		if (true == InputMapping.Enabled) {
			if (InputMapping.Owner.Caption != this.ControlName.text) {
				ControlName.text = InputMapping.Owner.Caption;
			}
			if (InputMapping.DisplayName != this.ControlMapping.text) {
				ControlMapping.text = InputMapping.DisplayName;
			}
			InputMapping.Enabled = false;
		}
		if (s_activeRemap == this) {
			if (false == m_ignoreInput) {
				KeyCode newControl = FetchKey();
				if (newControl != KeyCode.None) {
					ApplicationController.Instance.PlayOnButtonClick();
					if (newControl == KeyCode.Escape) {
						InputMapping.Remap(KeyCode.None, KeyCode.None);
						ControlMapping.text = "None";
					} else {
						// The first held AlternateKeys entry becomes the second key, or None if it
						// equals the released key.
						KeyCode negControl = System.Linq.Enumerable.FirstOrDefault(InputController.KeyMapping.AlternateKeys, s_testKey => Input.GetKey(s_testKey));
						if (negControl == newControl) {
							negControl = KeyCode.None;
						}
						InputMapping.Remap(newControl, negControl);
						ControlMapping.text = InputMapping.DisplayName;
					}
					DefaultSprite.SetActive(true);
					ActiveSprite.SetActive(false);
					RemapDialogShortcut.SetActive(false);
					s_activeRemap = null;
				}
			}
		}
		// Reset every frame, so the skip lasts for only one Update.
		m_ignoreInput = false;
	}
}
