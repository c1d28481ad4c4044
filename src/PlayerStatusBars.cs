using UnityEngine;

public class PlayerStatusBars : MonoBehaviour
{
	/// <summary>
	/// Looks up children named HealthBar, ManaBar and StaminaBar under this object, each with a
	/// Label child, so those hierarchy names must match. It caches their sliders and labels once
	/// for Update to reuse.
	/// </summary>
	private void Start()
	{
		this.healthBar = (base.transform.Find("HealthBar").GetComponent<UISlider>() as UISlider);
		this.healthBar.gameObject.SetActive(true);
		this.manaBar = (base.transform.Find("ManaBar").GetComponent<UISlider>() as UISlider);
		this.manaBar.gameObject.SetActive(true);
		this.staminaBar = (base.transform.Find("StaminaBar").GetComponent<UISlider>() as UISlider);
		this.staminaBar.gameObject.SetActive(true);
		this.healthLabel = (this.healthBar.transform.Find("Label").GetComponent<UILabel>() as UILabel);
		this.manaLabel = (this.manaBar.transform.Find("Label").GetComponent<UILabel>() as UILabel);
		this.staminaLabel = (this.staminaBar.transform.Find("Label").GetComponent<UILabel>() as UILabel);
	}

	/// <summary>
	/// Runs each frame and redraws all three bars from the current player's stats. It does nothing
	/// when there is no player, and skips a stat whose key is missing without touching its bar.
	/// </summary>
	private void Update()
	{
		LocalPlayer player = GameObjectSingleton<ApplicationController>.Instance.Player;
		if (player)
		{
			if (this.healthBar != null && player.StatValues.ContainsKey("Health"))
			{
				float value = 0f;
				// A zero MaxValue leaves the slider empty instead of dividing by zero.
				if (player.StatValues["Health"].MaxValue != 0.0)
				{
					// Example: CurrentValue 75, MaxValue 200 gives 0.375, so the slider shows 37.5% full.
					value = (float)(player.StatValues["Health"].CurrentValue / player.StatValues["Health"].MaxValue);
				}
				this.healthBar.value = value;
				if (this.healthLabel != null)
				{
					// The label shows the current value rounded down, so 74.9 displays as "74".
					this.healthLabel.text = Mathf.Floor((float)player.StatValues["Health"].CurrentValue).ToString();
				}
			}
			if (this.manaBar != null && player.StatValues.ContainsKey("Mana"))
			{
				float value2 = 0f;
				if (player.StatValues["Mana"].MaxValue != 0.0)
				{
					// Same fraction as health, e.g. 30 of 120 gives 0.25.
					value2 = (float)(player.StatValues["Mana"].CurrentValue / player.StatValues["Mana"].MaxValue);
				}
				this.manaBar.value = value2;
				if (this.manaLabel != null)
				{
					this.manaLabel.text = Mathf.Floor((float)player.StatValues["Mana"].CurrentValue).ToString();
				}
			}
			if (this.staminaBar != null && player.StatValues.ContainsKey("Stamina"))
			{
				float value3 = 0f;
				if (player.StatValues["Stamina"].MaxValue != 0.0)
				{
					value3 = (float)(player.StatValues["Stamina"].CurrentValue / player.StatValues["Stamina"].MaxValue);
				}
				this.staminaBar.value = value3;
				if (this.staminaLabel != null)
				{
					// Stamina follows the same rule, so 12.6 displays as "12".
					this.staminaLabel.text = Mathf.Floor((float)player.StatValues["Stamina"].CurrentValue).ToString();
				}
			}
		}
	}

	/// <summary>
	/// Set once in Start; Update null-checks each field before use.
	/// </summary>
	private UISlider healthBar;

	private UISlider manaBar;

	private UISlider staminaBar;

	private UILabel healthLabel;

	private UILabel manaLabel;

	private UILabel staminaLabel;
}
