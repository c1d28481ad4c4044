/*
 * Applies the current state's sprites from the per-state default, hover and pressed arrays to the
 * image button, then refreshes its image.
 */
using UnityEngine;

public partial class DynamicWindowToggleButton : DynamicWindowDefaultButton
{
    public void UpdateSprite()
    {
        if (imageButton != null)
        {
            // An index past the array's end leaves the previous normal sprite in place.
            if (StateSpritesDefault.Length > currentStateIndex)
            {
                imageButton.normalSprite = StateSpritesDefault[currentStateIndex];
            }
   
            if (StateSpritesHover != null && StateSpritesHover.Length > currentStateIndex)
            {
                imageButton.hoverSprite = StateSpritesHover[currentStateIndex];
                
            }
            // Without a pressed sprite for this index, the hover sprite is reused for pressed.
            if(StateSpritesPressed != null && StateSpritesPressed.Length > currentStateIndex)
            {
                imageButton.pressedSprite = StateSpritesPressed[currentStateIndex];
            }
            else if(StateSpritesHover != null && StateSpritesHover.Length > currentStateIndex)
            {
                imageButton.pressedSprite = StateSpritesHover[currentStateIndex];
            }
            imageButton.UpdateImage();
        }
    }
}
