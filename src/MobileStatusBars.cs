/*
 * Drives the health bars floating over one object. Start caches four slider children and the alpha
 * tween, then schedules DoUpdate every 0.3 seconds. Each tick, UpdateAppearance activates the one
 * slider that fits the owner's role. The display mode and ShouldAlwaysShowBars then decide whether
 * alpha is held at 1 or the tween is restarted, and UpdateStatBars copies the Health fraction into
 * the active sliders.
 */
using UnityEngine;

public class MobileStatusBars : MonoBehaviour {
	public DynamicObject Owner;

	private UISlider healthBar, bossHealthBar, partyHealthBar, guildHealthBar;

	private bool barsVisible;

	private TweenAlpha fadeTween;

	private void Start() {
		healthBar		= transform.Find("HealthBar").GetComponent<UISlider>();
		bossHealthBar		= transform.Find("BossHealthBar").GetComponent<UISlider>();
		partyHealthBar	= transform.Find("PartyHealthBar").GetComponent<UISlider>();
		guildHealthBar		= transform.Find("GuildHealthBar").GetComponent<UISlider>();
		// barsVisible starts opposite to what All mode wants, so in All mode the first tick sees a
		// change and sets alpha to 1. In other modes, the first tick starts the tween unless the
		// bars should stay shown.
		fadeTween = GetComponent<TweenAlpha>();barsVisible = ToggleHealthBarsAction.CurrentMode != ToggleHealthBarsAction.HealthBarDisplay.All;InvokeRepeating("DoUpdate", 0f, 0.3f);
	}

	private void DoUpdate() {
		UpdateAppearance();
		
		// && binds tighter than ||, so bars show in All mode, or in any mode other than None when
		// ShouldAlwaysShowBars holds.
		bool showBars = ToggleHealthBarsAction.CurrentMode == ToggleHealthBarsAction.HealthBarDisplay.All || ToggleHealthBarsAction.CurrentMode != ToggleHealthBarsAction.HealthBarDisplay.None && ShouldAlwaysShowBars();
		
		if (barsVisible != showBars) {
			barsVisible = showBars;
			if (barsVisible) {
				fadeTween.duration	= 1f;
				// The tween is disabled before the value is set, so it stops animating and alpha
				// holds at 1.
				fadeTween.enabled		= false;
				fadeTween.value			= 1f;
			} else {
				fadeTween.duration	= 1f;
				// Reset restarts the tween from its beginning each time the bars switch to hidden.
				fadeTween.enabled		= true;fadeTween.Reset();
			}
		}
		
		if (fadeTween.duration > 0f) {
			UpdateStatBars();
		}
	}
	
	/// <summary>
	/// Refreshes the bars.
	/// </summary>
	public void RefreshBars() {
		// Set our tween alpha
		if (fadeTween == null) {
			// Fetched lazily because RefreshBars may be called before Start has run.
			fadeTween = GetComponent<TweenAlpha>();
		}
		
		if (!barsVisible && ToggleHealthBarsAction.CurrentMode != ToggleHealthBarsAction.HealthBarDisplay.None) {
			fadeTween.enabled		= true;
			// Sets full alpha and restarts the tween, only while the bars are in their hidden
			// state and the mode is not None.
			fadeTween.value			= 1f;fadeTween.Reset();
		}
	}
	
	/// <summary>
	/// Updates the bars.
	/// </summary>
	public void UpdateStatBars() {
		DestructibleInstance mobile = Owner as DestructibleInstance;
		// Set our control values
		if (healthBar != null && mobile != null && mobile.StatValues.ContainsKey("Health")) {
			float value = 0;
			// the maximum may be 0 if the object is "deleted" but still in the dictionary being rendered
			if (mobile.StatValues["Health"].MaxValue != 0) {
				// The fraction of current to maximum Health is written to every active slider
				// below, so whichever bar UpdateAppearance chose shows the same value.
				value = (float)(mobile.StatValues["Health"].CurrentValue / mobile.StatValues["Health"].MaxValue);
			}
			// Only update active bars
			if (healthBar.gameObject.activeInHierarchy) {
				healthBar.value = value;
			}
			if (bossHealthBar != null && bossHealthBar.gameObject.activeInHierarchy) {
				bossHealthBar.value = value;
			}
			if (partyHealthBar != null && partyHealthBar.gameObject.activeInHierarchy) {
				partyHealthBar.value = value;
			}
			if (guildHealthBar != null && guildHealthBar.gameObject.activeInHierarchy) {
				guildHealthBar.value = value;
			}
		}
	}
	
	/// <summary>
	/// Updates the appearance.
	/// </summary>
	public void UpdateAppearance() {
		DestructibleInstance mobile = Owner as DestructibleInstance;
		// Unity's implicit bool is false for both a null and a destroyed object.
		if (mobile) {
			// The order of checks sets precedence: NoHealthBar, then IsBoss, then group member,
			// then guild mate, then the plain bar.
			if (mobile.GetObjectProperty<bool>("NoHealthBar")) {
				// Hide all bars
				healthBar.gameObject.SetActive(false);
				bossHealthBar.gameObject.SetActive(false);
				partyHealthBar.gameObject.SetActive(false);
				guildHealthBar.gameObject.SetActive(false);
			} else if (mobile.GetObjectProperty<bool>("IsBoss")) {
				// Show only boss
				healthBar.gameObject.SetActive(false);
				bossHealthBar.gameObject.SetActive(true);
				partyHealthBar.gameObject.SetActive(false);
				guildHealthBar.gameObject.SetActive(false);
			} else if (GameObjectSingleton<ApplicationController>.Instance.Player.GroupMembers.Contains(mobile.ObjectId)) {
				// Show only the group bar
				healthBar.gameObject.SetActive(false);
				bossHealthBar.gameObject.SetActive(false);
				partyHealthBar.gameObject.SetActive(true);
				guildHealthBar.gameObject.SetActive(false);
			} else if (mobile is MobileInstance && GameObjectSingleton<ApplicationController>.Instance.Player.IsInGuildWith(mobile as MobileInstance)) {
				// Show only the guild bar
				healthBar.gameObject.SetActive(false);
				bossHealthBar.gameObject.SetActive(false);
				partyHealthBar.gameObject.SetActive(false);
				guildHealthBar.gameObject.SetActive(true);
			} else {
				// Just the normal bar
				healthBar.gameObject.SetActive(true);
				bossHealthBar.gameObject.SetActive(false);
				partyHealthBar.gameObject.SetActive(false);
				guildHealthBar.gameObject.SetActive(false);
			}
		}
	}

	private bool ShouldAlwaysShowBars() {
		// Owners that are not a MobileInstance always report true.
		MobileInstance dynobj = this.Owner as MobileInstance;
		if (dynobj == null) {
			return true;
		}
		// True when the player is in combat and either there is no input controller or this object
		// is the current target, or whenever all names are being shown.
		if ((InputController.Instance == null || InputController.Instance.CurrentTarget == dynobj) && GameObjectSingleton<ApplicationController>.Instance.Player.IsInCombatMode() || ShowAllNamesFeature.IsShowingNames) {
			return true;
		}
		return IsDamagedPartyMember(dynobj);
	}

	private bool IsDamagedPartyMember(MobileInstance mobile) {
		// Requires a Health entry in StatValues, since the indexer is used without a ContainsKey
		// check.
		return GameObjectSingleton<ApplicationController>.Instance.Player.GroupMembers.Contains(mobile.ObjectId) && mobile.StatValues["Health"].CurrentValue != mobile.StatValues["Health"].MaxValue;
	}
}
