/*
 * A panel that follows the cursor while an action is dragged; once the left button is up, it sends
 * a drop command for item actions to the game client and closes. Initialize must run first: it
 * shows only the named child container, stores the ids and positions the panel at the mouse.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CursorActionPanel : FloatingPanel
{
    /// <summary>
    /// Set by Initialize and cleared by CloseWindow.
    /// </summary>
    public static CursorActionPanel Instance;
    public UserActionElement UserAction;
    public string SourceId;
    public ulong TargetId;

    public override void CloseWindow()
    {
        Instance = null;
        FloatingPanelManager.Instance.RemovePanel(this);
        Destroy(this.gameObject);
    }

    public void Initialize(ToggleAction action, ulong entityId, string eventId, string containerName)
    {
        Instance = this;
        var containerNode = transform.Find(containerName);
        if (containerNode != null)
        {
            foreach (Transform child in transform)
            {
                // Only the named container stays active; its siblings are hidden.
                child.gameObject.SetActive(containerNode == child);
            }
            this.UserAction = containerNode.GetComponent<UserActionElement>();
        }

        UserAction.Action = action;
        TargetId = entityId;
        SourceId = eventId;

        var uiScale = GameObjectSingleton<ApplicationController>.Instance.GameUI.ActiveRootHeight;
        // Screen y counts up from the bottom, so it becomes a negative offset from the top; with
        // height 1080 and mouse y 1000, y is -80 times the scale.
        transform.localPosition = new Vector3(Input.mousePosition.x * uiScale, -(Screen.height - Input.mousePosition.y) * uiScale, -0.5f);
        isPointerOver = true;

        StartDragging();
        Instance.GetComponent<UIPanel>().RenderQueue = 2000;
    }

    private void Update()
    {
        if (!Input.GetMouseButton(0))
        {
            var action = UserAction.Action as ItemDefinition;
            if (action != null)
            {
                var actionArgs = "";
                if (UserActionElement.HotbarBaseIndex >= 0)
                {
                    // The zero-based index is sent one-based: 2 becomes " 3"; a negative index
                    // sends no argument.
                    actionArgs = " " + (UserActionElement.HotbarBaseIndex + 1).ToString();
                }
                GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("dropAction " + SourceId + " " + action.Key + " " + action.Category2 + actionArgs, TargetId);
            }
            // Closes even when the action isn't an ItemDefinition, sending nothing.
            CloseWindow();
        }
    }

    public override bool IsMouseOverPanel(Vector3 position)
    {
        return false;
    }
}
