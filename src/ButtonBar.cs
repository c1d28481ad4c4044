/*
 * Drives a menu button bar that slides between two positions through one position tween, plays a
 * UI sound on each toggle and saves its state in player preferences. Achievement notifications
 * move the tween's end x and show an icon on the achievement button, and TweenFinished puts the
 * end x back to CollapsedX.
 */
using UnityEngine;

/// <summary>
/// Represents the button bar in the menu and its functionality.
/// </summary>
public class ButtonBar : MonoBehaviour
{
	/// <summary>
	/// Initializes a new instance of the <see cref="T:ButtonBar"/> class.
	/// </summary>
	public ButtonBar()
	{
	}

	/// <summary>
	/// Start sets this to the instance that started most recently.
	/// </summary>
	public static ButtonBar Instance;

	public TweenPosition ExpandTween;

	public int CollapsedX = 348;

	public int AchievementX = 298;

	private bool collapsed = true;

	private bool togglingNotification;

	private FMODUISound cuiSound;

	public MenuBarButton AchievementButton;

	public void Start()
	{
		ButtonBar.Instance = this;
		this.cuiSound = base.gameObject.GetComponent<FMODUISound>();
		// At start, the state changes only when the stored value is 0. A missing key or any other
		// value keeps the default.
		bool flag = !PlayerPrefs.HasKey("ButtonBarExpanded");
		if (!flag)
		{
			bool flag2 = PlayerPrefs.GetInt("ButtonBarExpanded") == 0;
			if (flag2)
			{
				this.SetExpanded(false);
			}
		}
	}

	/// <summary>
	/// Sets the collapse state of the button bar.
	/// </summary>
	/// <param name="expanded">Collapse if set to <c>true</c>.</param>
	public void SetExpanded(bool expanded)
	{
		this.ExpandTween.enabled = true;
		// The branch follows the current field, not the argument. When the field is true the tween
		// plays forward, otherwise in reverse, and the argument is stored only afterward.
		bool flag = this.collapsed;
		if (flag)
		{
			this.cuiSound.OnWindowClose();
			bool flag2 = this.togglingNotification;
			if (flag2)
			{
				this.ExpandTween.to.x = (float)this.AchievementX;
			}
			this.ExpandTween.PlayForward();
		}
		else
		{
			this.cuiSound.OnMouseClick();
			this.ExpandTween.PlayReverse();
		}
		this.collapsed = expanded;
	}

	public void CollapseButtonClicked(GameObject obj)
	{
		this.SetExpanded(!this.collapsed);
		// Saves 1 when the field is true after the toggle, and Start reads this value back.
		PlayerPrefs.SetInt("ButtonBarExpanded", this.collapsed ? 1 : 0);
	}

	public void AddAchievementNotification()
	{
		// The end x moves only on the first notification and only while the field is false.
		bool flag = !this.togglingNotification && !this.collapsed;
		if (flag)
		{
			this.ExpandTween.to.x = (float)this.AchievementX;
			this.ExpandTween.PlayForward();
		}
		this.AchievementButton.NotificationIcon.gameObject.SetActive(true);
		this.togglingNotification = true;
	}

	public void ClearAchievementNotification()
	{
		bool flag = this.togglingNotification && !this.collapsed;
		if (flag)
		{
			this.ExpandTween.to.x = (float)this.CollapsedX;
			this.ExpandTween.PlayForward();
		}
		this.AchievementButton.NotificationIcon.gameObject.SetActive(false);
		this.togglingNotification = false;
	}

	public void TweenFinished()
	{
		// The next forward play ends at CollapsedX unless a notification moves the end x again.
		this.ExpandTween.to.x = (float)this.CollapsedX;
	}
}
