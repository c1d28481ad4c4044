/*
 * Sets up one NGUI button from a window controller's settings and must run before the button is
 * shown. First it layers the widget, background and label depths above baseDepth. It then turns a
 * theme name into an ordered sprite list and loads the first sprite's atlas and size. Next it
 * works out a width and height from the caller's values, the sprite data, the label text or the
 * class defaults, and clamps them to the Min/Max limits. The clamped size drives the background,
 * label centring and collider. Last, it sends button messages to the controller and applies the
 * pressed, disabled or faded state.
 */
using System;
using UnityEngine;
using System.Linq;

public partial class DynamicWindowDefaultButton : MonoBehaviour
{
    public virtual void Initialize(float width, float height, int baseDepth, string label, string theme, string inactiveWhen, string[] sprites, DynamicWindow windowController)
    {
        UIImageButton button = GetComponent<UIImageButton>();
        BoxCollider collider = GetComponent<Collider>() as BoxCollider;
        Transform background = transform.Find("Background");
        UILabel labelInstance = null;
        Transform labelGo = transform.Find("Label");
        if (labelGo != null)
        {
            labelInstance = labelGo.GetComponent<UILabel>();
        }
        // This first guess reads the button target's sprite type, and it is overwritten from the
        // atlas sprite's borders once sprite data is found.
        var sliced = button != null ? button.target.type == UIBasicSprite.SpriteType.Sliced : false;

        bool buttonHasSprite = false;
        // Do we need to auto size the width of this button?
        bool autoWidth = sliced && labelInstance != null && DefaultWidth == 0 && width == 0 && label != null && label != "";

        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            // The widget is drawn at baseDepth, the background and alternate sprite at baseDepth +
            // 1 and the label at baseDepth + 2, so the text draws over the background.
            widget.depth = baseDepth;
        }

        if (background != null)
        {
            background.GetComponent<UISprite>().depth = baseDepth + 1;
        }
        if (alternateSprite != null)
        {
            alternateSprite.depth = baseDepth + 1;
        }

        // A non-Default theme replaces the caller's sprites only when DefaultButtonSprites has an
        // entry with that ButtonName; otherwise the passed array is kept.
        if (theme != "Default")
        {
            var selectedTheme = windowController.DefaultButtonSprites.FirstOrDefault(x => x.ButtonName == theme);
            if (selectedTheme != null)
            {
                // Position decides the slot: index 0 is normal, 1 hover, 2 pressed and 3 disabled.
                // An empty hover shifts later sprites forward, so with only Default and Click set,
                // the click sprite becomes hoverSprite.
                var lsprites = new System.Collections.Generic.List<string>();
                lsprites.Add(selectedTheme.DefaultSprite);
                if (selectedTheme.HoverSprite != null && selectedTheme.HoverSprite != "")
                {
                    lsprites.Add(selectedTheme.HoverSprite);
                }
                if (selectedTheme.ClickSprite != null && selectedTheme.ClickSprite != "")
                {
                    lsprites.Add(selectedTheme.ClickSprite);
                }
                if (selectedTheme.DisabledSprite != null && selectedTheme.DisabledSprite != "")
                {
                    lsprites.Add(selectedTheme.DisabledSprite);
                }
                sprites = lsprites.ToArray();
            }
        }

        if (sprites != null && button != null && sprites.Length > 0)
        {
            // Grab the background sprite size if we haven't been given one.
            if (sprites.Length >= 1)
            {
                UISpriteData data = null;

                // The first atlas in AtlasLibrary that lists sprites[0] is used and assigned to
                // the target. If no atlas has it, data stays null, no size is read and
                // buttonHasSprite stays false.
                foreach (UIAtlas atlas in windowController.AtlasLibrary)
                {
                    if (atlas.GetListOfSprites().Contains(sprites[0]))
                    {
                        data = atlas.GetSprite(sprites[0]);
                        button.target.atlas = atlas;
                        break;
                    }
                }

                if (data != null)
                {
                    buttonHasSprite = true;
                    // A sprite counts as sliced when its left or top border is non-zero.
                    sliced = data.borderLeft != 0 || data.borderTop != 0;

                    if (!sliced && autoWidth)
                    {
                        autoWidth = false;
                    }

                    // A non-sliced sprite with no width given takes the sprite's native pixel
                    // width.
                    if (width == 0 && !sliced && !autoWidth)
                    {
                        width = data.width;
                    }

                    if (height == 0)
                    {
                        height = data.height;
                    }
                }

                button.normalSprite = sprites[0];
            }

            if (sprites.Length >= 2)
            {
                button.hoverSprite = sprites[1];
            }

            if (sprites.Length >= 3)
            {
                button.pressedSprite = sprites[2];
            }

            if (sprites.Length >= 4)
            {
                button.disabledSprite = sprites[3];
            }

            button.UpdateImage();
        }
        if (labelInstance != null)
        {
            labelInstance.text = label != null ? label : "";
            labelInstance.depth = baseDepth + 2;
            if (resizeLabel)
            {
                // This centres the label on the size as it stands before clamping: for 100 by 30
                // it goes to (50, -15), since y grows downward from the top-left corner.
                labelInstance.transform.localPosition = new Vector3(Mathf.Floor(width / 2), Mathf.Floor(-height / 2), labelInstance.transform.localPosition.z);

                if (!sliced && background != null)
                {
                    var bbbackground = background.GetComponent<UIWidget>();

                    if (width != 0)
                    {
                        // The label is scaled by the ratio of requested size to the background's
                        // current size: label width 80, background 100 and width 200 give 160.
                        labelInstance.width = (int)(width * labelInstance.width / background.GetComponent<UISprite>().width);
                    }
                    if (height != 0)
                    {
                        labelInstance.height = (int)(height * labelInstance.height / background.GetComponent<UISprite>().height);
                    }
                    // This move to the background's position replaces the centred position set
                    // above.
                    labelInstance.transform.localPosition = new Vector3(bbbackground.cachedTransform.localPosition.x, bbbackground.cachedTransform.localPosition.y, bbbackground.cachedTransform.localPosition.z);
                }
            }

            // Resize the button for the label -- use the text width if we don't have one already
            if (autoWidth && sliced)
            {
                // Auto width is label width plus padding: a label 90 wide with AutoWidthPadding 20
                // gives 110.
                width = labelInstance.width + AutoWidthPadding;
            }
            else if (width == 0 && !sliced)
            {
                width = background.GetComponent<UISprite>().width;
            }

            // Buttons 20 units high or less have their font capped at 12; a height of 0 skips this
            // check.
            if (height != 0 && height <= 20 && labelInstance.fontSize > 12)
                labelInstance.fontSize = 12;

            if (height == 0 && !sliced)
            {
                height = background.GetComponent<UISprite>().height;
            }
        }
        else if (width == 0 && !buttonHasSprite)
        {
            width = DefaultWidth;
        }

