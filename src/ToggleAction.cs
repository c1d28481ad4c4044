/*
 * Base for toggleable actions: subclasses must supply category, caption, label and enabled state,
 * and may override execution, the key handlers and the virtual properties, whose defaults here are
 * empty or inert. Subclasses can reach the local player and check whether a target request is
 * blocking input.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

public abstract class ToggleAction
{
	public abstract string Category { get; set; }

	public abstract string Caption { get; set; }

	public virtual string Parameter
	{
		get
		{
			return "";
		}
		set
		{
		}
	}

	public virtual uint Priority
	{
		get
		{
			return 0u;
		}
		set
		{
		}
	}

	public virtual Color HighlightColor
	{
		get
		{
			return Color.white;
		}
		set
		{
		}
	}

	public virtual int Order
	{
		get
		{
			return 0;
		}
		set
		{
		}
	}

	public virtual uint FrameDelay
	{
		get
		{
			return 0u;
		}
		set
		{
		}
	}

	public virtual bool IsAllowed
	{
		get
		{
			return true;
		}
	}

	public virtual string IconName
	{
		get
		{
			return null;
		}
	}

	public virtual string ActionName
	{
		get
		{
			return "";
		}
	}

	public virtual bool IsWindowOpen
	{
		get
		{
			return false;
		}
	}

	public virtual bool IsHoldable
	{
		get
		{
			return false;
		}
	}

	public abstract bool IsEnabled { get; }

	public abstract string Label { get; }

	protected LocalPlayer Player
	{
		get
		{
			return ApplicationController.Instance.Player;
		}
	}

	protected bool IsInputBlocked
	{
		get
		{
			return InputController.Instance.IsTargetRequestActive;
		}
	}

	public virtual void Execute()
	{
	}

	public virtual void KeyDown()
	{
	}

	public virtual void HoldKey()
	{
	}

	/// <summary>
	/// Returns the first key mapping for ActionName that is not shown as None, so a display name of
	/// F gives " (F)". It returns empty when ActionName is empty or no mapping qualifies.
	/// </summary>
	public virtual string CheckShortcut()
	{
		if (ActionName.Equals(""))
		{
			return "";
		}
		foreach (InputController.KeyMapping binding in InputController.Instance.AllKeyMappings)
		{
			if (binding.ProfileId.Equals(ActionName) && !binding.DisplayName.Equals("None"))
			{
				return " (" + binding.DisplayName + ")";
			}
		}
		return "";
	}
}
