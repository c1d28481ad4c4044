/*
 * Cycles a toggle button through indexed states, putting each state's default, hover and pressed
 * sprites on its image and passing each click to the parent window.
 */
using UnityEngine;

public partial class DynamicWindowToggleButton : DynamicWindowDefaultButton
{
	public void UpdateSprites()
	{
		if (imageButton != null)
		{
			if (StateSpritesDefault.Length > currentStateIndex)
			{
				imageButton.normalSprite = StateSpritesDefault[currentStateIndex];
			}
			if (StateSpritesHover != null && StateSpritesHover.Length > currentStateIndex)
			{
				imageButton.hoverSprite = StateSpritesHover[currentStateIndex];
			}
			// When this state has no pressed sprite, the hover sprite is used for pressed instead.
			if (StateSpritesPressed != null && StateSpritesPressed.Length > currentStateIndex)
			{
				imageButton.pressedSprite = StateSpritesPressed[currentStateIndex];
			}
			else if (StateSpritesHover != null && StateSpritesHover.Length > currentStateIndex)
			{
				imageButton.pressedSprite = StateSpritesHover[currentStateIndex];
			}
			imageButton.UpdateImage();
		}
	}

	private void OnToggleClicked(GameObject sender)
	{
		// Wraps around, so with three states index 2 becomes 0; StateSpritesDefault must not be
		// empty here.
		currentStateIndex = (currentStateIndex + 1) % StateSpritesDefault.Length;
		__BB_OBFUSCATOR_93();
		parentWindow.OnButtonClicked(sender);
	}
}
