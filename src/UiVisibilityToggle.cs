/*
 * Cycles a static visibility mode through three steps each time the action runs, turning the HUD,
 * common UI, overhead panels and floating panel manager on or off to match. Holding Left Alt
 * instead flips the DebugUI component's enabled flag and leaves the mode unchanged. The mode is
 * static, so every instance shares one cycle.
 */
using UnityEngine;

public class UiVisibilityToggle : ToggleAction
{
    /// <summary>
    /// Starts at Off, the enum's default value, so the first press moves to HudHidden.
    /// </summary>
    public static VisibilityMode VisibilityState;

	public enum VisibilityMode
    {
        Off,
        HudHidden,
        AllUIHidden
    }

	public override string Caption
	{
		get
		{
			return "Toggle UI";
		}
		set
		{
		}
	}

	public override string ActionName
	{
		get
		{
			return "ToggleUIAction";
		}
	}

	public override void Execute()
    {
        if (!IsHoldable)
        {
            return;
        }
        if (Input.GetKey(KeyCode.LeftAlt))
        {
            DebugUI debugUI = GameObjectSingleton<ApplicationController>.Instance.GameUI.GetComponent<DebugUI>();
            if (debugUI != null)
            {
                debugUI.enabled = !debugUI.enabled;
            }
            return;
        }
        GameObject hudParent = GameObjectSingleton<ApplicationController>.Instance.GameUI.HUDParent;
        GameObject commonUIParent = GameObjectSingleton<ApplicationController>.Instance.GameUI.CommonUIParent;
        GameObject overheadUIParent = GameObjectSingleton<ApplicationController>.Instance.GameUI.OverheadPanelParent;
        // Advances modulo 3 in declaration order: Off (0) to HudHidden (1), then AllUIHidden (2),
        // then back to Off (0).
        VisibilityState = (VisibilityMode)(((int)VisibilityState + 1) % 3);
        if (VisibilityState == VisibilityMode.Off)
        {
            FloatingPanelManager.Instance.gameObject.SetActive(value: true);
            if (hudParent != null)
            {
                hudParent.SetActive(value: true);
            }
            if (commonUIParent != null)
            {
                commonUIParent.SetActive(value: true);
            }
            if (overheadUIParent != null)
            {
                overheadUIParent.SetActive(value: true);
            }
            return;
        }
        else if (VisibilityState == VisibilityMode.HudHidden)
        {
            FloatingPanelManager.Instance.gameObject.SetActive(value: false);
            if (hudParent != null)
            {
                hudParent.SetActive(value: false);
            }
            if (commonUIParent != null)
            {
                commonUIParent.SetActive(value: false);
            }
            if (overheadUIParent != null)
            {
                overheadUIParent.SetActive(value: true);
            }
            return;
        }
        else if (VisibilityState == VisibilityMode.AllUIHidden && overheadUIParent != null)
        {
            overheadUIParent.SetActive(value: false);
        }
    }

	public override bool Equals(object other)
    {
        // Any two instances compare equal regardless of state.
        return other is UiVisibilityToggle;
    }

	public override string Label
	{
		get
		{
			return "[FF6666]Hide UI" + CheckShortcut() + "[-]";
		}
	}

	public override bool IsHoldable
	{
		get
		{
			return true;
		}
	}

	public override string Category
	{
		get
		{
			return "";
		}
		set
		{
		}
	}

	public override bool IsEnabled
	{
		get
		{
			return true;
		}
	}
}
