/*
 * Runs one skill row in a dynamic window. The row has a cap slider, a bar for the current level
 * and a bar for the achieved level, all measured against the Agility value the local player holds
 * for the named skill. Initialize resizes the child widgets, colliders, label and tick marks when
 * given a non-default width, then offsets depths and sets the starting slider and bar values.
 * Update redraws the "level/cap" label and the level bar, and OnThumb reports a changed cap
 * through the owning window when the thumb is released.
 */
using System.Collections.Generic;
using UnityEngine;

public class DynamicWindowSkillSlider : MonoBehaviour
{
	public UISlider CapSlider;
	public UILabel SkillLevelLabel;
	public Transform SkillLevelBar;
	public Transform AchievedLevelBar;

	private const float DefaultWidth = 580f;
	private const float DefaultBarWidth = 350f;

	private float currentValue;
	private DynamicWindow dynamicWindow;

	public void Initialize
		(float x
		, float y
		, float width
		, string skillName
		, int depthOffset
		, float cap
		, float achieved
		, DynamicWindow window
		)
	{
        dynamicWindow = window;

        // A width of zero falls back to 580, which makes the delta zero and leaves the prefab
        // layout untouched.
        if (width == 0f) width = DefaultWidth;
        float widthDelta = width - DefaultWidth;

        if (widthDelta != 0f) {
            Transform barBackground = transform.Find("BarBG");
            Transform capSliderTransform = transform.Find("CapSlider");
            BoxCollider sliderCollider = capSliderTransform.GetComponent<BoxCollider>();
            Component foreground = transform.Find("CapSlider/FG");
            Transform thumb = transform.Find("CapSlider/Thumb");

            float oldBarWidth = SkillLevelBar.GetComponent<UISprite>().width;

            SkillLevelBar.GetComponent<UISprite>().width = SkillLevelBar.GetComponent<UISprite>().width + (int)widthDelta;
            AchievedLevelBar.GetComponent<UISprite>().width += (int)widthDelta;
            barBackground.GetComponent<UISprite>().width += (int)widthDelta;
            foreground.GetComponent<UIWidget>().width += (int)widthDelta;
            sliderCollider.size = new Vector3(sliderCollider.size.x + widthDelta, sliderCollider.size.y, sliderCollider.size.z);
            sliderCollider = foreground.GetComponent<BoxCollider>();
            sliderCollider.size = new Vector3(sliderCollider.size.x + widthDelta, sliderCollider.size.y, sliderCollider.size.z);

            Transform levelLabel = transform.Find("SkillLevelLabel");
            levelLabel.localPosition = new Vector3(levelLabel.localPosition.x + widthDelta, levelLabel.localPosition.y, levelLabel.localPosition.z);

            capSliderTransform.localPosition = new Vector3(capSliderTransform.localPosition.x + widthDelta / 2, capSliderTransform.localPosition.y, capSliderTransform.localPosition.z);

            // The ratio of old to new bar width spreads the ticks out. For example, growing a
            // 350-wide bar by 100 gives 350/450 ≈ 0.778, and dividing each tick x by it moves the
            // tick out by 450/350.
            float scale = oldBarWidth / (oldBarWidth + widthDelta);
            foreach (Transform tick in transform.Find("Ticks"))
            {
                tick.localPosition = new Vector3(tick.localPosition.x / scale, tick.localPosition.y, tick.localPosition.z);
            }
            // Later level and achieved bar widths are computed from barWidth, so it has to grow by
            // the same delta as the sprites.
            barWidth += widthDelta;
        }

        // The thumb press handler is attached for every width, so the cap is reported on release.
        transform.Find("CapSlider/Thumb").GetComponent<UIEventListener>().onPress += OnThumb;
        
        skillname = skillName;
        gameObject.SetActive(true);
        // Each child sprite and label is raised by the same offset, so their draw order relative
        // to one another stays the same.
        foreach (UISprite sprite in gameObject.GetComponentsInChildren<UISprite>()) sprite.depth += depthOffset;
        foreach (UILabel label in gameObject.GetComponentsInChildren<UILabel>()) label.depth = label.depth + depthOffset;

        DestructibleInstance.StatBlock skill = GetSkillData();
        if (skill != null)
        {
            // The slider holds the cap as a fraction of Agility, clamped to at most 1. For
            // example, a cap of 30 against Agility 50 gives 0.6, and Agility 0 gives 0 rather than
            // dividing by zero.
            float cappedValue = Mathf.Min((float)skill.Agility, cap);
            float ratio = skill.Agility != 0 ? cappedValue / (float)skill.Agility : 0;
            CapSlider.value = currentValue = ratio;
            // With achieved 25, Agility 50 and a bar width of 350, the width is 175. Any amount at
            // or above Agility fills the bar.
            AchievedLevelBar.GetComponent<UISprite>().width = (int)(Mathf.Min(achieved / (float)skill.Agility, 1) * barWidth);
        }

        // Because previousLevel starts at float.MaxValue, this first call always draws the label
        // and the level bar.
        Update();
	}
	
	private DestructibleInstance.StatBlock GetSkillData()
	{
        DestructibleInstance.StatBlock skill = null;
        LocalPlayer player = GameObjectSingleton<ApplicationController>.Instance.Player;
        if (player != null && player.SkillValues.TryGetValue(skillname, out skill))
            return skill;
        return null;
	}

	private void Update()
	{
        DestructibleInstance.StatBlock currentSkill = GetSkillData();
        if (currentSkill != null)
        {
            // Redrawing happens only while the thumb is dragged or when Strength differs from the
            // last drawn level.
            if (CapSlider.isDragging || currentSkill.Strength != previousLevel)
            {
				float tresh = CapSlider.value * (float)currentSkill.Agility;
				// The cap in the label is rounded down. For example, 0.6 of Agility 47 is 28.2 and
				// shows as 28.
				string textresh = Mathf.Floor(tresh).ToString();
                string showed = currentSkill.Strength.ToString() + "/" + textresh;
                SkillLevelLabel.text = showed;
					
                SkillLevelBar.GetComponent<UISprite>().width = (int)(Mathf.Min((float)currentSkill.Strength / (float)currentSkill.Agility, 1) * barWidth);
                previousLevel = (float)currentSkill.Strength;
            }
        }
	}
	
	public void OnThumb(GameObject sender, bool pressed)
	{
        float tresh = CapSlider.value;
        // A response is sent only on release, and only when the value differs from the one set in
        // Initialize.
        if (!pressed && tresh != this.currentValue)
        {
            DestructibleInstance.StatBlock skill;
            if (GameObjectSingleton<ApplicationController>.Instance.Player != null && GameObjectSingleton<ApplicationController>.Instance.Player.SkillValues.TryGetValue(skillname, out skill))
                dynamicWindow.SendWindowResponse("SkillSlider|" + skillname, new KeyValuePair<string, string>[] { new KeyValuePair<string, string>("SliderValue", (tresh * skill.Agility).ToString()) });
        }
	}
	
	private string skillname = "";
	
	private float previousLevel = float.MaxValue;

	private float barWidth = DefaultBarWidth;
}
