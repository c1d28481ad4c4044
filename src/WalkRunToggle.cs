using UnityEngine;

// Token: 0x020004FB RID: 1275
public class WalkRunToggle : MonoBehaviour
{
	// Token: 0x04002B37 RID: 11063
	public GameObject WalkElement;

	// Token: 0x04002B38 RID: 11064
	public GameObject RunElement;

	// Token: 0x04002B39 RID: 11065
	public ToggleAction ToggleWalkRun = new ToggleWalkRunAction();

	// Token: 0x06002414 RID: 9236 RVA: 0x000EBE08 File Offset: 0x000EA008
	public void OnMouseClick()
	{
		// Execute runs before UpdateButton so the icons reflect the state after the toggle, not
		// before it.
		this.ToggleWalkRun.Execute();
		this.UpdateButton();
	}

	// Token: 0x06002415 RID: 9237 RVA: 0x000EBE1B File Offset: 0x000EA01B
	public void OnMouseEnter()
	{
		Tooltip.ShowText(this.ToggleWalkRun.Label, "ActionTooltip", null);
	}

	// Token: 0x06002416 RID: 9238 RVA: 0x000EBE2E File Offset: 0x000EA02E
	public void OnMouseExit()
	{
		// Empty text and style clear the tooltip shown on enter.
		Tooltip.ShowText("", "", null);
	}

	// Token: 0x06002417 RID: 9239 RVA: 0x000EBE41 File Offset: 0x000EA041
	public void Start()
	{
		this.UpdateButton();
	}

	// Token: 0x17000520 RID: 1312
	// (get) Token: 0x06002418 RID: 9240 RVA: 0x000EBE49 File Offset: 0x000EA049
	public bool IsWalking
	{
		get
		{
			// With no player, this reads as not walking, so the run icon is shown.
			return GameObjectSingleton<ApplicationController>.Instance.Player != null && GameObjectSingleton<ApplicationController>.Instance.Player.IsWalking;
		}
	}

	// Token: 0x06002419 RID: 9241 RVA: 0x000EBE6D File Offset: 0x000EA06D
	private void UpdateButton()
	{
		// Exactly one of the two icons is active at a time: the run icon while not walking, the
		// walk icon while walking.
		this.RunElement.SetActive(!this.IsWalking);
		this.WalkElement.SetActive(this.IsWalking);
	}
}
