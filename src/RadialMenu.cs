/*
 * Shows a menu at a target's screen position or at the mouse, fading and scaling it in, and fades
 * it out after c_HideDelay seconds or once the mouse is more than c_RangeCheckDistance from its
 * centre. For a target menu, Show asks the game client for options, and Populate later fills the
 * option labels. A click sends a custom-menu response or a "use" script command, then Hide starts
 * the fade-out, and TweenFinished deactivates the object when that tween ends.
 */
using UnityEngine;

public class RadialMenu : MonoBehaviour
{
	public GameObject[] Options;

	/// <summary>
	/// Radius in screen pixels, compared against the mouse's distance from the menu's position.
	/// </summary>
	public double c_RangeCheckDistance = 200;

	public static readonly float c_HideDelay = 3;

	/// <summary>
	/// Set while the fade-out runs; it blocks clicks and repeated hides, and Show or TweenFinished
	/// clears it.
	/// </summary>
	bool m_HideInProgress;
	float m_TimeToHeid;
	bool m_ShowingCustomMenu = false;
	DynamicObject m_MenuTarget;

    ulong m_CustomMenuID;
    string m_CustomMenuRequester;
    string m_CustomMenuID2;

	public bool MouseIsInside ()
	{
		if (!gameObject.activeSelf)
		{
			return false;
		}

		float scalingFactor = ApplicationController.Instance.GameUI.ELJOJNKBAGO;
		// Divides by scalingFactor to turn the UI position back into screen pixels; Screen.height
		// is added to y because the stored y is negative, measured down from the top edge.
		float px = Input.mousePosition.x - (transform.localPosition.x / scalingFactor);

		float py = Input.mousePosition.y - ((transform.localPosition.y / scalingFactor) + Screen.height);

		if (System.Math.Sqrt (px * px + py * py) < c_RangeCheckDistance)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	UILabel GetOptionLabel (GameObject go)
	{
		return go.GetComponentInChildren<UILabel> ();
	}

	public void ShowAtTargetLoc (DynamicObject target)
	{
		Vector3 screenPos = Camera.main.WorldToScreenPoint (target.transform.position);

		float scalingFactor = ApplicationController.Instance.GameUI.ELJOJNKBAGO;
		// Turns screen pixels into UI coordinates: with height 1080, screen y 780 and factor 1, y
		// becomes -300, 300 below the top.
		transform.localPosition = new Vector3 (screenPos.x * scalingFactor, -(Screen.height - screenPos.y) * scalingFactor, transform.localPosition.z);

        m_ShowingCustomMenu = false;
        m_MenuTarget = target;

        Show();
	}

	public void ShowAtMouseLoc (DynamicObject menuTarget)
	{
		float scalingFactor = ApplicationController.Instance.GameUI.ELJOJNKBAGO;
		transform.localPosition = new Vector3 (Input.mousePosition.x * scalingFactor, -(Screen.height - Input.mousePosition.y) * scalingFactor, transform.localPosition.z);

        m_ShowingCustomMenu = false;
        m_MenuTarget = menuTarget;

        Show();
	}

    public void ShowAtMouseLocCustom(ulong contextMenuID, string requester, string contextMenuID2)
    {
        float scalingFactor = ApplicationController.Instance.GameUI.ELJOJNKBAGO;
        transform.localPosition = new Vector3(Input.mousePosition.x * scalingFactor, -(Screen.height - Input.mousePosition.y) * scalingFactor, transform.localPosition.z);

        m_ShowingCustomMenu = true;
        m_MenuTarget = null;
        m_CustomMenuID = contextMenuID;
        m_CustomMenuRequester = requester;
        m_CustomMenuID2 = contextMenuID2;

        Show();
    }

	public void Show ()
	{
		// Only a non-custom menu with a target asks the server for its options.
		if(!m_ShowingCustomMenu && m_MenuTarget != null)
			ApplicationController.Instance.GameClient.SendRequestContextMenu (m_MenuTarget.ObjectId);

        Tooltip.ShowText("", "");

        m_HideInProgress = false;

		// Deadline that Update checks; each Show resets it.
		m_TimeToHeid = m_TimeToHeid = Time.time + c_HideDelay;

		gameObject.SetActive (true);

		// Every option starts hidden; Populate turns on one per string it receives.
		foreach (GameObject thisOption in Options)
		{
			thisOption.SetActive (false);
		}

		TweenAlpha aTween = GetComponent<TweenAlpha>();
		aTween.from = 0.0f;
		aTween.to = 1.0f;
		aTween.Reset();
		aTween.Play(true);

		TweenScale sTween = GetComponent<TweenScale>();
		sTween.from = new Vector3(0.5f, 0.5f, 0.5f);
		sTween.to = new Vector3(1.0f, 1.0f, 1.0f);
		sTween.Reset();
		sTween.Play (true);
	}

	public void Update ()
	{
		if (Time.time > m_TimeToHeid)
		{
			Hide ();
		}

		float scalingFactor = ApplicationController.Instance.GameUI.ELJOJNKBAGO;

		float px = Input.mousePosition.x - (transform.localPosition.x / scalingFactor);

		float py = Input.mousePosition.y - ((transform.localPosition.y / scalingFactor) + Screen.height);

		// Runs every frame while active; Hide ignores calls once a fade-out has started.
		if (System.Math.Sqrt (px * px + py * py) > c_RangeCheckDistance)
		{
			Hide ();
		}
	}

	public void Hide ()
	{
		// Skipping when inactive or already fading keeps per-frame calls from restarting the
		// tween.
		if (gameObject.activeInHierarchy && !m_HideInProgress)
		{
			m_HideInProgress = true;

			TweenAlpha aTween = GetComponent<TweenAlpha>();
			aTween.from = 1.0f;
			aTween.to = 0.0f;
			aTween.Reset();
			aTween.Play(true);

			TweenScale sTween = GetComponent<TweenScale>();
			sTween.from = new Vector3(1.0f, 1.0f, 1.0f);
			sTween.to = new Vector3(0.5f, 0.5f, 0.5f);
			sTween.Reset();
			sTween.Play (true);
		}
	}

	public void Populate (string[] activeOptions)
	{
		int activeOptionCount = 0;

		foreach (string thisString in activeOptions)
		{
			// Strings beyond Options.Length are dropped, and options past the last string stay
			// hidden.
			if (activeOptionCount < Options.Length)
			{
				Options[activeOptionCount].SetActive(true);
				GetOptionLabel(Options[activeOptionCount]).text = thisString;
			}
			activeOptionCount++;
		}
	}

	public bool IsOpen
	{
		get
		{
			return gameObject.activeInHierarchy && !m_HideInProgress;
		}
	}

	public ulong TargetObjectId
	{
		get
		{
			if (m_MenuTarget != null)
			{
				return m_MenuTarget.ObjectId;
			}
			// Returns 0 when there is no target, as with a custom menu.
			return 0;
		}
	}

	void OptionClicked (GameObject go)
	{
		if (!m_HideInProgress)
		{
			UILabel optionLabel = GetOptionLabel (go);

			string cleanedOption = optionLabel.text;


			if (m_ShowingCustomMenu)
			{
				ApplicationController.Instance.GameClient.SendCustomContextMenuResponse(m_CustomMenuID, m_CustomMenuRequester, cleanedOption);
			}
			else
			{
				// Builds a command such as "use 42 Open" from the target's ObjectId and the
				// clicked label.
				ApplicationController.Instance.GameClient.SendScriptCommand("use " + m_MenuTarget.ObjectId + " " + cleanedOption);
			}

			Hide ();
		}
	}

	void OnMouseEnter (GameObject go)
	{
	}

	void OnMouseExit (GameObject go)
	{
	}

	void TweenFinished (UITweener tweenee)
	{
		// Called when either tween ends; only after a fade-out does it deactivate the object and
		// clear the flag.
		if (m_HideInProgress)
		{
			gameObject.SetActive(false);
			m_HideInProgress = false;
		}
	}
}
