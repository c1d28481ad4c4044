/*
 * Shows the loading screen and decides when loading is over. Static setters store the bottom text,
 * image id and progress, and forward them to the live screen if one exists. Start registers the
 * screen as Instance and re-applies any values set before it existed. Start also routes connection
 * errors to a dialog and picks a random tip. Update tears the screen down and turns on the game UI
 * once the app is in the Game state, a player exists and no streamers are still loading.
 */
using UnityEngine;

public class LoadingUI : CommonUI {

	/// <summary>
	/// Set true in Start and set false only when Update removes the screen.
	/// </summary>
	public static bool IsLoading = false;
	private static string hint = "";
	/// <summary>
	/// The text is kept in hint so that a screen created later still shows it from Start.
	/// </summary>
	public static string BottomText { 
		set { 
			hint = value;
			if (Instance != null) {
				Instance.SetBottomText(hint);
			}
		}
	}
	public UILabel tipLabel;
	public UILabel bottomLabel;
	public UISlider loadingBar;
	public UITexture loadingTexture;
	/// <summary>
	/// Null hides the image, and an empty string falls back to "Default" (see SetImage).
	/// </summary>
	private static string loadingTextureId = null;
	public static string LoadingImage {
		set {
			loadingTextureId = value;
			if (Instance != null)
				Instance.SetImage(loadingTextureId);
		}
	}
	private static bool isSlowLoading = false;
	private static float loadingProgress = 0f;
	public static float LoadingProgress {
		set {
			// The flag makes Start show the bar again if progress was set before the screen
			// existed.
			isSlowLoading = true;
			// Values below 0.05 are raised, so setting 0 shows 0.05 and the bar never looks empty.
			// Values above 1 are not clamped here.
			loadingProgress = Mathf.Max(0.05F, value);
			if (Instance != null)
				Instance.SetLoadingBarValue(loadingProgress);
		}
	}
	public static void HideLoadingBar() {
		// Clearing the flag stops a later screen's Start from showing the bar again.
		isSlowLoading = false;
		if (Instance != null)
			Instance.ResetLoadingBar();
	}
	public static LoadingUI Instance;
	/// <summary>
	/// One entry is picked at random each time Start runs.
	/// </summary>
	private static string[] Hints = { 
		"Many objects in the world of Legends of Aria have multiple uses. Right-Click on them to open a context menu with interaction options.",
		"To quickly equip items, Right-Click and select \"Equip\" on them from your pack. It will replace anything you currently have equipped.",
		"To quickly loot items from corpses and chests, Right-Click and select \"Loot All\" or Ctrl-Click. You can also quick loot items by right Alt-Clicking and selecting \"Quick Loot\"",
		"Having enough skill to cast a spell is not enough. You also need the appropriate reagents as listed in your spellbook.",
		"Filling your Spellbook is a difficult task alone. Find a player Scribe, he might be able to help!",
		"The Karma button on your minimap allows you to disable or enable performing negative actions against other players. If you are attacked by another player, defending yourself is not considered a negative action.",
		"Holding SHIFT displays the names and health bars of all nearby players and creatures.",
		"Having trouble clicking on items? Try holding the CONTROL key to show object handles.",
		"Not sure what button does what? Look at the controls window in the settings.",
		"Quick keys are a efficient way of targeting spells and abilities during combat. They appear above possible targets during combat.",
		"When you die, your pack will drop to the ground with everything in it (unless you are still an Initiate). Hurry back because it will disappear after 15 minutes.",
		"Bandages can save your life in a pinch. Be sure to buy some from the merchant.",
		"You can store your items with the banker for safe keeping. Right-Click and select \"Bank\".",
		"Stable Masters will look after your pets for a price. Right-Click and select \"Stable\".",
		"Food is your main source for regenerating health and stamina between battles. The better the food, the more you will regain from eating it.",
		"Missions are a great way to earn some coin while working your combat skills.",
		"Some villagers are looking for escorts to nearby points of interest. Not only can you earn some money, but it can help you find some cool places.",
		"Performing negative actions against innocent players is allowed in the wilderness areas but you will quickly become an outcast. Outcasts are not permitted to enter most towns and can not use teleportation magic.",
		"You can identify a player's Karma by the color of their name. Oranges are Chaotic and can be attacked outside town. Reds are Outcasts and will often try to kill innocent players on sight.",
		"Consumable items like bandages can be placed on the action bar on the right side of the screen for faster use. Action bar items can also be bound to keys in the controls window.",
		"If you die, a marker will appear on your minimap pointing you to the nearest resurrection shrine.",
		"You get 600 skill points. Use them wisely and use sliders in the skill book to avoid gaining skills you don’t want.",
		"You can use the middle mouse button or the arrow keys on your keyboard to rotate the camera.",
		"Having trouble finding an item? Hover your mouse toward the bottom of any container and click the down arrow to reveal a list view of the contents.",
		"Once you have reached 150 stat points, you can set some stats to go down or lock to tweak your build.",
		"If you want to organize your backpack, try purchasing a few lockboxes or pouches.",
		"Some containers can be locked for added protection - but don't lose the key!",
		"Containers can be used for player merchant sales. You can rename the containers by using an engraving tool purchased in town.",
		"The magical guide you start with is a fountain of knowledge. You can summon it by any time by clicking the icon on the bottom of the screen."
	};
	/// <summary>
	/// Counts the Update calls on which loading looked finished. It is never reset, so those calls
	/// need not be in a row.
	/// </summary>
	private int playerSpawnedCount = 0;
	