        // This fallback to DefaultHeight runs whether or not there is a label.
        if (height == 0 && !buttonHasSprite)
        {
            height = DefaultHeight;
        }

        var textHighlightSprite = transform.Find("TextHighlight");
        if (textHighlightSprite != null)
        {
            var sprite = textHighlightSprite.GetComponent<UISprite>();
            sprite.depth = baseDepth;
            if (labelInstance != null)
            {
                // The highlight takes the label's width after any resizing above.
                sprite.width = labelInstance.width;
            }
        }

        // This clamps to the limits: with MinWidth 50 and MaxWidth 300, a width of 400 becomes 300
        // and a width of 10 becomes 50.
        var rwidth = Math.Max(MinWidth, Math.Min(MaxWidth, width));
        var rheight = Math.Max(MinHeight, Math.Min(MaxHeight, height));

        // The Selection theme makes the background a square with side rheight and centres the
        // label vertically on the clamped height.
        if (labelInstance != null && theme == "Selection")
        {
            labelInstance.transform.localPosition = new Vector3(labelInstance.transform.localPosition.x, Mathf.Floor(-rheight / 2), labelInstance.transform.localPosition.z);
            var bgwidget = ((Component)background).gameObject.GetComponent<UIWidget>();
            if (bgwidget == null)
            {
                Debug.Log("WARNING: Using depreciated NGUI localScale.");
                // When the background has no UIWidget, its localScale stands in for its pixel
                // size.
                background.localScale = new Vector3(rheight, rheight, 1);
            }
            else
            {
                bgwidget.height = (int)rheight;
                bgwidget.width = (int)rheight;
            }
        }
        else if (ResizeSprite && background != null)
        {
            var bgwidget = ((Component)background).gameObject.GetComponent<UIWidget>();
            if (bgwidget == null)
            {
                Debug.Log("WARNING: Using depreciated NGUI localScale.");
                background.localScale = new Vector3(rwidth, rheight, 1);
            }
            else
            {
                bgwidget.height = (int)rheight;
                bgwidget.width = (int)rwidth;
            }
        }

        // center text label after resize
        if (labelInstance != null && CenterText)
        {
            // This recentres the label on the clamped size and overrides any position set earlier.
            labelInstance.transform.localPosition = new Vector3(Mathf.Floor(rwidth / 2), Mathf.Floor(-rheight / 2), labelInstance.transform.localPosition.z);
        }

        if (ResizeCollider)
        {
            // The collider matches the top-left pivot: for 120 by 40 the centre is (60, -20, -0.5)
            // and the size's z is 0.
            collider.size = new Vector3(rwidth, rheight, 0);
            collider.center = new Vector3(rwidth / 2, -(rheight / 2), -0.5f);
        }

        if (button != null)
        {
            // "pressed" forces the button enabled, and "disabled" turns it off while keeping the
            // current sprite rather than the disabled one. Any other value leaves isEnabled as it
            // was.
            if (inactiveWhen == "pressed")
            {
               button.isEnabled = true;
            }
            else if (inactiveWhen == "disabled")
            {
                button.isEnabled = false;
                button.useDisabledSprite = false;
            }
        }

        // Every UIButtonMessage on this object or its children sends to the window controller's
        // GameObject.
        var messages = ((Component)transform).GetComponentsInChildren<UIButtonMessage>();
        foreach (var m in messages)
        {
            m.target = windowController.gameObject;
        }


        // In faded mode, each UIButtonColor's default alpha becomes 0.85 and the background alpha
        // becomes 0.75, with RGB unchanged.
        if (inactiveWhen == "faded")
        {
            var colors = GetComponents<UIButtonColor>();

            foreach (var c in colors)
            {
                c.defaultColor = new Color(c.defaultColor.r, c.defaultColor.g, c.defaultColor.b, 0.85f);
            }

            if (background != null)
            {
                var backgroundSprite = background.GetComponent<UISprite>();
                backgroundSprite.color = new Color(backgroundSprite.color.r, backgroundSprite.color.g, backgroundSprite.color.b, 0.75f);
            }
        }
    }
}
