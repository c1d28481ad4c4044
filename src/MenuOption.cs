/*
 * Plain data for one menu entry: label, tooltip, offset and command, visible and enabled by
 * default.
 */
using UnityEngine;

public class MenuOption
{
	public int LineHeight = 24;

	public int FontSize = 24;

	public bool Visible = true;

	public bool Enabled = true;

	public string Label;

	public string Tooltip;

	public Vector2 Offset;

	public string Command;

	public MenuOption()
	{
	}
}
