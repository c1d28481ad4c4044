using UnityEngine;

/// <summary>
/// Start expects a child named "ContextMenu" with a ContextMenuPanel and a child "Background"
/// UISprite; if either is missing, Start throws and MenuPanel stays null, so OnClick fails too.
/// </summary>
public class SettingsButton : MonoBehaviour {

    // The context menu panel
    ContextMenuPanel MenuPanel;

    /**
     * Initialize the button
     */
    public void Start() {
        // Get the context menu object
        GameObject menuObj = transform.Find("ContextMenu").gameObject;

        // Get a reference to the menu panel
        MenuPanel = menuObj.GetComponent<ContextMenuPanel>();

        // Initialize the panel
        MenuPanel.Initialize(new string[] { "Settings", "Help", "Stuck", "Help Report", "Bug Report", "Logout", "Exit" }, OnOptionClicked, false, false);

        // Hide the menu
        MenuPanel.gameObject.SetActive(false);

        // Get the menu background
        UISprite background = menuObj.transform.Find("Background").GetComponent<UISprite>();

        // Set the menu object off to the side of the button
        menuObj.transform.localPosition = new Vector3(-background.width, 0, 0);

    }

    /**
     * When a menu option is clicked
     */
    public void OnOptionClicked(string option) {
        // Settings option
        if (option == "Settings") {
            // Option strings must match the labels passed to Initialize in Start exactly; a label
            // with no branch here does nothing when clicked.
            GameObjectSingleton<ApplicationController>.Instance.GameUI.SettingsPanel.gameObject.SetActive(true);
        } else if (option == "Bug Report") {
            GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("bugreport", 0ul);
        } else if (option == "Help Report") {
            GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("helpreport", 0ul);
        } else if (option == "Help") {
            GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("help", 0ul);
        } else if (option == "Stuck") {
            GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("stuck", 0ul);
        } else if (option == "Logout") {
            // Logout and Exit differ only in the two flags passed to ExitGame, which are swapped
            // between them.
            GameObjectSingleton<ApplicationController>.Instance.ExitGame(false, true);
        } else if (option == "Exit") {
            GameObjectSingleton<ApplicationController>.Instance.ExitGame(true, false);
        }
    }

    /**
     * Activate the panel
     */
    public void OnClick() {
        // Toggles from activeInHierarchy, not activeSelf, so if an ancestor is inactive the menu
        // reads as hidden and the click sets it active.
        MenuPanel.gameObject.SetActive(!MenuPanel.gameObject.activeInHierarchy);
    }
}