	// Use this for initialization
	public override void Start() {
		Instance = this;
		IsLoading = true;
		
		// Connection errors during loading now open this screen's error dialog.
		GameObjectSingleton<ApplicationController>.Instance.ErrorCallback = new ApplicationController.ErrorHandler(OnConnectFailed);
		// The int overload of Random.Range excludes the upper bound, so the index stays within 0
		// to Length - 1.
		tipLabel.text = "Tip: " + Hints[Random.Range(0, Hints.Length)];
		SetImage(loadingTextureId);
		SetBottomText(hint);
		// The bar is only shown again if LoadingProgress was set and HideLoadingBar has not
		// cleared it since.
		if (isSlowLoading) {
			SetLoadingBarValue(loadingProgress);
		}
	}
	
	private void OnConnectFailed(string title, string content) {
		// The last argument is the name of the confirm handler below.
		ShowDialog("Connect Failed", title, content, "OnErrorConfirm");
	}

	private void OnErrorConfirm(GameObject g) {
		// The dialog is closed before exiting.
		CloseErrorDialog();
		// Confirming a connection error returns to the login screen.
		GameObjectSingleton<ApplicationController>.Instance.ExitGame(false, true);
	}

	private void SetImage(string imgID) {
		// Null hides the image. An empty string uses "Default", and an id whose lookup returns
		// null also falls back to "Default".
		if (imgID == null) {
			loadingTexture.gameObject.SetActive(false);
		} else {
			loadingTexture.gameObject.SetActive(true);
			if (imgID == "") {
				imgID = "Default";
			}
			Texture2D tex = GameUI.GetLoadingTexture(imgID);
			if (tex == null)
				tex = GameUI.GetLoadingTexture("Default");
			loadingTexture.mainTexture = tex;
		}
	}
	
	private void SetBottomText(string txt) {
		bottomLabel.text = txt;
	}

	private void SetLoadingBarValue(float progressValue) {
		// The bar is optional, so a screen without one skips this.
		if (loadingBar != null) {
			loadingBar.gameObject.SetActive(true);
			loadingBar.value = progressValue;
		}
	}

	void Update() {
		// All three checks must pass on the same frame for it to count.
		if (GameObjectSingleton<ApplicationController>.Instance.LoginEventHandler == ApplicationController.AppState.Game && GameObjectSingleton<ApplicationController>.Instance.Player != null && GameObjectSingleton<ApplicationController>.Instance.CountLoadingStreamers() == 0) {
			// The count reaches 5 after five passing frames, and the sixth passing frame removes
			// the screen. This gives the scene a few extra frames after the checks first pass.
			if (playerSpawnedCount >= 5) {
				IsLoading = false;
				GameObjectSingleton<ApplicationController>.Instance.GameUI.gameObject.SetActive(true);
				// Destroying the parent removes the whole loading screen hierarchy, not just this
				// component.
				Destroy(transform.parent.gameObject);
			} else {
				playerSpawnedCount ++;
			}
		}
	}

	void ResetLoadingBar() {
		// The bar is hidden and reset to zero, so the next progress value starts from an empty
		// bar.
		if (loadingBar != null) {
			loadingBar.gameObject.SetActive(false);
			loadingBar.value = 0f;
		}
	}
}
