/*
 * Shows a tracked mobile's health, mana and stamina as slider fractions, looking the mobile up by
 * id every frame. Initialize activates the widget and stores the id. Update greys the bars'
 * sprites when the mobile can't be found and turns them white when it returns, using colorMode so
 * sprites are recolored only on a change. Mouse-up is passed to the mobile while it exists.
 */
using UnityEngine;

public class DynamicWindowTargetWidget : MonoBehaviour
{
	public UISlider healthBar;

	public UISlider manaBar;

	public UISlider staminaBar;

	[HideInInspector]
	public MobileInstance mobileRef;

	private ulong targetId;

	/// <summary>
	/// True while the bar sprites are white; starting true lets the first missing-target frame grey
	/// them.
	/// </summary>
	private bool colorMode = true;

	public string label;

	private bool canCompare;

	private bool canInspect;

	private bool isNPC;

	public void Update()
	{
		// Looked up every frame, so a target that is no longer known to the manager turns into
		// null here.
		this.mobileRef = ClientObjectManager.Instance.GetMobileObjectById(this.targetId);
		if (this.mobileRef == null && this.colorMode)
		{
			foreach (UISprite sprite in this.healthBar.GetComponentsInChildren<UISprite>())
			{
				sprite.color = new Color(0.3f, 0.3f, 0.3f);
			}
			foreach (UISprite sprite in this.staminaBar.GetComponentsInChildren<UISprite>())
			{
				sprite.color = new Color(0.3f, 0.3f, 0.3f);
			}
			foreach (UISprite sprite in this.manaBar.GetComponentsInChildren<UISprite>())
			{
				sprite.color = new Color(0.3f, 0.3f, 0.3f);
			}
			this.colorMode = false;
		}
		else if (this.mobileRef != null && !this.colorMode)
		{
			foreach (UISprite sprite in this.healthBar.GetComponentsInChildren<UISprite>())
			{
				sprite.color = Color.white;
			}
			foreach (UISprite sprite in this.staminaBar.GetComponentsInChildren<UISprite>())
			{
				sprite.color = Color.white;
			}
			foreach (UISprite sprite in this.manaBar.GetComponentsInChildren<UISprite>())
			{
				sprite.color = Color.white;
			}
			this.colorMode = true;
		}
		if (this.healthBar != null && this.mobileRef != null)
		{
			float num = 0f;
			// num and num2 are not reset between stats, so a stat missing from StatValues keeps
			// the previous stat's values.
			float num2 = 0f;
			if (this.mobileRef.StatValues.ContainsKey("Health"))
			{
				num = (float)this.mobileRef.StatValues["Health"].CurrentValue;
				num2 = (float)this.mobileRef.StatValues["Health"].MaxValue;
			}
			float value = 0f;
			// A zero maximum yields an empty bar rather than dividing; 30 of 120 gives 0.25.
			if (num2 != 0f)
			{
				value = num / num2;
			}
			this.healthBar.value = value;
			if (this.mobileRef.StatValues.ContainsKey("Mana"))
			{
				num = (float)this.mobileRef.StatValues["Mana"].CurrentValue;
				num2 = (float)this.mobileRef.StatValues["Mana"].MaxValue;
			}
			value = 0f;
			if (num2 != 0f)
			{
				value = num / num2;
			}
			this.manaBar.value = value;
			if (this.mobileRef.StatValues.ContainsKey("Stamina"))
			{
				num = (float)this.mobileRef.StatValues["Stamina"].CurrentValue;
				num2 = (float)this.mobileRef.StatValues["Stamina"].MaxValue;
			}
			value = 0f;
			if (num2 != 0f)
			{
				value = num / num2;
			}
			this.staminaBar.value = value;
		}
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	public void Initialize(ulong targetId, string label, bool canCompare, bool canInspect, bool isNPC)
	{
		base.gameObject.SetActive(true);
		this.targetId = targetId;
		DynamicObject dynamicObjectById = ClientObjectManager.Instance.GetDynamicObjectById(targetId);
		// A null lookup stays null, but an object that isn't a MobileInstance throws
		// InvalidCastException.
		this.mobileRef = (MobileInstance)dynamicObjectById;
		this.canCompare = canCompare;
		this.canInspect = canInspect;
		this.isNPC = isNPC;
	}

	private void OnMouseUp()
	{
		// Clicks on a target that has gone are ignored.
		if (this.mobileRef != null)
		{
			this.mobileRef.HandleMouseUp();
		}
	}
}
