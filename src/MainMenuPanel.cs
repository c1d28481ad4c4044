/*
 * Handles main menu button clicks. Stuck, help and bug report each send a named script command to
 * the game client with a zero argument and then hide this panel. Close only hides it, while
 * settings shows the settings panel and leaves this one open.
 */
using UnityEngine;

public class MainMenuPanel : MonoBehaviour {
	private void OnStuckClicked(GameObject sender) {
		GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("stuck", 0ul);
		gameObject.SetActive(false);
	}

	public MainMenuPanel() {
	}

	private void OnHelpClicked(GameObject sender) {
		GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("help", 0ul);
		gameObject.SetActive(false);
	}

	private void OnCloseClicked(GameObject sender) {
		gameObject.SetActive(false);
	}

	private void OnBugReportClicked(GameObject sender) {
		GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("bugreport", 0ul);
		gameObject.SetActive(false);
	}

	private void OnExitClicked(GameObject sender) {
		// Exit and logout pass opposite flag pairs to ExitGame and leave this panel active.
		GameObjectSingleton<ApplicationController>.Instance.ExitGame(true, false);
	}

	private void OnSettingsClicked(GameObject sender) {
		GameObjectSingleton<ApplicationController>.Instance.GameUI.SettingsPanel.gameObject.SetActive(true);
	}

	private void OnLogoutClicked(GameObject sender) {
		GameObjectSingleton<ApplicationController>.Instance.ExitGame(false, true);
	}
}
