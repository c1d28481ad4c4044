/*
 * Advances the toggle state, updates its sprite, then passes the click to the parent window.
 */
using UnityEngine;

public partial class DynamicWindowToggleButton : DynamicWindowDefaultButton
{
	private void OnButtonClicked(GameObject go)
	{
		// Wraps around: with three sprites, index 2 becomes 0.
		this.currentStateIndex = (this.currentStateIndex + 1) % this.StateSpritesDefault.Length;
		this.UpdateSprite();
		this.parentWindow.OnButtonClicked(go);
	}
}
