/*
 * Shows chat and system text in two tabs as scrollable line widgets that fade out after a delay
 * unless the panel is locked, being typed in or hovered. OnChatArrived and SystemMessage insert at
 * the front of a list, so index 0 is always the newest, and then call UpdateChat. UpdateChat
 * measures each unmeasured message once, adds it to the current tab's line total and places the
 * line widgets starting at chatStartIndex. Update turns the scroll bar into chatStartIndex,
 * decides whether the panel is shown, and handles Enter, slash and arrow keys for sending and
 * recalling typed text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChatWindow : MonoBehaviour
{
	/// <summary>
	/// Ends every line tween and restamps existing messages with the current time, so old text
	/// starts a fresh fade window, then lays out the chat tab.
	/// </summary>
	private void Start()
	{
		this.ChatEntryInput.selectAllTextOnFocus = false;
		this.isLocked = false;
		this.LockSprite.CLHPCPBKBOI = "unlock";
		this.chatBackground = base.transform.Find("MainElements/ChatBG").GetComponent<UISprite>();
		this.chatBackground.gameObject.AddComponent<UIEventListener>().onScroll = new UIEventListener.BDBFFMCPDCA(this.OnScroll);
		int num = 0;
		this.lineTweens = new TweenAlpha[this.ChatLines.Length];
		foreach (GameObject obj in this.ChatLines)
		{
			this.lineTweens[num] = obj.GetComponent<TweenAlpha>();
			this.lineTweens[num].End();
			num++;
		}
		foreach (ChatMessage chatMessage in this.chatMessages)
		{
			chatMessage.Time = Time.time;
		}
		foreach (ChatMessage chatMessage2 in this.systemMessages)
		{
			chatMessage2.Time = Time.time;
		}
		this.ChatButton.PEJNPNDKKDG = true;
		this.UpdateChat(true);
	}

	private void Update()
	{
		if (this.focusInputNextFrame)
		{
			this.ChatEntryInput.AAEPEIGPBFP = true;
			this.focusInputNextFrame = false;
		}
		if (this.CurrentMessages.Count > 0)
		{
			// Lines that cannot fit are the scroll range. With 30 total lines and 10 widgets, num
			// is 20 and a KEJLIDGLCDP of 0.25 gives floor(0.75 * 20) = 15; at 1 the start is 0,
			// the newest line.
			int num = Math.Max(0, this.TotalLineCount - this.ChatLines.Length);
			int num2 = (int)Math.Floor((double)((1f - this.ScrollBar.KEJLIDGLCDP) * (float)num));
			if (num2 != this.chatStartIndex)
			{
				this.chatStartIndex = num2;
				this.UpdateChat(false);
			}
		}
		// Mouse hover and dragging only keep an already shown panel visible; locking or
		// ChatEntryInput.AAEPEIGPBFP can show it from hidden.
		bool flag = this.isLocked || this.ChatEntryInput.AAEPEIGPBFP || (this.isShown && (this.IsMouseOverPanel(Input.mousePosition) || this.ScrollBar.isDragging));
		// On becoming shown, all alphas are pinned at 1 and the tweens are stopped so nothing
		// keeps fading.
		if (flag && !this.isShown)
		{
			this.MainAlphaComp.KEJLIDGLCDP = 1f;
			this.MainAlphaComp.enabled = false;
			foreach (TweenAlpha tweenAlpha in this.lineTweens)
			{
				tweenAlpha.KEJLIDGLCDP = 1f;
				tweenAlpha.enabled = false;
			}
		}
		else if (!flag && this.isShown)
		{
			this.MainAlphaComp.KEJLIDGLCDP = 1f;
			this.MainAlphaComp.delay = 0f;
			this.MainAlphaComp.enabled = true;
			this.MainAlphaComp.Reset();
			// On hiding, the panel tween restarts at once while each line tween is reset by its
			// message's age.
			this.UpdateChatTweens();
		}
		this.isShown = flag;
		if ((Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.KeypadEnter)) && !DynamicWindowTextField.AnyWindowOpen)
		{
			if (this.ChatEntryInput.AAEPEIGPBFP)
			{
				string text = this.ChatEntryInput.KEJLIDGLCDP;
				if (text != "")
				{
					// Plain text goes to the selected channel: with Command "g", "hi" becomes "/g
					// hi". Text already starting with "/" is sent as typed.
					if (!text.StartsWith("/") && ChatChannelSelector.CurChannel != null && ChatChannelSelector.CurChannel.Command != "")
					{
						text = "/" + ChatChannelSelector.CurChannel.Command + " " + text;
					}
					GameObjectSingleton<ApplicationController>.Instance.GameClient.SendChat(text);
					// Only a repeat of the most recent entry is skipped, so older duplicates can
					// still appear in the history.
					if (!this.sentHistory.Any<string>() || text != this.sentHistory.First<string>())
					{
						this.sentHistory.Insert(0, text);
					}
					this.ChatEntryInput.KEJLIDGLCDP = "";
				}
				this.ChatEntryInput.AAEPEIGPBFP = false;
				// Back to slot 0, the empty entry, for the next recall.
				this.historyIndex = 0;
			}
			else
			{
				this.ChatEntryInput.AAEPEIGPBFP = true;
			}
		}
		else if (Input.GetKeyUp(KeyCode.Slash) && !this.ChatEntryInput.AAEPEIGPBFP)
		{
			// Prefills "/" only into an empty field so a typed draft is kept.
			if (this.ChatEntryInput.KEJLIDGLCDP == "")
			{
				this.ChatEntryInput.KEJLIDGLCDP = "/";
			}
			this.ChatEntryInput.AAEPEIGPBFP = true;
		}
		if (this.ChatEntryInput.AAEPEIGPBFP)
		{
			int num = Input.GetKeyUp(KeyCode.UpArrow) ? 1 : (Input.GetKeyUp(KeyCode.DownArrow) ? -1 : 0);
			if (num != 0)
			{
				// One extra slot stands for an empty field. The double modulo keeps the index
				// positive: with 2 entries, count is 3, and Down from 0 gives ((0 - 1) % 3 + 3) %
				// 3 = 2, the older entry, while Up from 0 gives 1, the newest.
				int count = this.sentHistory.Count + 1;
				this.historyIndex = ((this.historyIndex + num) % count + count) % count;
				if (this.historyIndex == 0)
				{
					this.ChatEntryInput.KEJLIDGLCDP = "";
					return;
				}
				this.ChatEntryInput.KEJLIDGLCDP = this.sentHistory[this.historyIndex - 1];
			}
		}
	}

	/// <summary>
	/// Scales the mouse by the UI factor and makes it relative to the window, then tests the
	/// background from the window origin and each button from its own local offset, using
	/// AJFFKOGEENE and NJNOBHMINPM as the extents.
	/// </summary>
	private bool IsMouseOverPanel(Vector3 mousePosition)
	{
		float uiScale = GameObjectSingleton<ApplicationController>.Instance.GameUI.ELJOJNKBAGO;
		float x = mousePosition.x * uiScale - base.transform.localPosition.x;
		float num = mousePosition.y * uiScale - base.transform.localPosition.y;
		UIWidget component = this.chatBackground.GetComponent<UIWidget>();
		if (x >= 0f && x < component.AJFFKOGEENE && num >= 0f && num < component.NJNOBHMINPM)
		{
			return true;
		}
		component = this.ChatButton.GetComponent<UIWidget>();
		if (x >= component.transform.localPosition.x && x < component.transform.localPosition.x + component.AJFFKOGEENE && num >= component.transform.localPosition.y && num < component.transform.localPosition.y + component.NJNOBHMINPM)
		{
			return true;
		}
		component = this.SystemButton.GetComponent<UIWidget>();
		return x >= component.transform.localPosition.x && x < component.transform.localPosition.x + component.AJFFKOGEENE && num >= component.transform.localPosition.y && num < component.transform.localPosition.y + component.NJNOBHMINPM;
	}

	/// <summary>
	/// Takes the IMGUI TextEditor state of the control with keyboard focus, moves its caret to the
	/// end and clears the selection.
	/// </summary>
	private void MoveToEndOfLine()
	{
		TextEditor textEditor = (TextEditor)GUIUtility.GetStateObject(typeof(TextEditor), GUIUtility.keyboardControl);
		textEditor.MoveTextEnd();
		textEditor.SelectNone();
	}

	public void EnterChat(string message)
	{
		this.ChatEntryInput.KEJLIDGLCDP = message;
		this.ChatEntryInput.AAEPEIGPBFP = true;
	}

	/// <summary>
	/// Channels "info" and "sys" go only to the system tab; any other channel, null included, goes
	/// to both tabs with a "[System] " prefix, as separate objects so each tab keeps its own
	/// LineCount.
	/// </summary>
	public void SystemMessage(string message, string channel = null)
	{
		if (channel == "info" || channel == "sys")
		{
			this.systemMessages.Insert(0, new ChatMessage
			{
				Text = message,
				Time = Time.time
			});
		}
		else
		{
			this.chatMessages.Insert(0, new ChatMessage
			{
				Text = "[System] " + message,
				Time = Time.time
			});
			this.systemMessages.Insert(0, new ChatMessage
			{
				Text = "[System] " + message,
				Time = Time.time
			});
		}
		this.UpdateChat(true);
	}

	public void OnChatArrived(string sender, string msg)
	{
		this.chatMessages.Insert(0, new ChatMessage
		{
			Text = ((sender != "") ? (sender + ": ") : "") + msg,
			Time = Time.time
		});
		this.UpdateChat(true);
	}

	private void UpdateChat(bool setReturnPoint)
	{
		// Trims only one message per call. Each insert is followed by one call, so neither list
		// grows past MaxMessages, and its lines leave the running total (a message never shown
		// was never measured and counts no lines).
		if (this.systemMessages.Count > ChatWindow.MaxMessages)
		{
			ChatMessage chatMessage = this.systemMessages.Last<ChatMessage>();
			this.systemLineCount -= Math.Max(0, chatMessage.LineCount);
			this.systemMessages.RemoveAt(this.systemMessages.Count - 1);
		}
		if (this.chatMessages.Count > ChatWindow.MaxMessages)
		{
			ChatMessage chatMessage2 = this.chatMessages.Last<ChatMessage>();
			this.chatLineCount -= Math.Max(0, chatMessage2.LineCount);
			this.chatMessages.RemoveAt(this.chatMessages.Count - 1);
		}
		// Trimming above still runs when there is no UI to draw into.
		if (GameObjectSingleton<ApplicationController>.Instance.GameUI == null || GameObjectSingleton<ApplicationController>.Instance.GameUI.ChatWindow == null)
		{
			return;
		}
		int lineIndex = 0;
		int entryIndex = 0;
		int num = 0;
		int widgetLineIndex = 0;
		GameObject gameObject = this.ChatLines[num];
		UILabel component = gameObject.transform.Find("Label").GetComponent<UILabel>();
		float time = Time.time;
		foreach (ChatMessage chatMessage3 in this.CurrentMessages)
		{
			// Measuring writes the text into the current widget and reads back its height; with
			// font size 16 one line is 22 units, so a height of 44 rounds to 2 lines.
			if (chatMessage3.LineCount == -1)
			{
				component.GBHBIODJFCD = chatMessage3.Text;
				component.NOFMIPKAAKE = ChatWindow.ChatFontSize;
				chatMessage3.LineCount = (int)Mathf.Round(component.NJNOBHMINPM / ((float)component.NOFMIPKAAKE * 1.375f));
				int num2 = this.TotalLineCount;
				this.TotalLineCount = num2 + chatMessage3.LineCount;
			}
			if (this.chatStartIndex <= lineIndex + (chatMessage3.LineCount - 1))
			{
				int num3 = lineIndex + chatMessage3.LineCount - this.chatStartIndex;
				Debug.Log(string.Concat(new object[]
				{
					"entry ",
					chatMessage3.Text.Substring(0, Math.Min(5, chatMessage3.Text.Length)),
					", lineIndex: ",
					lineIndex,
					", NumLines: ",
					chatMessage3.LineCount,
					", WidgetLineIndex: ",
					widgetLineIndex,
					", ChatStartIndex ",
					this.chatStartIndex,
					", Visible Lines: ",
					lineIndex + chatMessage3.LineCount - this.chatStartIndex,
					" Height: ",
					component.NJNOBHMINPM,
					", FontSize: ",
					component.NOFMIPKAAKE
				}));
				gameObject.name = lineIndex.ToString();
				component.GBHBIODJFCD = chatMessage3.Text;
				component.NOFMIPKAAKE = ChatWindow.ChatFontSize;
				// Each line step is (int)(size * 1.375) plus 2; at size 16 that is 24, so num3 = 2
				// places the widget at y 48.
				int num4 = num3 * (int)((float)component.NOFMIPKAAKE * 1.375f) + num3 * 2;
				gameObject.transform.localPosition = new Vector3(0f, (float)num4, 0f);
				gameObject.SetActive(true);
				float num5 = time - chatMessage3.Time;
				// While hidden, messages younger than FadeDelay wait out the rest: a 4 s old
				// message fades after 6 s; older ones go straight to 0 alpha.
				if (!this.isShown)
				{
					if (num5 < ChatWindow.FadeDelay)
					{
						this.lineTweens[num].delay = ChatWindow.FadeDelay - num5;
						this.lineTweens[num].enabled = true;
						this.lineTweens[num].Reset();
					}
					else
					{
						this.lineTweens[num].KEJLIDGLCDP = 0f;
						this.lineTweens[num].enabled = false;
					}
				}
				num++;
				// Counts only the lines actually visible, so a message cut at the top fills fewer
				// rows; layout stops once every widget row is used.
				widgetLineIndex += Math.Min(chatMessage3.LineCount, lineIndex + chatMessage3.LineCount - this.chatStartIndex);
				if (widgetLineIndex >= this.ChatLines.Length)
				{
					break;
				}
				gameObject = this.ChatLines[num];
				component = gameObject.transform.Find("Label").GetComponent<UILabel>();
			}
			entryIndex++;
			lineIndex += chatMessage3.LineCount;
		}
		if (num < this.ChatLines.Length)
		{
			// Widgets not reached this pass are turned off so no stale text remains.
			for (int i = num; i < this.ChatLines.Length; i++)
			{
				this.ChatLines[i].gameObject.SetActive(false);
			}
		}
		if (setReturnPoint)
		{
			// With no messages the bar gets full NEGNMDFLNOM and KEJLIDGLCDP 0.
			if (this.CurrentMessages.Count == 0)
			{
				this.ScrollBar.NEGNMDFLNOM = 1f;
				this.ScrollBar.KEJLIDGLCDP = 0f;
				return;
			}
			// The ratio of widgets to total lines: 10 widgets over 40 lines gives 0.25, clamped to
			// 0..1.
			this.ScrollBar.NEGNMDFLNOM = Mathf.Min(1f, Mathf.Max(0f, (float)this.ChatLines.Length / (float)this.TotalLineCount));
			if (!this.ScrollBar.isDragging)
			{
				// Snaps to 1, the newest text, unless the user is dragging the bar.
				this.ScrollBar.KEJLIDGLCDP = 1f;
			}
		}
	}

	private void UpdateChatTweens()
	{
		float num = Time.time;
		foreach (TweenAlpha tweenAlpha in this.lineTweens)
		{
			int num2;
			// Reads back the number UpdateChat wrote into the widget's name and uses it as an
			// index into CurrentMessages to find the message's age.
			if (int.TryParse(tweenAlpha.gameObject.name, out num2) && num2 < this.CurrentMessages.Count && num - this.CurrentMessages[num2].Time < ChatWindow.FadeDelay)
			{
				tweenAlpha.delay = ChatWindow.FadeDelay - (num - this.CurrentMessages[num2].Time);
				tweenAlpha.enabled = true;
				tweenAlpha.Reset();
			}
			else
			{
				// Other widgets restart from full alpha with no delay.
				tweenAlpha.KEJLIDGLCDP = 1f;
				tweenAlpha.delay = 0f;
				tweenAlpha.enabled = true;
				tweenAlpha.Reset();
			}
		}
	}

	private void OnScroll(GameObject _, float dragVal)
	{
		this.ScrollBar.KEJLIDGLCDP = Mathf.Clamp01(this.ScrollBar.KEJLIDGLCDP - dragVal);
	}

	public void OnScrollUpClicked(GameObject _)
	{
		int num = Math.Max(0, this.TotalLineCount - this.ChatLines.Length);
		// When every line fits, num is 0, so 1f / 0 is positive infinity and the result clamps to
		// 0.
		this.ScrollBar.KEJLIDGLCDP = Math.Max(0f, this.ScrollBar.KEJLIDGLCDP - 1f / (float)num);
	}

	public void OnScrollDownClicked(GameObject _)
	{
		int num = Math.Max(0, this.TotalLineCount - this.ChatLines.Length);
		this.ScrollBar.KEJLIDGLCDP = Math.Min(1f, this.ScrollBar.KEJLIDGLCDP + 1f / (float)num);
	}

	public void OnLockClicked(GameObject _)
	{
		// Swaps the sprite name before flipping the flag; a locked panel stays shown in Update.
		if (this.isLocked)
		{
			this.LockSprite.CLHPCPBKBOI = "unlock";
		}
		else
		{
			this.LockSprite.CLHPCPBKBOI = "lock";
		}
		this.isLocked = !this.isLocked;
	}

	private void OnSystemClicked(GameObject _)
	{
		this.currentTab = ChatWindow.ChatTab.SYSTEM;
		this.UpdateChat(true);
		this.ChatButton.PEJNPNDKKDG = false;
		this.SystemButton.PEJNPNDKKDG = true;
		// Focus is applied in the next Update, after the button click has been handled.
		this.focusInputNextFrame = true;
	}

	private void OnChatClicked(GameObject _)
	{
		this.currentTab = ChatWindow.ChatTab.CHAT;
		this.UpdateChat(true);
		this.ChatButton.PEJNPNDKKDG = true;
		this.SystemButton.PEJNPNDKKDG = false;
		this.focusInputNextFrame = true;
	}

	public bool IsInputActive
	{
		get
		{
			return this.ChatEntryInput.AAEPEIGPBFP;
		}
	}

	private List<ChatMessage> CurrentMessages
	{
		get
		{
			// Any tab other than CHAT reads the system list.
			if (this.currentTab != ChatWindow.ChatTab.CHAT)
			{
				return this.systemMessages;
			}
			return this.chatMessages;
		}
	}

	private int TotalLineCount
	{
		get
		{
			if (this.currentTab != ChatWindow.ChatTab.CHAT)
			{
				return this.systemLineCount;
			}
			return this.chatLineCount;
		}
		// Writes go only to the counter of the current tab; the line totals are kept apart.
		set
		{
			if (this.currentTab == ChatWindow.ChatTab.CHAT)
			{
				this.chatLineCount = value;
				return;
			}
			if (this.currentTab == ChatWindow.ChatTab.SYSTEM)
			{
				this.systemLineCount = value;
			}
		}
	}

	public static int ChatFontSize = 16;

	public GameObject[] ChatLines;

	private List<ChatMessage> chatMessages = new List<ChatMessage>();

	private List<ChatMessage> systemMessages = new List<ChatMessage>();

	private List<string> sentHistory = new List<string>();

	[HideInInspector]
	public static Rect ChatInputBounds = new Rect(104f, 151f, 410f, 20f);

	public TweenAlpha MainAlphaComp;

	public UIScrollBar ScrollBar;

	public UISprite LockSprite;

	public UIInput ChatEntryInput;

	public UIButtonColor ChatButton;

	public UIButtonColor SystemButton;

	/// <summary>
	/// The cap is per list; UpdateChat removes the oldest entry, which is at the end.
	/// </summary>
	private static readonly int MaxMessages = 200;

	/// <summary>
	/// Index into the current tab's lines, counted from the newest; 0 shows the newest text.
	/// </summary>
	private int chatStartIndex;

	/// <summary>
	/// 0 is the empty field; n shows sentHistory[n - 1].
	/// </summary>
	private int historyIndex;

	private bool focusInputNextFrame;

	private bool isLocked;

	private bool isShown;

	private UISprite chatBackground;

	private TweenAlpha[] lineTweens;

	/// <summary>
	/// Seconds a new message stays fully visible before its line tween starts.
	/// </summary>
	private static readonly float FadeDelay = 10f;

	private ChatWindow.ChatTab currentTab = ChatWindow.ChatTab.CHAT;

	private int chatLineCount;

	private int systemLineCount;

	private enum ChatTab
	{
		CHAT,
		SYSTEM
	}

	public class ChatMessage
	{
		public ChatMessage()
		{
		}

		public string Text;

		public float Time;

		/// <summary>
		/// -1 means not measured yet; UpdateChat sets it when the message is first laid out on the
		/// current tab.
		/// </summary>
		public int LineCount = -1;
	}
}
