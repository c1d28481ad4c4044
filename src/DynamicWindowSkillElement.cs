/*
 * Shows one skill of a mobile as a row in a UI list, with its name, its current value, a value
 * bar, an XP bar and an XP percentage. Initialize must run first: it stores the skill and its
 * owner, caches the child widgets, sets their draw depths and calls Update to fill them in. Update
 * rebuilds the display from the owner's stat block for this skill. The mouse handlers send skill
 * commands to the game client and show or clear the tooltip.
 */
using UnityEngine;

public class DynamicWindowSkillElement : MonoBehaviour
{
    private string m_skillName;
    private MobileInstance m_ownerMobileInstance;
    private string m_skillIconAtlas;
    private bool m_isEnable;
    private UILabel m_skillNameLabel;
    private UILabel m_skillValueLabel;
    private UISlider m_skillValueBar;
    private UISlider m_skillXpBar;
    private UILabel m_skillXpValueLabel;

    private void HandleMouseOut(GameObject go)
    {
        Tooltip.ShowText("", "", null);
    }

    public 
      DynamicWindowSkillElement()
    {
    }

    public bool IsEnabled
    {
        get
        {
            // An element counts as enabled while its "Disabled" child object is inactive. If Find
            // returns null, reading gameObject throws.
            return !transform.Find("Disabled").gameObject.activeSelf;
        }
    }

    /// <summary>
    /// The depth offsets stack the widgets: with depth 10 the background draws at 10, the name and
    /// bar foregrounds at 11, the frame at 12 and the value text at 13, so the number sits above
    /// the frame.
    /// </summary>
    public void Initialize(
      MobileInstance ownerMobileInstance,
      string skillName,
      int depth)
    {
        m_skillName = skillName;
        m_ownerMobileInstance = ownerMobileInstance;
        m_skillNameLabel = transform.Find("SkillName").GetComponent<UILabel>();
        if (m_skillNameLabel != null)
        {
            string name = DestructibleInstance.StaticSkillInfo[m_skillName].SkillName;
            m_skillNameLabel.text = name;
            m_skillNameLabel.depth = depth + 1;
        }
        m_skillValueLabel = transform.Find("SkillValue").GetComponent<UILabel>();
        m_skillValueLabel.depth = depth + 3;
        m_skillValueBar = transform.Find("ValueBar").GetComponent<UISlider>();
        m_skillValueBar.transform.Find("Foreground").GetComponent<UISprite>().depth = depth + 1;
        m_skillXpBar = transform.Find("XpBar").GetComponent<UISlider>();
        m_skillXpBar.transform.Find("Foreground").GetComponent<UISprite>().depth = depth + 1;
        m_skillXpValueLabel = transform.Find("ExpValueLabel").GetComponent<UILabel>();
        transform.Find("SkillItemBG").GetComponent<UISprite>().depth = depth;
        transform.Find("Frame").GetComponent<UISprite>().depth = depth + 2;
        // Fills the widgets straight away so the row never shows unset values.
        Update();
    }

    private void HandleMouseClick(GameObject go)
    {
        if (m_skillName == null)
        {
            return;
        }
        // In NGUI, a touch ID of -1 is the left mouse button and -2 is the right one. The command
        // text is the verb, the skill name and the owner's object ID, separated by spaces.
        if (UICamera.currentTouchID == -1)
        {
            GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("useskill " + m_skillName + " " + m_ownerMobileInstance.ObjectId.ToString(), 0ul);
            return;
        }
        if (UICamera.currentTouchID == -2)
        {
            GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("altuseskill " + m_skillName + " " + m_ownerMobileInstance.ObjectId.ToString(), 0ul);
        }
    }

    public void Update()
    {
        DestructibleInstance.StatBlock mSkillValue = null;
        // A null owner or a missing skill entry falls through to the reset below.
        if (m_ownerMobileInstance != null && m_ownerMobileInstance.SkillValues.TryGetValue(m_skillName, out mSkillValue))
        {
            if (mSkillValue.Agility > 0.0)
            {
                m_skillValueLabel.text = ((int)mSkillValue.Strength).ToString();
            }
            else
            {
                m_skillValueLabel.text = "";
            }
            double num = 0.0;
            if (mSkillValue.Agility > 0.0)
            {
                // For example, Strength 45 and Agility 100 give the label "45" and a bar of 0.45.
                num = mSkillValue.Strength / mSkillValue.Agility;
            }
            m_skillValueBar.value = (float)num;
            double num2 = 0.0;
            if (mSkillValue.Stamina > 0.0)
            {
                // For example, Intellect 30 and Stamina 120 give 0.25, shown as "25%". The int
                // cast truncates, so 0.999 shows as "99%".
                num2 = mSkillValue.Intellect / mSkillValue.Stamina;
            }
            m_skillXpBar.value = (float)num2;
            m_skillXpValueLabel.text = ((int)(num2 * 100.0)).ToString() + "%";
            return;
        }
        m_skillValueLabel.text = "";
        m_skillValueBar.value = 0.0f;
        m_skillXpBar.value = 0.0f;
    }

    private void HandleMouseOver(GameObject go)
    {
        if (m_skillName == null)
        {
            return;
        }
        string type = DestructibleInstance.StaticSkillInfo[m_skillName].SkillDescription;
        // The tooltip is shown only for skills with a non-empty description.
        if (type != null && type != "")
        {
            string name = DestructibleInstance.StaticSkillInfo[m_skillName].SkillName;
            string text = "";
            if (!IsEnabled)
            {
                // The [FF0000]...[-] tags are NGUI colour markup.
                text = " [FF0000](You lack basic knowledge of this skill)[-]";
            }
            Tooltip.ShowText("[F7FE2E]" + name + ":[-] " + type + text, "Skill", new Tooltip.TooltipHint[]
            {
                Tooltip.TooltipHint.MouseHint(0, "Select Skill (see abilities)"),
                Tooltip.TooltipHint.MouseHint(1, "Options (Lock/Unlock/Reset)")
            });
        }
    }
}
