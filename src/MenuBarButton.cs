/*
 * Connects menu bar buttons to shared toggle actions for game windows. The static constructor maps
 * button names to actions. CurrentAction looks up each button's action from its ActionName, or
 * from its GameObject name when ActionName is empty. Mouse handlers use that action for the
 * tooltip, hover sound and click. Update keeps each assigned button object's visibility and
 * highlight matched to the action every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MenuBarButton : MonoBehaviour
{
    /// <summary>
    /// Built once by the static constructor and shared by every instance, so buttons with the same
    /// key drive the same action object.
    /// </summary>
    public static Dictionary<string, ToggleAction> NameMapping;
    
    public string ActionName;

    public UIImageButton ButtonObj;

    public UIButtonScale ButtonScaleObj;

    public UISprite NotificationIcon;

    private FMODUISound sound;

    private void Start()
    {
        // Hover sound comes from the parent object; if the parent has no FMODUISound this stays
        // null, which OnMouseEnter checks.
        sound = base.gameObject.transform.parent.GetComponent<FMODUISound>();
    }

    static MenuBarButton()
    {
        var dict = new Dictionary<string, ToggleAction>(); 

        // Dictionary.Add throws on a duplicate key, so each key here must be distinct.
        dict.Add("CharacterButton", new CharacterWindowAction());
        dict.Add("AbilityButton", new AbilityWindowAction());
        dict.Add("BackpackButton", new BackpackToggleAction());
        dict.Add("GodButton", new ToggleGodWindowCommand());
        dict.Add("MapButton", new MapWindowAction());
        dict.Add("ProfessionButton", new ToggleProfessionWindowCommand());
        dict.Add("SkillButton", new SkillWindowAction());
        dict.Add("GuildButton", new GuildWindowToggleAction());
        dict.Add("AllegianceButton", new AllegianceWindowToggle());
        dict.Add("AchievementButton", new AchievementWindowAction());
        dict.Add("FriendButton", new FriendWindowToggleAction());
        dict.Add("ShopButton", new ShopWindowToggleAction());
        dict.Add("ChallengeButton", new SeasonsWindowToggle());

        NameMapping = dict;
    }

    /// <summary>
    /// Resolved afresh on every access; a name missing from NameMapping yields null, and every
    /// handler then does nothing.
    /// </summary>
    private ToggleAction CurrentAction
    {
        get
        {
            var name = this.ActionName;
            
            if (name == null || name == "")
            {
                name = this.gameObject.name;
            }
            
            if (NameMapping.ContainsKey(name))
            {
                return NameMapping[name];
            }

            return null;
        }
    }

	public void OnMouseEnter()
	{
        if (CurrentAction != null)
		{
            // Disabled actions, or ones with a null or empty label, show no tooltip and play no
            // sound.
            if (CurrentAction.IsEnabled && CurrentAction.Label != null && CurrentAction.Label != "")
			{
				if ((UnityEngine.Object)sound != (UnityEngine.Object)null)
				{
					sound.OnMouseHover();
				}
                Tooltip.ShowText(CurrentAction.Label, "", null);
			}
        }
	}

    public void OnMouseExit()
    {
        Tooltip.ShowText("", "", null);
    }


    public void OnMouseClick()
    {
        if (CurrentAction != null)
        {
            // Execute runs only when IsHoldable is true; otherwise a click has no effect.
            if (CurrentAction.IsHoldable)
            {
                CurrentAction.Execute();
            }
        }
    }

	private void Update()
	{
		// Visibility follows IsEnabled: an action that becomes disabled hides its button on the
		// next frame, and it reappears once enabled.
		if (CurrentAction != null && (UnityEngine.Object)ButtonObj != (UnityEngine.Object)null)
		{
			if (ButtonObj.gameObject.activeInHierarchy && !CurrentAction.IsEnabled)
			{
                ButtonObj.gameObject.SetActive(false);
			}
			else if (!ButtonObj.gameObject.activeInHierarchy && CurrentAction.IsEnabled)
			{
				ButtonObj.gameObject.SetActive(true);
			}
			// Highlight is only written while the object is active, so a hidden button keeps its
			// last value.
			if (ButtonObj.gameObject.activeInHierarchy)
			{
				ButtonObj.Highlight = CurrentAction.IsWindowOpen;
			}
		}
		// Same sync for the scale object, independent of ButtonObj; either, both or neither may be
		// assigned.
		if (CurrentAction != null && (UnityEngine.Object)ButtonScaleObj != (UnityEngine.Object)null)
		{
			if (ButtonScaleObj.gameObject.activeInHierarchy && !CurrentAction.IsEnabled)
			{
                ButtonScaleObj.gameObject.SetActive(false);
			}
			else if (!ButtonScaleObj.gameObject.activeInHierarchy && CurrentAction.IsEnabled)
			{
				ButtonScaleObj.gameObject.SetActive(true);
			}
			if (ButtonScaleObj.gameObject.activeInHierarchy)
			{
				ButtonScaleObj.Highlight = CurrentAction.IsWindowOpen;
			}
		}
	}
}
