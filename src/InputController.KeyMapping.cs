/*
 * Models one bindable input action: a key with an optional modifier, saved per ProfileId in
 * PlayerPrefs under "Mapping{ProfileId}" and "MappingModifier{ProfileId}". Remap writes the fields
 * and both prefs, Reset deletes them, and Load reads them back by parsing KeyCode names.
 * EffectiveModifier picks the saved modifier over DefaultModifier, and DisplayName and the three
 * input queries all read it together with ActiveKey. Each query returns false unless a required
 * modifier is held, and when none is required, a held left Ctrl, Shift or Alt blocks the key
 * unless IgnoreModifiers is set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class InputController : MonoBehaviour
{
	public partial class KeyMapping
	{
		/// <summary>
		/// Short labels for DisplayName; any key not listed falls back to KeyCode.ToString().
		/// </summary>
		public static Dictionary<KeyCode, string> KeyNames = new Dictionary<KeyCode, string>()
		{
			{ KeyCode.Alpha1, "1" },
			{ KeyCode.Alpha2, "2" },
			{ KeyCode.Alpha3, "3" },
			{ KeyCode.Alpha4, "4" },
			{ KeyCode.Alpha5, "5" },
			{ KeyCode.Alpha6, "6" },
			{ KeyCode.Alpha7, "7" },
			{ KeyCode.Alpha8, "8" },
			{ KeyCode.Alpha9, "9" },
			{ KeyCode.Alpha0, "0" },
			{ KeyCode.BackQuote, "`" },
			{ KeyCode.Insert, "Ins" },
			{ KeyCode.LeftControl, "LCTRL" },
			{ KeyCode.RightControl, "RCTRL" },
			{ KeyCode.LeftShift, "LSHIFT" },
			{ KeyCode.RightShift, "RSHIFT" },
			{ KeyCode.LeftAlt, "LALT" },
			{ KeyCode.RightAlt, "RALT" },
		};

		/// <summary>
		/// Only left-hand modifiers block unmodified bindings; right-hand ones are not checked.
		/// </summary>
		public static KeyCode[] AlternateKeys = new KeyCode[]
		{ 
			KeyCode.LeftControl,
			KeyCode.LeftShift,
			KeyCode.LeftAlt };

		public KeyCode DefaultKey;

		public KeyCode CustomKey;
		public KeyCode DefaultModifier;
		public KeyCode BuyKey;

		public ToggleAction Owner;
		public string ProfileId;
		public bool Enabled;

		private bool UseCustomKey;
		public bool IgnoreModifiers;

		public string DisplayName
		{
			get
			{
				string tabName = "";
				// Example: BuyKey LeftShift and ActiveKey Alpha1 give "LSHIFT+1"; with no modifier
				// the result is just "1".
				if (EffectiveModifier != KeyCode.None)
				{
					if (KeyNames.ContainsKey(EffectiveModifier))
					{
						tabName = KeyNames[EffectiveModifier] + "+";
					}
					else
					{
						tabName = EffectiveModifier.ToString() + "+";
					}
				}

				if (KeyNames.ContainsKey(ActiveKey))
				{
					return tabName + KeyNames[ActiveKey];
				}

				return tabName + ActiveKey.ToString();
			}
		}

		public KeyCode EffectiveModifier
		{
			get
			{
				// A modifier stored by Remap or Load overrides DefaultModifier; None here means no
				// modifier is needed.
				if (BuyKey != KeyCode.None)
				{
					return BuyKey;
				}

				return DefaultModifier;
			}
		}

		public void Remap(KeyCode keybind, KeyCode modifier = KeyCode.None)
		{
			// UseCustomKey is set only when a DefaultKey exists.
			if (DefaultKey != KeyCode.None)
			{
				UseCustomKey = true;
			}

			PlayerPrefs.SetString($"Mapping{ProfileId}", keybind.ToString());
			CustomKey = keybind;

			if (modifier != KeyCode.None)
			{
				PlayerPrefs.SetString($"MappingModifier{ProfileId}", modifier.ToString());
				BuyKey = modifier;
			}
			else if (BuyKey != KeyCode.None)
			{
				PlayerPrefs.DeleteKey($"MappingModifier{ProfileId}");
				BuyKey = KeyCode.None;
			}
		}

		public void Reset()
		{
			PlayerPrefs.DeleteKey($"Mapping{ProfileId}");
			CustomKey = KeyCode.None;

			PlayerPrefs.DeleteKey($"MappingModifier{ProfileId}");
			BuyKey = KeyCode.None;

			UseCustomKey = false;
		}

		public void Load()
		{
			if (PlayerPrefs.HasKey($"Mapping{ProfileId}"))
			{
				string keyName = PlayerPrefs.GetString($"Mapping{ProfileId}");
				// Enum.Parse throws if the stored name is not a KeyCode member.
				CustomKey = (KeyCode)System.Enum.Parse(typeof(KeyCode), keyName);

				// The modifier is read only when a key mapping is stored.
				if (PlayerPrefs.HasKey($"MappingModifier{ProfileId}"))
				{
					string modifierName = PlayerPrefs.GetString($"MappingModifier{ProfileId}");
					BuyKey = (KeyCode)System.Enum.Parse(typeof(KeyCode), modifierName);
				}

				UseCustomKey = true;
			}
		}

		public bool GetKeyDown()
		{
			if (EffectiveModifier != KeyCode.None
				&& !Input.GetKey(EffectiveModifier))
			{
				return false;
			}

			// Example: no modifier required, LeftShift held, ActiveKey Alpha1 gives false; if
			// ActiveKey is LeftShift itself, the check passes.
			if (!IgnoreModifiers && EffectiveModifier == KeyCode.None)
			{
				KeyCode modifierKey = AlternateKeys
					.FirstOrDefault(key => Input.GetKey(key));

				if (modifierKey != KeyCode.None
					&& ActiveKey != modifierKey)
				{
					return false;
				}
			}

			return Input.GetKeyDown(ActiveKey);
		}

		public bool GetKeyHold()
		{
			if (EffectiveModifier != KeyCode.None
				&& !Input.GetKey(EffectiveModifier))
			{
				return false;
			}

			if (!IgnoreModifiers && EffectiveModifier == KeyCode.None)
			{
				KeyCode modifierKey = AlternateKeys
					.FirstOrDefault(key => Input.GetKey(key));

				if (modifierKey != KeyCode.None
					&& ActiveKey != modifierKey)
				{
					return false;
				}
			}

			// Uses the same gates as GetKeyDown, but reports the held state.
			return Input.GetKey(ActiveKey);
		}

		public bool GetKeyUp()
		{
			// The modifier must still be held at release, so letting it go before the key gives
			// false.
			if (EffectiveModifier != KeyCode.None
				&& !Input.GetKey(EffectiveModifier))
			{
				return false;
			}

			if (!IgnoreModifiers && EffectiveModifier == KeyCode.None)
			{
				KeyCode modifierKey = AlternateKeys
					.FirstOrDefault(key => Input.GetKey(key));

				if (modifierKey != KeyCode.None
					&& ActiveKey != modifierKey)
				{
					return false;
				}
			}

			return Input.GetKeyUp(ActiveKey);
		}
	}
}
