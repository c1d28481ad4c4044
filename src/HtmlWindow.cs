using System;
using UnityEngine;
using ZenFulcrum.EmbeddedBrowser;

public class HtmlWindow : FloatingPanel
{
	/// <summary>
	/// Set only through IsMouseOver; IsMouseOverPanel returns this flag and does not hit-test the
	/// mouse position itself.
	/// </summary>
	private bool isMouseOver;

	private string panelName;

	private Browser browser;

	public void ExecuteJavascriptString(string script)
	{
		this.browser.EvalJS(script, "scripted command");
	}

	public bool IsMouseOver
	{
		get
		{
			return this.isMouseOver;
		}
		set
		{
			this.isMouseOver = value;
		}
	}

	private void CloseWindow(JSONNode args)
	{
		this.CloseWindow();
	}

	private void RegisterJavaScriptFunctions()
	{
		// Page scripts can call these: IsDragging reads its first argument as a bool, and
		// SendScriptCommand forwards its first argument as a string to the game client.
		this.browser.RegisterFunction("IsDragging", delegate(JSONNode args)
		{
			this.IsDragging = (bool)args[0];
		});
		this.browser.RegisterFunction("CloseWindow", new Browser.JSCallback(this.CloseWindow));
		this.browser.RegisterFunction("SendScriptCommand", delegate(JSONNode args)
		{
			GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand((string)args[0], 0UL);
		});
	}

	private UIAnchor.AnchorPosition GetAnchorFromString(string anchorName)
	{
		UIAnchor.AnchorPosition result = UIAnchor.AnchorPosition.TopLeft;
		// Enum.IsDefined is case-sensitive, so "BottomRight" parses if it is a member, while
		// "bottomright" or any non-member name falls back to TopLeft.
		if (Enum.IsDefined(typeof(UIAnchor.AnchorPosition), anchorName))
		{
			result = (UIAnchor.AnchorPosition)Enum.Parse(typeof(UIAnchor.AnchorPosition), anchorName);
		}
		return result;
	}

	public override void CloseWindow()
	{
		// Deregistering before destroying stops the manager from tracking a destroyed panel.
		FloatingPanelManager.Instance.RemovePanel(this);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void Initialize(string name, double windowId, string url, double width, double height, double x, double y, string anchor, bool reserved)
	{
		this.panelName = name;
		this.browser = base.GetComponent<Browser>();
		this.browser.Resize((int)width, (int)height);
		// Page callbacks are registered and WindowInit is called only after the page loads, and
		// again on every later load; a window that already exists (reserved) keeps its one handler.
		if (!reserved)
		{
			this.browser.onLoad += delegate(JSONNode loadData)
			{
				this.RegisterJavaScriptFunctions();
				this.browser.CallFunction("WindowInit", new JSONNode[]
				{
					windowId
				});
			};
		}
		// The transform scale reuses the pixel size passed to Resize.
		base.transform.localScale = new Vector3((float)width, (float)height, 1f);
		this.browser.Url = url;
		float num3 = (float)x;
		// The y value is negated, so y = 20 gives a local y of -20.
		float num4 = (float)(-(float)y);
		string text = (anchor != null && anchor != "") ? anchor : "None";
		// With x = 0, y = 0 and a null anchor, the text becomes "None" and the position stays
		// unchanged; any nonzero offset or a named anchor repositions the panel.
		if (num3 != 0f || num4 != 0f || text != "None")
		{
			FloatingPanelManager.Instance.UpdatePanelPos(name, num3, num4, this.ClampToScreen, this.GetAnchorFromString(text));
			base.transform.localPosition = new Vector3(num3, num4);
		}
	}

	public override bool IsMouseOverPanel(Vector3 mousePosition)
	{
		return this.isMouseOver;
	}
}
