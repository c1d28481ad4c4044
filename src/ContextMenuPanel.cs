/*
 * Builds and runs a popup menu of text items. Initialize optionally places it beside the mouse,
 * creates one child row per item from a prefab, sizes the colliders and background to the widest
 * label, and stores the callback. Item clicks reach OnClick, which plays a sound, passes the row's
 * name to the callback and hides the menu. Update hides it on a left or right button release, or,
 * for mouse-placed menus, when the pointer leaves the bounds. Initialize must run before OnClick
 * or MouseIsInside, because it sets the callback and background sprite.
 */
using UnityEngine;
using System;

public class ContextMenuPanel : MonoBehaviour
{
    public GameObject ContextMenuItemPrefab;
    public float CloseMouseDistance = 15;
    FMODUISound soundManager;
    Action<string> callback;
    bool autoDestroyButtonMessage;
    UISprite panelSprite;
    bool needPositionOnMouseClick = false;
    [HideInInspector]
    public DynamicObject TargetObject;

    void Start()
    {
    }

    public void OnClick(GameObject sender)
    {
        if (soundManager != null)
            soundManager.OnMouseClick();
        else
            GameObjectSingleton<ApplicationController>.Instance.PlayOnButtonClick(null);
        // The sender's name is the item string, because Initialize names each row after its item.
        callback(sender.name);
        Hide();
    }

    void Update()
    {
        if (Input.GetMouseButtonUp((int)MouseButton.Left) || Input.GetMouseButtonUp((int)MouseButton.Right) || (needPositionOnMouseClick && !MouseIsInside()))
        {
            Hide();
        }
    }

    public void OnMouseEnter(GameObject sender)
    {
        if (soundManager != null)
            soundManager.OnMouseHover();
        else
            GameObjectSingleton<ApplicationController>.Instance.PlayOnButtonMouseOver(null);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        // Rows carrying UIButtonMessage are destroyed so that rows from an earlier Initialize are
        // not kept.
        if (autoDestroyButtonMessage)
        {
            foreach (Transform child in transform)
            {
                if (child.gameObject.GetComponent<UIButtonMessage>() != null)
                    Destroy(child.gameObject);
            }
        }
    }

    public bool MouseIsInside()
    {
        if (!gameObject.activeSelf)
            return false;
        float screenRatio = GameObjectSingleton<ApplicationController>.Instance.GameUI.ELJOJNKBAGO;
        // Converts the mouse position to coordinates relative to the panel's top-left corner, with
        // y growing downward, by dividing the UI-space position by the screen ratio.
        float x = Input.mousePosition.x - transform.localPosition.x / screenRatio;
        float y = -(Input.mousePosition.y - (transform.localPosition.y / screenRatio + Screen.height));

        // Allows CloseMouseDistance of slack around the background sprite.
        bool isInBounds = x >= -CloseMouseDistance && x <= (panelSprite.width + CloseMouseDistance) / screenRatio
            && y >= -CloseMouseDistance && y <= (CloseMouseDistance + panelSprite.height) / screenRatio;

        return isInBounds;
    }

    public void Initialize(string[] items, Action<string> callback, bool autoDestroyButtonMessage, bool needPositionOnMouseClick)
    {
        this.needPositionOnMouseClick = needPositionOnMouseClick;
        if (needPositionOnMouseClick)
        {
            float screenRatio = GameObjectSingleton<ApplicationController>.Instance.GameUI.ELJOJNKBAGO;
            // Places the panel 10 pixels right of and below the cursor; y is negative because the
            // origin is at the top.
            transform.localPosition = new Vector3((Input.mousePosition.x + 10) * screenRatio, (-(Screen.height - Input.mousePosition.y) - 10) * screenRatio, 0);
            Tooltip.ShowText("", "", null);
        }

        UIPanel panel;
        if (TryGetComponent(out panel))
            panel.depth = 4000;
        soundManager = gameObject.GetComponent<FMODUISound>();
        gameObject.SetActive(true);
        this.callback = callback;
        this.autoDestroyButtonMessage = autoDestroyButtonMessage;
        panelSprite = transform.Find("Background").GetComponent<UISprite>();
        // Rows start at y=-3 and step down by 18. For example, three items sit at -3, -21 and -39
        // and leave i at -57, giving a height of 63.
        int i = -3;
        float maxWidth = 80; // ContextMenu minimum-width
        foreach (string item in items)
        {
            GameObject itemObj = CameraLookup.AddChild(gameObject, ContextMenuItemPrefab);
            itemObj.name = item;
            itemObj.transform.localPosition = new Vector3(0, i);
            foreach (UIButtonMessage button in itemObj.GetComponents<UIButtonMessage>())
            {
                // Routes the row's click and hover messages to this panel.
                button.target = gameObject;
            }
            UILabel label = itemObj.transform.Find("Label").GetComponent<UILabel>();
            label.depth = panelSprite.depth + 1;
            label.text = item;
            if (label.printedSize.x > maxWidth)
                maxWidth = label.printedSize.x;
            i -= 18;
        }
        foreach (Transform child in transform)
        {
            BoxCollider collider = child.GetComponent<BoxCollider>();
            if (collider != null)
            {
                // Widens every collider to cover the widest label. For example, a maxWidth of 100
                // gives size 114 and center 58.
                collider.size = new Vector3((maxWidth + 14), collider.size.y, collider.size.z);
                collider.center = new Vector3((maxWidth / 2f + 8), collider.center.y, collider.center.z);
            }
        }
        // The width is never below 100, since maxWidth starts at 80.
        panelSprite.width = (Int32)(maxWidth + 20); // ContextMenu dynamic-width
        panelSprite.height = (Int32)(-i + 6);
    }
}
