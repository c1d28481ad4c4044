/*
 * Builds a floating NGUI window at runtime from a TreeNode description and routes the user's
 * clicks back to its owner. Initialize stores the callback and window identity, then ParseFormat
 * adds a frame prefab and passes each child record, by its runtime type, to an Add method. Each
 * Add method instantiates a prefab, places it at the frame offset plus the record's offset with y
 * negated, and takes its draw depths from the running counter _currIDX. Buttons are named by their
 * index in _buttonActions, so the click and hover handlers can find their record again. On close,
 * scroll bar values are saved per window name in a static dictionary, and the next Initialize for
 * that name restores them.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class DynamicWindow : FloatingPanel
{
    /// <summary>
    /// Marked Serializable so that arrays of it, such as DefaultButtonSprites, can be edited in the
    /// Unity inspector.
    /// </summary>
    [Serializable]
    public class ButtonSpriteDefinition
    {
        public string ButtonName;
        public string DefaultSprite;
        public string HoverSprite;
        public string ClickSprite;
        public string DisabledSprite;
    }

	/// <summary>
	/// Receives the window id, the window name, a button name (an empty string when the window is
	/// closed) and the text field key/value pairs, which are null when the window has no text
	/// fields.
	/// </summary>
	public delegate void ResponseCallback(ulong obj, string windowName, string buttonName, KeyValuePair<string, string>[] textFieldData);


    public ButtonSpriteDefinition[] DefaultButtonSprites;
	/// <summary>
	/// Looked up by the frame's Label through GetPrefabByName, so an unknown or empty label falls
	/// back to the prefab named "Default".
	/// </summary>
	public GameObject[] WindowFramePrefabs;
	/// <summary>
	/// Chosen by each button record's Suffix through GetPrefabByName, with the same fallback to
	/// "Default".
	/// </summary>
	public GameObject[] ButtonPrefabs;
    /// <summary>
    /// Matched by exact name against a record's Token, which defaults to "Square"; unlike the other
    /// prefab arrays there is no "Default" fallback.
    /// </summary>
    public GameObject[] UserActionPrefabs;
	public GameObject LabelPrefab;
    public GameObject ScrollableLabelPrefab;
    public GameObject ScrollWindowPrefab;
    public GameObject PortraitPrefab;
    public GameObject TextFieldPrefab;
    public GameObject MapPrefab;
    public GameObject ProgressBarPrefab;
    public GameObject StatBarPrefab;
    public GameObject SkillSliderPrefab;
    public GameObject ContainerScenePrefab;
    /// <summary>
    /// A label whose Description equals a font's name uses that font; when several fonts share the
    /// name, the last one in the array wins.
    /// </summary>
    public UIFont[] FontLibrary;
    /// <summary>
    /// Cloned for each image texture that needs no hue shader; changing the clone's mainTexture
    /// does not touch this shared asset.
    /// </summary>
    public Material UITextureMaterial;
    /// <summary>
    /// Cloned for images that are hue-shifted or built from an object texture, whose per-render
    /// callback sets _MainTex, _Mask and _Hue.
    /// </summary>
    public Material UISpriteTextureMaterial;
    /// <summary>
    /// Upper clamp for user action icon size, and the default hotbar size for the "Diamond" type.
    /// </summary>
    const float				_UI_SPRITE_DEFAULT_SCALE = 64.0f;
    /// <summary>
    /// Static, so it is shared by every window and outlives each instance; the key is the window
    /// name and the value holds scroll bar values in the order GetComponentsInChildren returns
    /// them.
    /// </summary>
    static Dictionary<string, float[]> windowRememberScroll = new Dictionary<string, float[]>();
    /// <summary>
    /// Running depth counter. Each Add method gives its widgets depths starting here, then moves
    /// the counter past the layers it used: for example 2 for a button, 3 for a map, 9 for a user
    /// action and 7 for a hotbar action.
    /// </summary>
    int					_currIDX = 0;
    /// <summary>
    /// Incremented together with _buttonActions.Add in AddButton, so a button's GameObject name is
    /// the index that the click and hover handlers parse.
    /// </summary>
    int					_buttonIndex = 0;
    /// <summary>
    /// Counts the RecordContainer children seen so far; with a character frame, index 0 goes to the
    /// left frame and index 1 to the right frame.
    /// </summary>
    int					_subwindowIndex = 0;
    /// <summary>
    /// Returns the game UI's atlas list; AddImage searches it in order and takes the first atlas
    /// that contains the sprite.
    /// </summary>
    public UIAtlas[] AtlasLibrary
    {
        get
        {
            return GameObjectSingleton<ApplicationController>.Instance.GameUI.AtlasLibrary;
        }
    }
	DynamicWindowDefaultWindowFrame			_frame = null;

	/// <summary>
	/// Window id handed back in every callback and exposed as WindowId.
	/// </summary>
	ulong				_obj = 0;
	string				_windowName = null;

    /// <summary>
    /// Fetched in Initialize; the sound path properties and click handlers dereference it, so they
    /// need Initialize to have run first.
    /// </summary>
    FMODUISound uiSound;
	ResponseCallback	_responseCallback = null;

	/// <summary>
	/// One record per button, indexed by the number stored in the button's name.
	/// </summary>
	List<MessageRecord> _buttonActions = new List<MessageRecord>();
    /// <summary>
    /// Text fields in creation order; GetFieldData reads them to build callback data.
    /// </summary>
    List<DynamicWindowTextField> _textFields = new List<DynamicWindowTextField>();

    /// <summary>
    /// Checked by StartDragging to block dragging, and updated each PanelUpdate for this window.
    /// </summary>
    List<DynamicWindowContainerElement> _containerElements = new List<DynamicWindowContainerElement>();

	/// <summary>
	/// -1 means no fixed depth; any other value comes from the node's ParentIndex and turns
	/// UseFixedDepth on.
	/// </summary>
	int _fixedDepth = -1;

    bool _transparentBackground = false;
    /// <summary>
    /// UTC time of Initialize; hover tooltips receive the time elapsed since then for timer tokens.
    /// </summary>
    DateTime _timeOpened;

    public override void CloseWindow()
	{
		// Look for UISlicedSprites and store the settings
		if(_windowName != null)
        {
            // Bars are stored in hierarchy order, and Initialize restores them by position in that
            // same order, so reordering scroll windows changes which value goes where.
            UIScrollBar[] elements = transform.GetComponentsInChildren<UIScrollBar>();
            if (elements.Length > 0)
            {
                windowRememberScroll[_windowName] = elements.Select(this_element => this_element.value).ToArray();
            }
            else
            {
                // An empty array still records the key; the restore loop then finds no values and
                // changes no bar.
                windowRememberScroll[_windowName] = new float[0];
            }
        }

        // Stop editing text fields
        DynamicWindowTextField[] textFields = transform.GetComponentsInChildren<DynamicWindowTextField>();
		for(int i = 0; i < textFields.Length; i++)
		{
			// Text fields finish editing before the object is destroyed.
			textFields[i].OnClose();	
		}

        // Cleanup the map!
        if (_frame != null)
        {
            _frame.OnClose();
        }

        // The panel is unregistered from the manager before Destroy, so the manager stops handling
        // it; Unity carries out Destroy at the end of the current frame.
        FloatingPanelManager.Instance.RemovePanel(this);

		Destroy(gameObject);
	}

    public override void StartDragging()
    {
        // A press over an embedded container scene is left to that element instead of starting a
        // window drag.
        if (IsMouseOverContainerElement())
        {
            return;
        }

        base.StartDragging();
    }

    public void ForceDrag()
    {
        // Calls the base drag directly, skipping the container element check that StartDragging
        // makes.
        base.StartDragging();
    }

    public void Start()
    {
    }

    public void OnCloseClicked(GameObject go)
    {
        uiSound.OnWindowClose();

        // An empty button name tells the owner that the window was closed rather than a button
        // pressed; field data is read before CloseWindow ends the text fields.
        if (_responseCallback != null)
            _responseCallback(_obj, _windowName, "", GetFieldData());

        CloseWindow();

        Tooltip.ShowText("", "");
    }

    public void OnButtonClicked(GameObject go)
	{    
        // The name was set to the button's index in AddButton; any non-numeric name makes
        // int.Parse throw FormatException.
        int buttonIndex = int.Parse(go.name);
        MessageRecord uae = _buttonActions[buttonIndex];

        bool fireSound = false;

        // The callback and the Prefix command are independent, so one button can do both;
        // fireSound records whether either took place.
        if ((uae.Sender != null) && (uae.Sender != "") && (_responseCallback != null))
	    {
            fireSound = true;
            _responseCallback(_obj, _windowName, uae.Sender, GetFieldData());
	    }

	    if((uae.Prefix != null) && (uae.Prefix != ""))
	    {
            fireSound = true;
	        // A '$' prefix is handled on the client after the '$' is removed, for example "$target
	        // 42" becomes "target 42"; any other prefix is sent to the server as a script command.
	        if(uae.Prefix.StartsWith("$"))
	        {
                HandleClientCommand(uae.Prefix.Substring(1));
	        }
	        else
	        {
                GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand(uae.Prefix, 0);
            }
	    }
	
	    // A private button also closes the window. OnCloseClicked then invokes the callback a
	    // second time with an empty name and plays the close sound instead of the click sound; for
	    // example, Sender "ok" leads to callback("ok"), then callback(""), then the close.
	    if (uae.IsPrivate == true)
	    {
            OnCloseClicked(go);
	    }
        else if (fireSound)
        {
            uiSound.OnMouseClick();
        }

        Tooltip.ShowText("", "");
	}

    public void OnButtonMouseOver(GameObject go)
    {
        int buttonIndex = int.Parse(go.name);
        MessageRecord uae = _buttonActions[buttonIndex];

        // The hover sound plays only for buttons that would do something when clicked, using the
        // same tests as OnButtonClicked.
        if (((uae.Sender != null) && (uae.Sender != "") && (_responseCallback != null)) || ((uae.Prefix != null) && (uae.Prefix != "")))
        {
            uiSound.OnMouseHover();
        }

        // The record's Channel holds the tooltip text; timer tokens in it are filled in from the
        // time elapsed since the window opened.
        string tooltip = _buttonActions[buttonIndex].Channel;
        if (tooltip != null && tooltip != "")
        {
            tooltip = PositionConverter.TryTokenizeTimer(tooltip, DateTime.UtcNow - _timeOpened);
            Tooltip.ShowText(tooltip, "");
            return;
        }

        Tooltip.ShowText("", "");
    }

    GameObject AddMapElement(ChannelGroup lme, GameObject parent, float xOffset, float yOffset)
    {
        GameObject go = CameraLookup.AddChild(parent, MapPrefab);

        float localX = (float)lme.OffsetX;
        float localY = (float)lme.OffsetY;

        // Positions follow the pattern used by every element: x = frame margin + OffsetX, y =
        // -(OffsetY + title bar height). With margin 8, title 24 and offsets (10,30) the result is
        // (18,-54), because NGUI's y axis points up.
        go.transform.localPosition = new Vector3(xOffset + localX, -(localY + yOffset), 0);

        string terrainName = lme.GroupName;

        // An empty GroupName falls back to the current region, but the GameObject name below still
        // uses the raw GroupName.
        if(string.IsNullOrEmpty(terrainName))
        {
            if(GameObjectSingleton<ApplicationController>.Instance != null)
            {
                terrainName = GameObjectSingleton<ApplicationController>.Instance.CurrentRegion;
            }
        }

        go.name = "Map" + lme.GroupName;

        float width = (float)lme.ScaleX;
        float height = (float)lme.ScaleY;

        List<MenuOption> blipDefs = new List<MenuOption>();

        if (lme.Markers != null)
        {
            // Each marker becomes a MenuOption: Id becomes the label, Name the tooltip, Position
            // X/Z the 2D offset and Icon the command; a nonzero X or Y overrides the font size or
            // the line height.
            foreach (MapMarker lbd in lme.Markers)
            {
                MenuOption bd = new MenuOption();

                bd.Label = lbd.Id;
                bd.Tooltip = lbd.Name;
                bd.Offset = new Vector2(lbd.Position.X, lbd.Position.Z);
                bd.Command = lbd.Icon;

                if (lbd.X != 0)
                {
                    bd.FontSize = (int)lbd.X;
                }

                if (lbd.Y != 0)
                {
                    bd.LineHeight = (int)lbd.Y;
                }

                blipDefs.Add(bd);
            }
        }

        go.GetComponent<DynamicWindowMapElement>().Initialize(width, height, terrainName, lme.IsVisible, lme.IsLocked, blipDefs, this, _currIDX, lme.Tags);

        // The map element takes three depth slots.
        _currIDX += 3;

        return go;
    }

    public bool IsVisible
    {
        get
        {
            // Returns the inherited isPointerOver value.
            return isPointerOver;
        }
    }

    public override bool ClampToScreen
    {
        get
        {
            // Only windows whose frame label is "Transparent" report true.
            return _transparentBackground;
        }
    }

    public override bool UseFixedDepth
    {
        get
        {
            return _fixedDepth != -1;
        }
    }

    public override int FixedDepth
    {
        get
        {
            return _fixedDepth;
        }
    }

    public string WindowName
    {
        get
        {
            return _windowName;
        }
    }

    public ulong WindowId
    {
        get
        {
            return _obj;
        }
    }

    UIAnchor.AnchorPosition GetAnchorFromString(string val)
    {
        // Enum.IsDefined matches exact, case-sensitive member names only; any other string, such
        // as an unknown anchor name, leaves the TopLeft default.
        UIAnchor.AnchorPosition anchor = UIAnchor.AnchorPosition.TopLeft;

        // First, check for a valid screen anchor value
        if (Enum.IsDefined(typeof(UIAnchor.AnchorPosition), val))
        {
            // convert the string value to an enum type
            anchor = (UIAnchor.AnchorPosition)Enum.Parse(typeof(UIAnchor.AnchorPosition), val);
        }

        return anchor;
    }

    internal void Initialize(ResponseCallback callback, ulong obj, string windowName, TreeNode wl, bool reinit)
    {
        // The fields are set before ParseFormat because child elements are initialized with this
        // window and may read them.
        uiSound = gameObject.GetComponent<FMODUISound>();
        _responseCallback = callback;
        _obj = obj;
        _windowName = windowName;
        _fixedDepth = wl.ParentIndex;
        _transparentBackground = wl.Label == "Transparent";
        _timeOpened = DateTime.UtcNow;

        ParseFormat(wl, reinit);

        // Restore the scroll positions stored when the window was last closed
        if (_windowName != null && windowRememberScroll.ContainsKey(_windowName))
        {
            // Values are applied by position. With stored [0.5] and two scroll bars, the first bar
            // is set to 0.5 and the second keeps its prefab value; extra stored values are
            // ignored.
            int index = 0;
            float[] values = windowRememberScroll[_windowName];
            foreach (UIScrollBar scrollBar in transform.GetComponentsInChildren<UIScrollBar>())
            {
                if (values.Length > index)
                {
                    scrollBar.value = values[index];
                    DynamicWindowScrollWindow scrollWindow = scrollBar.transform.GetComponentInParent<DynamicWindowScrollWindow>();
                    if (scrollWindow != null)
                    {
                        // Tells the enclosing scroll window to reposition its content for the
                        // restored bar value.
                        scrollWindow.UpdateWindow();
                    }
                }
                index++;
            }
        }
    }

    void ParseFormat(TreeNode wl, bool reinit)
	{                
        float xOffset = 0;
        float yOffset = 0;

        // Clears the button records before the children are rebuilt, so button indices start over
        // for this layout.
        _buttonActions.Clear();
        
		// First, check if bg has a frame prefab
        GameObject go = null;
        // When no prefab matches the label and none is named "Default", go stays null and both
        // offsets remain 0.
        go = CameraLookup.AddChild(gameObject, GetPrefabByName(wl.Label, WindowFramePrefabs));
	
        if (go != null)
        {
            // The node's NodeName becomes the frame title and defaults to an empty string.
            string label = wl.NodeName != null ? wl.NodeName : "";
            _frame = go.GetComponent<DynamicWindowDefaultWindowFrame>();
            _frame.Initialize(label, (float)wl.X, (float)wl.Y, this);
            // This OFFSET value is added so we know how to center things
            xOffset = _frame.FrameMargin;
            yOffset = _frame.TitleBarHeight;
        }
        
        // The node's Width and Height are used as the window position here, cast to int and so
        // truncated. Width 120.7 and Height 40 give (120,-40).
        float x = (int)wl.Width;
        float y = (int)-wl.Height;

        // The node's Tooltip names the screen anchor; an empty value means "None".
        string anchorType = wl.Tooltip != null && wl.Tooltip != "" ? wl.Tooltip : "None";

        // Only set the position if x,y != (0,0). Otherwise it is interpreted
        // as "whatever's in the panelmanager"
        if (!reinit)
        {
            if (x != 0.0f || y != 0.0f || anchorType != "None")
            {
                FloatingPanelManager.Instance.UpdatePanelPos(PanelId, x, y, _transparentBackground, GetAnchorFromString(anchorType));
                transform.localPosition = new Vector3(x, y);
            }
        }

        // Handle the rest of the elements
        if (wl.Children != null)
        {
            // Any child type not listed here is skipped. RecordContainer, ChannelGroup and
            // ObjectId2 are handled only at this top level; subwindows and scroll rows ignore
            // them.
            foreach (RecordBase we in wl.Children)
            {
                if (we is MessageRecord)
                {
                    MessageRecord uae = (MessageRecord)we;
                    AddButton(uae, gameObject, xOffset, yOffset);
                }
                else if (we is ItemRecord)
                {
                    ItemRecord ld = (ItemRecord)we;
                    AddLabel(ld, gameObject, xOffset, yOffset);
                }
                else if (we is SkillRecord)
                {
                    SkillRecord imd = (SkillRecord)we;
                    AddImage(imd, gameObject, xOffset, yOffset);
                }
                else if (we is ServerInfo)
                {
                    ServerInfo uae = (ServerInfo)we;
                    AddUserAction(uae, gameObject, xOffset, yOffset);
                }
                else if (we is CooldownRecord)
                {
                    CooldownRecord uae = (CooldownRecord)we;
                    AddHotbarAction(uae, gameObject, xOffset, yOffset);
                }
                else if (we is TextPair)
                {
                    TextPair uae = (TextPair)we;
                    AddTextField(uae, gameObject, xOffset, yOffset);
                }
                else if (we is ObjectReference)
                {
                    ObjectReference uae = (ObjectReference)we;
                    AddPortrait(uae, gameObject, xOffset, yOffset);
                }
                else if (we is RowCollection)
                {
                    RowCollection uae = (RowCollection)we;
                    AddScrollWindow(uae, gameObject, xOffset, yOffset);
                }
                else if (we is RecordContainer)
                {
                    GameObject parent = gameObject;

                    // With a character window frame, the first two subwindows go under the left
                    // and right "SubwindowParent" transforms. If that child is missing, Find
                    // returns null and .gameObject throws NullReferenceException. A third or later
                    // subwindow goes on the window root.
                    DynamicWindowCharacterWindowFrame cwf = _frame as DynamicWindowCharacterWindowFrame;

                    if (cwf)
                    {
                        if(_subwindowIndex == 0)
                        {
                            parent = cwf.LeftFrame.transform.Find("SubwindowParent").gameObject;
                        }
                        else if(_subwindowIndex == 1)
                        {
                            parent = cwf.RightFrame.transform.Find("SubwindowParent").gameObject;
                        }
                    }

                    RecordContainer uae = (RecordContainer)we;
                    AddSubwindow(uae, parent, xOffset, yOffset);

                    _subwindowIndex++;
                }
                else if (we is ChannelGroup)
                {
                    ChannelGroup lme = (ChannelGroup)we;
                    AddMapElement(lme, gameObject, xOffset, yOffset);
                }
                else if (we is ScheduledEvent)
                {
                    ScheduledEvent stat = (ScheduledEvent)we;
                    AddStatBar(stat, gameObject, xOffset, yOffset);
                }
                else if (we is FloatParameter)
                {
                    FloatParameter bar = (FloatParameter)we;
                    AddProgressBar(bar, gameObject, xOffset, yOffset);
                }
                else if (we is DoubleRange)
                {
                    DoubleRange bar = (DoubleRange)we;
                    AddSkillSlider(bar, gameObject, xOffset, yOffset);
                }
                else if (we is ObjectId2)
                {
                    ObjectId2 lcsd = (ObjectId2)we;
                    AddContainerScene(lcsd, gameObject, xOffset, yOffset);
                }
            }
        }

        // The reason for the dual assignment of _frame above versus below is because the subwindow thing.

        if (go != null)
        {
            _frame = go.GetComponent<DynamicWindowDefaultWindowFrame>();
            // PostInit is called only after every child element has been added.
            _frame.PostInit();
        }
    }

    GameObject AddStatBar(ScheduledEvent sd, GameObject parent, float xOffset, float yOffset)
    {
        GameObject go = CameraLookup.AddChild(parent, StatBarPrefab);

        float x = (float)sd.OffsetX;
        float y = (float)sd.OffsetY;

        float localW = (float)sd.ScaleX;
        float localH = (float)sd.ScaleY;

        // Key names the attribute and Unit the modifier shown by the stat bar.
        string attribName = sd.Key;
        string modName = sd.Unit;

        go.transform.localPosition = new Vector3(xOffset + x, -(y + yOffset), 0);
        go.name = "StatBar" + attribName;

        go.GetComponent<DynamicWindowStatBar>().Initialize(localW, localH, _currIDX, attribName, modName, sd.Expiry, sd.IsRecurring, this);

        // The stat bar takes three depth slots.
        _currIDX += 3;
        return go;
    }

    public string HoverSoundPath
    {
        get { return uiSound.OptionalMouseHoverPath; }
    }

    public void OnButtonMouseOut(GameObject go)
    {
        Tooltip.ShowText("", "");
    }

    public override void UpdateDepth(int depth)
    {
        UIPanel panel = GetComponent<UIPanel>();
        // The depth is read before the base call so that the change can be measured.
        int oldDepth = panel.depth;
        base.UpdateDepth(depth);
        int delta = panel.depth - oldDepth;

        // Move all child panels along with this one
        foreach (UIPanel child in GetComponentsInChildren<UIPanel>(true))
        {
            // Nested panels, inactive ones included because of the true argument, move by the same
            // delta so they keep their order relative to the window. For example, if the window
            // goes from 10 to 30, a child panel at 11 moves to 31.
            if (panel != child)
            {
                child.depth += delta;
            }
        }
    }

    GameObject AddSkillSlider(DoubleRange ssd, GameObject parent, float xOffset, float yOffset)
    {
        GameObject go = CameraLookup.AddChild(parent, SkillSliderPrefab);

        float x = (float)ssd.OffsetX;
        float y = (float)ssd.OffsetY;

        go.transform.localPosition = new Vector3(xOffset + x, -(y + yOffset), 0);
        go.name = "SkillSlider" + ssd.RangeName;

        float w = (float)ssd.ScaleX;

        // Unlike the position above, the raw record offsets are passed to the slider, and Minimum
        // and Maximum give its range.
        go.GetComponent<DynamicWindowSkillSlider>().Initialize(x, y, w, ssd.RangeName, _currIDX, (float)ssd.Minimum, (float)ssd.Maximum, this);

        // The slider takes two depth slots.
        _currIDX += 2;

        return go;
    }

    public string ClickSoundPath
    {
        get { return uiSound.OptionalMouseClickPath; }
    }

    public string WindowCloseSoundPath
    {
        get { return uiSound.OptionalWindowClosePath; }
    }

    GameObject AddUserAction(ServerInfo uae, GameObject parent, float xOffset, float yOffset)
    {
        string buttonType = uae.Token != null && uae.Token != "" ? uae.Token : "Square";
        GameObject uaPrefab = UserActionPrefabs.FirstOrDefault(prefab => prefab.name == buttonType);

        // With no matching prefab the method returns before creating anything, so _currIDX is not
        // advanced.
        if (uaPrefab == null)
        {
            Debug.Log("Invalid frame type for user action: " + buttonType);
            return null;
        }

        // Instantiate proper type
        GameObject go = CameraLookup.AddChild(parent, uaPrefab);
        // Initialize the user action element
        string itemName = "";

        if(uae.ServerName != null && uae.ServerName != "")
        {
            itemName = uae.ServerName;
        }

        // The ServerInfo fields are copied into an ItemDefinition; each string field overwrites
        // the default only when it is non-empty.
        ItemDefinition uad = ItemDefinition.Create(itemName);
        uad.Category2 = uae.ServerId;
        uad.Key = itemName;
        if(uae.Host != null && uae.Host != "")
        {
            uad.Caption = uae.Host;
        }
        if(uae.Owner != null && uae.Owner != "")
        {
            uad.Notes = uae.Owner;
        }
        if(uae.Region != null && uae.Region != "")
        {
            uad.Category = uae.Region;
        }
        if(uae.Version != null && uae.Version != "")
        {
            uad.Parameter = uae.Version;
        }

        uad.Priority = uae.Port;

        if(uae.Status != null && uae.Status != "")
        {
            Color color = ColorParser.ParseColor(uae.Status, 0);

            uad.HighlightColor = color;
        }

        uad.Order = uae.Population;
        uad.FrameDelay = (uint)uae.Capacity;
        uad.RequirementCheckEnabled = uae.IsOnline;

        if(uae.Description != null && uae.Description != "")
        {
            uad.ScriptCommand = uae.Description;
        }

        uad.ScriptArgument = uae.Timestamp;

        if(uae.Players != null)
        {
            foreach(NamedValue2 uar in uae.Players)
            {
                // double.Parse uses the current culture and throws on text that is not numeric.
                uad.AddRequirement(uar.Key, double.Parse(uar.Value));   
            }
        }

        // Initialize values
        float x = (float)uae.OffsetX;
        float y = (float)uae.OffsetY;

        // The size defaults to 48 and any nonzero ScaleX is clamped to 16..64: ScaleX 100 gives
        // 64, and ScaleX 8 gives 16.
        float imageScale = 48.0f; // Default value

        // NOTE: this code is allowed a max scale of 64px...don't see a reason to change that
        if(uae.ScaleX != 0)
        {
            imageScale = (float)uae.ScaleX;
            imageScale = (float)Math.Max(16, Math.Min(_UI_SPRITE_DEFAULT_SCALE, imageScale));
        }

        // Update position and anchored frame 
        go.transform.localPosition = new Vector3(xOffset + x, -(y + yOffset), 0);

        UIWidget sprite_root = go.GetComponent<UIWidget>();
        if(sprite_root == null)
        {
            Debug.Log("WARNING: Using depreciated NGUI localScale.");
            // Without a root widget the prefab is scaled relative to its 48-pixel design size; a
            // 64-pixel icon gives a scale of about 1.33.
            go.transform.localScale = new Vector3(imageScale / 48.0f, imageScale / 48.0f, 1);
        }
        else
        {
            sprite_root.height = (int)imageScale;
            sprite_root.width = (int)imageScale;
        }

        // The problem child...
        Transform NGUI_Icon_trans = go.transform.Find("Icon");
        if (NGUI_Icon_trans != null)
        {
            UIWidget tempWidget = NGUI_Icon_trans.GetComponent<UIWidget>();
            if(tempWidget != null)
            {
                // Icon, IconSprite and Background share the base depth, and the later layers go up
                // to +8 for Activated, which is why nine slots are reserved below.
                tempWidget.depth = _currIDX;
            }
        }

        Transform NGUI_IconSprite_trans = go.transform.Find("Icon/IconSprite");

        if (NGUI_IconSprite_trans != null)
        {
            NGUI_IconSprite_trans.GetComponent<UISprite>().depth = _currIDX;
        }

        Transform NGUI_Background_trans = go.transform.Find("Icon/Background");
        if (NGUI_Background_trans != null)
        {
            NGUI_Background_trans.GetComponent<UISprite>().depth = _currIDX;
        }

        Transform NGUI_IconObject_trans = go.transform.Find("Icon/IconObject");
        if (NGUI_IconObject_trans != null)
        {
            NGUI_IconObject_trans.GetComponent<UITexture>().depth = _currIDX + 1;
        }

        Transform NGUI_IconText_trans = go.transform.Find("Icon/IconText");
        if (NGUI_IconText_trans != null)
        {
            NGUI_IconText_trans.GetComponent<UILabel>().depth = _currIDX + 2;
        }

        Transform NGUI_CooldownSlider_trans = go.transform.Find("Icon/CooldownSlider");
        if (NGUI_CooldownSlider_trans != null)
        {
            NGUI_CooldownSlider_trans.GetComponent<UISprite>().depth = _currIDX + 3;
        }

        Transform NGUI_Disabled_trans = go.transform.Find("Icon/Disabled");
        if (NGUI_Disabled_trans != null)
        {
            NGUI_Disabled_trans.GetComponent<UISprite>().depth = _currIDX + 4;
        }

        Transform NGUI_Frame_trans = go.transform.Find("Icon/Frame");
        if (NGUI_Frame_trans != null)
        {
            NGUI_Frame_trans.GetComponent<UISprite>().depth = _currIDX + 5;
        }

        Transform NGUI_FrameHover_trans = go.transform.Find("Icon/FrameHover");
        if (NGUI_FrameHover_trans != null)
        {
            NGUI_FrameHover_trans.GetComponent<UISprite>().depth = _currIDX + 6;
        }

        Transform NGUI_Hotkey_trans = go.transform.Find("Icon/Hotkey");
        if (NGUI_Hotkey_trans != null)
        {
            NGUI_Hotkey_trans.GetComponent<UILabel>().depth = _currIDX + 7;
        }

        Transform NGUI_Activated_trans = go.transform.Find("Icon/Activated");
        if (NGUI_Activated_trans != null)
        {
            NGUI_Activated_trans.GetComponent<UISprite>().depth = _currIDX + 8;
        }
        // ...well, that wasn't too bad.

        UserActionElement component = go.GetComponent<UserActionElement>();
        component.Action = uad;
        // User actions built here can always be dragged, unlike hotbar actions, whose IsReady flag
        // decides.
        component.IsDraggable = true;

        // Add its elements to the index
        _currIDX += 9;

        return go;
    }

	GameObject AddButton(MessageRecord button, GameObject parent, float xOffset, float yOffset)
	{
        GameObject go = null;
		// The Suffix chooses the prefab and doubles as the theme name passed to default buttons.
		go = CameraLookup.AddChild(parent, GetPrefabByName(button.Suffix, ButtonPrefabs));

        float x = (float)button.OffsetX;
        float y = (float)button.OffsetY;

        go.transform.localPosition = new Vector3(xOffset + x, -(y + yOffset), 0);

		float localW = (float)button.ScaleX;
		float localH = (float)button.ScaleY;

        string buttonType = button.Footer != null ? button.Footer : "";

        // A prefab without DynamicWindowDefaultButton is treated as a check button, which gets
        // neither a theme nor Recipients.
        DynamicWindowDefaultButton newButton = go.GetComponent<DynamicWindowDefaultButton>();
        if (newButton != null)
        {
            string theme = button.Suffix != null ? button.Suffix : "Default";
            newButton.Initialize(localW, localH, _currIDX, button.Title, theme, buttonType, button.Recipients, this);
        }
        else
        {
             go.GetComponent<DynamicWindowCheckButton>().Initialize(localW, localH, _currIDX, button.Title, buttonType, this);
        }
		// The name is the index that the click handlers parse to find this record in
		// _buttonActions.
		go.name = _buttonIndex.ToString();       

        _buttonActions.Add(button);
        _buttonIndex++;

		// A button takes two depth slots.
		_currIDX += 2;
		
		return go;
	}

    void AddSubwindow(RecordContainer sd, GameObject parent, float xOffset, float yOffset)
    {
        // A plain container object on the NGUI layer with identity rotation and unit scale, so
        // that children placed at zero offsets keep their own offsets relative to it.
        GameObject go = new GameObject();

        go.transform.parent = parent.transform;
        go.layer = LayerMask.NameToLayer("NGUI");

        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;

        float x = (float)sd.OffsetX;
        float y = (float)sd.OffsetY;

        go.transform.localPosition = new Vector3(xOffset + x, -(y + yOffset), 0);
        
        // This needs to clear the element depth
        _currIDX ++;

        // Children take depths from here upward.
        int base_depth = _currIDX;

        if (sd.Items != null)
        {
            foreach (RecordBase we in sd.Items)
            {
                if (we is MessageRecord)
                {
                    MessageRecord uae = (MessageRecord)we;
                    AddButton(uae, go, 0, 0);
                }
                else if (we is ItemRecord)
                {
                    ItemRecord ld = (ItemRecord)we;
                    AddLabel(ld, go, 0, 0);
                }
                else if (we is SkillRecord)
                {
                    SkillRecord imd = (SkillRecord)we;
                    AddImage(imd, go, 0, 0);
                }
                else if (we is ServerInfo)
                {
                    ServerInfo uae = (ServerInfo)we;
                    AddUserAction(uae, go, 0, 0);
                }
                else if (we is CooldownRecord)
                {
                    CooldownRecord uae = (CooldownRecord)we;
                    AddHotbarAction(uae, go, 0, 0);
                }
                else if (we is TextPair)
                {
                    TextPair uae = (TextPair)we;
                    AddTextField(uae, go, 0, 0);
                }
                else if (we is ObjectReference)
                {
                    ObjectReference uae = (ObjectReference)we;
                    AddPortrait(uae, go, 0, 0);
                }
                else if (we is RowCollection)
                {
                    RowCollection uae = (RowCollection)we;
                    AddScrollWindow(uae, go, 0, 0);
                }
                else if (we is FloatParameter)
                {
                    FloatParameter bar = (FloatParameter)we;
                    AddProgressBar(bar, go, 0, 0);
                }
                else if (we is ScheduledEvent)
                {
                    ScheduledEvent stat = (ScheduledEvent)we;
                    AddStatBar(stat, go, 0, 0);
                }
                else if (we is DoubleRange)
                {
                    DoubleRange bar = (DoubleRange)we;
                    AddSkillSlider(bar, go, 0, 0);
                }
            }
        }

        // The counter is set to base + 100 however many depths the children used. For example,
        // _currIDX 20 gives base 21, and the next element after the subwindow starts at 121.
        _currIDX = base_depth + 100;
	}

    void AddScrollWindow(RowCollection swd, GameObject parent, float xOffset, float yOffset)
    {
        GameObject go = CameraLookup.AddChild(parent, ScrollWindowPrefab);

        float x = (float)swd.OffsetX;
        float y = (float)swd.OffsetY;

        go.transform.localPosition = new Vector3(xOffset + x, -(y + yOffset), 0);

        float w = (float)swd.ScaleX;
        float h = (float)swd.ScaleY;
        float e = (float)swd.Height;
        DynamicWindowScrollWindow scrollWindow = go.GetComponent<DynamicWindowScrollWindow>();
        scrollWindow.Width = w;
        scrollWindow.Height = h;
        scrollWindow.ElementHeight = e;
        // The scroll panel is drawn one depth above this window's panel.
        go.GetComponent<UIPanel>().depth = GetComponent<UIPanel>().depth + 1;

        if (swd.Cells != null)
        {
            int i = 0;
            if (swd.Cells != null)
            {
                foreach (RecordRow uae in swd.Cells)
                {
                    // Each row becomes its own child object, named ScrollElement0, ScrollElement1
                    // and so on, and its cells are placed at zero offsets inside it.
                    GameObject se = CameraLookup.AddChild(go);
                    se.name = "ScrollElement" + i;

                    if (uae.Cells != null)
                    {
                        foreach (RecordBase welem in uae.Cells)
                        {
                            if (welem is MessageRecord)
                            {
                                MessageRecord uae2 = (MessageRecord)welem;
                                AddButton(uae2, se, 0, 0);
                            }
                            else if (welem is ItemRecord)
                            {
                                ItemRecord ld = (ItemRecord)welem;
                                AddLabel(ld, se, 0, 0);
                            }
                            else if (welem is SkillRecord)
                            {
                                SkillRecord imd = (SkillRecord)welem;
                                AddImage(imd, se, 0, 0);
                            }
                            else if (welem is ServerInfo)
                            {
                                ServerInfo uae2 = (ServerInfo)welem;
                                AddUserAction(uae2, se, 0, 0);
                            }
                            else if (welem is CooldownRecord)
                            {
                                CooldownRecord uae2 = (CooldownRecord)welem;
                                AddHotbarAction(uae2, se, 0, 0);
                            }
                            else if (welem is TextPair)
                            {
                                TextPair uae2 = (TextPair)welem;
                                AddTextField(uae2, se, 0, 0);
                            }
                            else if (welem is ObjectReference)
                            {
                                ObjectReference uae2 = (ObjectReference)welem;
                                AddPortrait(uae2, se, 0, 0);
                            }
                            else if (welem is RowCollection)
                            {
                                RowCollection uae2 = (RowCollection)welem;
                                AddScrollWindow(uae2, se, 0, 0);
                            }
                            else if (welem is FloatParameter)
                            {
                                FloatParameter bar = (FloatParameter)welem;
                                AddProgressBar(bar, se, 0, 0);
                            }
                            else if (welem is ScheduledEvent)
                            {
                                ScheduledEvent stat = (ScheduledEvent)welem;
                                AddStatBar(stat, se, 0, 0);
                            }
                            else if (welem is DoubleRange)
                            {
                                DoubleRange bar = (DoubleRange)welem;
                                AddSkillSlider(bar, se, 0, 0);
                            }

                            // This runs after each cell, so colliders from earlier cells are
                            // visited again. In the end, every collider in the row sends mouse
                            // wheel input to the scroll window, and any earlier onScroll handler
                            // on those colliders is replaced.
                            BoxCollider[] boxes = se.GetComponentsInChildren<BoxCollider>();
                            foreach (BoxCollider box in boxes)
                            {
                                UIEventListener listener = box.GetComponent<UIEventListener>();
                                if (!listener)
                                {
                                    listener = box.gameObject.AddComponent<UIEventListener>();
                                }
                                listener.onScroll = scrollWindow.OnScroll;
                            }
                        }
                    }
                    // The row is registered with the scroll window only after all of its cells
                    // have been built.
                    scrollWindow.AddElement(se.transform);

                    ++i;
                }
            }
        }

        // Only one slot is added for the scroll window itself; the elements inside it have already
        // advanced the counter.
        _currIDX++;
    }

    GameObject AddContainerScene(ObjectId2 csd, GameObject parent, float xOffset, float yOffset)
    {
        GameObject go = CameraLookup.AddChild(parent, ContainerScenePrefab);

        float x = (float)csd.OffsetX;
        float y = (float)csd.OffsetY;

        go.transform.localPosition = new Vector3(xOffset + x, -(y + yOffset), 0);
        DynamicWindowContainerElement containerElement = go.GetComponent<DynamicWindowContainerElement>();
        containerElement.Initialize(csd.ObjectId, (float)csd.ScaleX, (float)csd.ScaleY, this, _currIDX);
        _currIDX += 1;

        // Registering the element lets StartDragging and PanelUpdate reach it.
        _containerElements.Add(containerElement);

        return go;
    }

    private GameObject AddLabel(ItemRecord label, GameObject parent, float xOffset, float yOffset)
    {
        UIWidget.PivotPoint alignment;

        // Category sets the pivot: "right" gives TopRight, "center" gives Top, "vcenter" gives
        // Left, and anything else gives TopLeft.
        if (label.Category == "right")
        {
            alignment = UIWidget.PivotPoint.TopRight;
        }
        else if(label.Category == "center")
        {
            alignment = UIWidget.PivotPoint.Top;
        }
        else if(label.Category == "vcenter")
        {
            alignment = UIWidget.PivotPoint.Left;
        }
        else
        {
            alignment = UIWidget.PivotPoint.TopLeft;
        }

        float x = (float)label.OffsetX;
        float y = (float)label.OffsetY;
        // With both scales 0 the label grows freely; with only a width given, it grows in height.
        bool autoWidth = label.ScaleX == 0 && label.ScaleY == 0;
        bool autoHeight = label.ScaleX != 0 && label.ScaleY == 0;

        // The width defaults to 1000 and any nonzero ScaleX is clamped to 20..1000.
        int initialWidth = 1000;
        if (label.ScaleX != 0)
        {
            float localWidth = (float)label.ScaleX;
            initialWidth = (int)Math.Max(20, Math.Min(1000, localWidth));
        }

        float localHeight = (float)label.ScaleY;
        float localTextHeight = 25;
        // The text height defaults to 25 and any nonzero Weight is clamped to 10..128.
        if (label.Weight != 0)
        {
            localTextHeight = (float)Math.Max(10, Math.Min(128, label.Weight));
        }

        bool hasShadow = label.IsEquipped;

        GameObject go = null;


        // Stackable labels use the scrollable prefab, which takes two depth slots and receives
        // Description and IconName directly.
        if(label.IsStackable)
        {
            int initialHeight = (int)Mathf.Clamp(localHeight, localTextHeight, 1000);
            go = CameraLookup.AddChild(parent, ScrollableLabelPrefab);
            go.GetComponent<DynamicWindowScrollableLabel>().Initialize(this, initialWidth, initialHeight, label.Name, label.Description, localTextHeight, alignment, hasShadow, _currIDX, label.IconName);
            go.transform.localPosition = new Vector3(xOffset + x, -(y + yOffset), 0);
            _currIDX += 2;
        }
        else
        {
            bool definedHeight = true;

            // set height to 1000 if not set or is 0
            if (localHeight == 0.0f)
            {
                localHeight = 1000.0f;
                definedHeight = false;
            }

            // clamp height values
            int initialHeight = (int)Mathf.Clamp(localHeight, localTextHeight, 1000);

            go = CameraLookup.AddChild(parent, LabelPrefab);
            UILabel mSprite = go.GetComponent<UILabel>();

            // This truncates, so height 100 with text height 25 gives 4 lines, and an unset height
            // (1000) gives 40.
            mSprite.maxLineCount = (int)((float)initialHeight / localTextHeight);

            // is height is set
            if(definedHeight)
            {
                mSprite.overflowMethod = UILabel.Overflow.ClampContent;
                mSprite.multiLine = true;
            }

            // The automatic size modes are checked after the defined-height setting, so they
            // replace its ClampContent overflow.
            if (autoWidth)
            {
                mSprite.overflowMethod = UILabel.Overflow.ResizeFreely;
            }
            else if (autoHeight)
            {
                mSprite.overflowMethod = UILabel.Overflow.ResizeHeight;
            }

            if (label.IconName == "bold")
            {
                mSprite.fontStyle = FontStyle.Bold;
            }
            else if (label.IconName == "italic")
            {
                mSprite.fontStyle = FontStyle.Italic;
            }
            else if (label.IconName == "boldanditalic")
            {
                mSprite.fontStyle = FontStyle.BoldAndItalic;
            }
            
            if (label.Description != null && label.Description != "")
            {
                foreach (UIFont font in FontLibrary)
                {
                    if (font.name == label.Description)
                    {
                        mSprite.bitmapFont = font;
                    }
                }
            }

            // Dynamic fonts are drawn at three quarters of the size and one pixel lower (y grows
            // downward before it is negated): Weight 20 gives fontSize 15. maxLineCount was
            // already computed from the unscaled height.
            if (mSprite.bitmapFont.isDynamic)
            {
                localTextHeight = localTextHeight * 0.75f;
                y += 1;
            }
            mSprite.fontSize = (int)localTextHeight;
            
            mSprite.text = label.Name;

            mSprite.pivot = alignment;

            if (hasShadow)
            {
                mSprite.effectStyle = UILabel.Effect.Outline;
            }

            if (initialWidth != 0)
            {
                mSprite.width = initialWidth;
            }

            if (initialHeight != 0)
            {
                mSprite.height = initialHeight;
            }

            mSprite.depth = _currIDX;

            go.transform.localPosition = new Vector3(xOffset + x, -(y + yOffset), 0);
            _currIDX++;
        }

        return go;
    }

	private GameObject AddImage(SkillRecord img, GameObject parent, float xOffset, float yOffset)
	{		
		// An empty SkillName means "Simple"; a type other than Simple, Sliced or Object leaves
		// both texture and sprite unset and fails the check below.
		string type = img.SkillName != null && img.SkillName != "" ? img.SkillName : "Simple";

        UIAtlas spriteAtlas = null;
        string spriteName = null;
        Texture2D texture = null;
        Texture2D texture2 = null;

        bool ugly = false;

		switch(type)
		{
			case "Simple":
            case "Sliced":
                spriteName = img.SkillId;

                // A nonzero Level selects the hue-shift material, and its value is passed as _Hue.
                if (img.Level != 0)
                {
                    ugly = true;
                }

			    // Only Simple tries a standalone UI texture first; Sliced always searches the
			    // atlases.
			    if(type == "Simple")
			    {
			        texture = GameUI.GetUITexture(spriteName);
			    }

			    if(texture == null)
			    {
				    foreach(UIAtlas atlas in AtlasLibrary)
				    {
					    if(atlas.GetListOfSprites().Contains(spriteName))
					    {
						    spriteAtlas = atlas;
                            break;
					    }
				    }
			    }
				break;
			case "Object":
                uint id;
                // An id that cannot be parsed leaves texture null; the second lookup, made with
                // the flag true, supplies the mask texture.
                if (uint.TryParse(img.SkillId, out id))
                {
                    texture = GameUI.GetSpriteTextureForClientId(id, false);

                    ugly = true;

                    if (texture != null)
                    {
                        texture2 = GameUI.GetSpriteTextureForClientId(id, true);
                    }
                }
                break;
		}

        if (texture == null)
        {
            // Either a texture or both a sprite name and an atlas must exist; otherwise the error
            // is logged and no object is created.
            if(spriteName == null || spriteName == "" || spriteAtlas == null)
            {
                Debug.Log("[DynamicWindow:AddImage] ERROR: Sprite not found " + spriteName + ", type: " + type);
                return null;
            }
        }

        GameObject go = CameraLookup.AddChild(parent);

		float x = (float)img.OffsetX;
		float y = (float)img.OffsetY;

		float localW = (float)img.ScaleX;
		float localH = (float)img.ScaleY;
        float localOpacity = (float)img.Multiplier;
        // The opacity comes from Multiplier clamped to 0..1, and the Icon color tints RGB but does
        // not replace that opacity.
        localOpacity = (float)Math.Max(0, Math.Min(1, localOpacity));
        Color calculatedColor = new Color(1, 1, 1, localOpacity);

        if (img.Icon != null && img.Icon != "")
        {
            Color tintColor = ColorParser.ParseColor(img.Icon, 0);
            calculatedColor = new Color(tintColor.r, tintColor.g, tintColor.b, localOpacity);
        }

        if (texture != null)
        {
            Material textureMaterial;

            if (ugly)
            {
                textureMaterial = UnityEngine.Object.Instantiate(UISpriteTextureMaterial) as Material;
            }
            else
            {
                textureMaterial = UnityEngine.Object.Instantiate(UITextureMaterial) as Material;
            }
            UITexture thisSprite = go.AddComponent<UITexture>();
            thisSprite.pivot = UIWidget.PivotPoint.TopLeft;
            thisSprite.material = textureMaterial;
            thisSprite.material.mainTexture = texture;
            thisSprite.depth = _currIDX;

            if (ugly)
            {
                // The hue material's properties are set on each render, so they apply to the
                // material being drawn.
                thisSprite.onRender += (Material mat) =>
                {
                    if (texture2 != null)
                    {
                        mat.SetTexture("_Mask", texture2);
                    }

                    mat.SetTexture("_MainTex", texture);
                    mat.SetInt("_Hue", img.Level);
                };
            }

            // A zero size falls back to the texture's pixel size.
            if (localW == 0)
            {
                localW = thisSprite.material.mainTexture.width;
            }

            if (localH == 0)
            {
                localH = thisSprite.material.mainTexture.height;
            }

            thisSprite.color = calculatedColor;
        }
        else
        {
            UISprite mSprite = go.AddComponent<UISprite>();
            mSprite.pivot = UIWidget.PivotPoint.TopLeft;
            mSprite.atlas = spriteAtlas;
            mSprite.spriteName = spriteName;

            // forces the width to be overriden
            mSprite.type = type == "Sliced" ? UIBasicSprite.SpriteType.Sliced : UIBasicSprite.SpriteType.Simple;

            UISpriteData spriteData = mSprite.atlas.GetSprite(spriteName);

            if (spriteData == null)
            {
                Debug.Log("[DynamicWindow:AddImage] ERROR: Sprite not found " + spriteName + ", type: " + type);
                return null;
            }

            if (type != "Object")
            {
                if (localW == 0)
                {
                    // A zero size falls back to the sprite size plus its padding, for example
                    // width 30 with padding 1 and 1 gives 32.
                    localW = spriteData.width + spriteData.paddingLeft + spriteData.paddingRight;
                }

                if (localH == 0)
                {
                    localH = spriteData.height + spriteData.paddingTop + spriteData.paddingBottom;
                }
            }
            else
            {
                if (localW == 0)
                {
                    localW = spriteData.width + spriteData.paddingLeft + spriteData.paddingRight;
                }
                else
                {
                    localW = (spriteData.width + spriteData.paddingLeft + spriteData.paddingRight) * (localW / _UI_SPRITE_DEFAULT_SCALE);
                }

                if (localH == 0)
                {
                    localH = spriteData.height + spriteData.paddingTop + spriteData.paddingBottom;
                }
                else
                {
                    localH = (spriteData.height + spriteData.paddingTop + spriteData.paddingBottom) * (localH / _UI_SPRITE_DEFAULT_SCALE);
                }
            }

            mSprite.color = calculatedColor;
            mSprite.depth = _currIDX;
        }

        go.transform.localPosition = new Vector3(xOffset + x, -(y + yOffset), 0);

        if (go.GetComponent<UIWidget>() == null)
        {
            Debug.Log("WARNING: Using depreciated NGUI localScale.");
            go.transform.localScale = new Vector3(localW, localH, 1);
        }
        else
        {
            go.GetComponent<UIWidget>().height = (int)localH;
            go.GetComponent<UIWidget>().width = (int)localW;
        }

        // An image takes one depth slot.
        _currIDX++;

        return go;
	}

    public bool IsMouseOverContainerElement()
    {
        foreach(DynamicWindowContainerElement element in _containerElements)
        {
            if (element.IsMouseOverElement())
            {
                return true;
            }
        }

        return false;
    }

    public override bool IsMouseOverPanel(Vector3 mousePos)
    {
        Vector3 posInWindow = GetPosInWindow(mousePos);
        // Needs a frame: with no frame prefab _frame is null, and this throws.
        return _frame.IsMouseOverPanel(posInWindow);
    }

    public override void PanelUpdate(FloatingPanel panel)
    {
        // Container elements are updated only when the update is for this window.
        if (panel == this)
        {
            foreach (DynamicWindowContainerElement element in _containerElements)
            {
                element.ElementUpdate();
            }
        }

        base.PanelUpdate(panel);
    }

	private GameObject AddTextField(TextPair tfd, GameObject parent, float xOffset, float yOffset)
	{
        GameObject go = CameraLookup.AddChild(parent, TextFieldPrefab);

        float x = (float)tfd.OffsetX;
        float y = (float)tfd.OffsetY;

        // correct x and y offset
        go.transform.localPosition = new Vector3(xOffset + x, -(y + yOffset), 0);

        // First is the key reported in field data, and Second the initial text.
        string tfName = tfd.First;
        string defaultText = tfd.Second != null ? tfd.Second : "";
        go.name = "TextField" + tfName;

        float width = (float)tfd.ScaleX;
        float height = (float)tfd.ScaleY;

        DynamicWindowTextField textField = go.GetComponent<DynamicWindowTextField>();
        textField.Initialize(width, height, tfName, defaultText, this, _currIDX);

        _textFields.Add(textField);

		// A text field takes two depth slots.
		_currIDX += 2;

		return go;
	}

    public void SendWindowResponse(string message, KeyValuePair<string, string>[] fieldData = null)
    {
        // Lets child elements send their own message name to the owner; field data is not filled
        // in automatically, and without a callback nothing is sent.
        if (_responseCallback != null)
        {
            _responseCallback(_obj, _windowName, message, fieldData);    
        }
    }

    private KeyValuePair<string, string>[] GetFieldData()
    {
        if (_textFields.Count > 0)
        {
            // The pairs follow creation order and duplicate keys are kept; with no text fields the
            // result is null instead of an empty array.
            return _textFields.Select(child => new KeyValuePair<string, string>(child.Key, child.Text)).ToArray();
        }

        return null;
    }

    private GameObject AddPortrait(ObjectReference imd, GameObject parent, float xOffset, float yOffset)
    {
        GameObject go = CameraLookup.AddChild(parent, PortraitPrefab);

        float x = (float)imd.OffsetX;
        float y = (float)imd.OffsetY;

        go.transform.localPosition = new Vector3(xOffset + x, -(y + yOffset), 0);

        ulong id = imd.TargetId;

        go.name = "Portrait" + id;

        float width = (float)imd.ScaleX;
        float height = (float)imd.ScaleY;
        // TargetName is passed to the portrait as its tint and defaults to an empty string.
        string tint = imd.TargetName != null ? imd.TargetName : "";

        go.GetComponent<DynamicWindowPortraitElement>().Initialize(width, height, _currIDX, imd.TargetId, this, tint, imd.IsActive);

        _currIDX++;

        return go;
    }

    private GameObject AddProgressBar(FloatParameter pd, GameObject parent, float xOffset, float yOffset)
    {
        GameObject go = CameraLookup.AddChild(parent, ProgressBarPrefab);

        float x = (float)pd.OffsetX;
        float y = (float)pd.OffsetY;

        float localW = (float)pd.ScaleX;
        float localH = (float)pd.ScaleY;

        string attribName = pd.ParameterName != null ? pd.ParameterName : "";
        string justification = pd.Unit != null ? pd.Unit : "";

        go.transform.localPosition = new Vector3(xOffset + x, -(y + yOffset), 0);
        go.name = "ProgressBar" + attribName;

        go.GetComponent<DynamicWindowProgressBar>().Initialize(localW, localH, _currIDX, attribName, pd.Value, pd.IsEnabled, justification);

        // A progress bar takes four depth slots.
        _currIDX += 4;

        return go;
    }

    private GameObject AddHotbarAction(CooldownRecord uae, GameObject parent, float xOffset, float yOffset)
    {
        string buttonType = uae.Token != null && uae.Token != "" ? uae.Token : "Square";
        GameObject uaPrefab = UserActionPrefabs.FirstOrDefault(prefab => prefab.name == buttonType);

        if (uaPrefab == null)
        {
            // Unlike AddUserAction this logs an error; nothing is created and the counter does not
            // move.
            Debug.LogError("Invalid frame type for user action: " + buttonType);
            return null;
        }

        GameObject go = CameraLookup.AddChild(parent, uaPrefab);
        go.name = uaPrefab.name;
        UIPanel[] panels = go.GetComponentsInChildren<UIPanel>();
        if (panels.Length > 0)
        {
            int current_depth = GetComponent<UIPanel>().depth;
            foreach (UIPanel panel in panels)
            {
                // Panels inside the prefab are moved by this window's panel depth, so their prefab
                // depths become offsets above the window.
                panel.depth = current_depth + panel.depth;
            }
        }

        // The hotbar slot id is Duration minus one: Duration 1 gives slot 0.
        int actionId = (int)uae.Duration - 1;

        HotbarSlot uad = new HotbarSlot(actionId);

        float x = (float)uae.OffsetX;
        float y = (float)uae.OffsetY;

        UIWidget thatWidget = null;

        float imageScale = 48.0f; // Default value
        // "Diamond" raises both the default and the maximum to 64; other types use 48. ScaleX is
        // clamped to 16..max, so for Square, ScaleX 60 becomes 48.
        if(buttonType == "Diamond")
        {
            imageScale = _UI_SPRITE_DEFAULT_SCALE;
        }
        float maxScale = imageScale;

        if (uae.ScaleX != 0)
        {
            imageScale = (float)uae.ScaleX;
            imageScale = (float)Math.Max(16, Math.Min(maxScale, imageScale));
        }

        go.transform.localPosition = new Vector3(xOffset + x, -(y + yOffset), 0);

        thatWidget = go.GetComponent<UIWidget>();
        if (thatWidget == null)
        {
            // Without a root widget the scale is relative to the maximum size: a 32-pixel Square
            // gives 32/48, about 0.67.
            go.transform.localScale = new Vector3(imageScale / maxScale, imageScale / maxScale, 1);
        }
        else
        {
            thatWidget.height = (int)imageScale;
            thatWidget.width = (int)imageScale;
        }
        
        Transform componentChild; 

        string pathToComponentChild = "Icon/IconSprite";
        componentChild = go.transform.Find(pathToComponentChild);
        if (componentChild != null)
        {
           // IconSprite and IconObject share the base depth; the layers above reach +6 for
           // SlotText, which accounts for the seven slots reserved below.
           componentChild.GetComponent<UISprite>().depth = _currIDX;
        }

        pathToComponentChild = "Icon/IconObject";
        componentChild = go.transform.Find(pathToComponentChild);
        if (componentChild != null)
        {
            componentChild.GetComponent<UITexture>().depth = _currIDX;
        }

        pathToComponentChild = "Icon/CooldownSlider";
        componentChild = go.transform.Find(pathToComponentChild);
        if (componentChild != null)
        {
            componentChild.GetComponent<UISprite>().depth = _currIDX + 1;
        }

        pathToComponentChild = "Icon/Disabled";
        componentChild = go.transform.Find(pathToComponentChild);
        if (componentChild != null)
        {
            componentChild.GetComponent<UISprite>().depth = _currIDX + 2;
        }

        pathToComponentChild = "Icon/Frame";
        componentChild = go.transform.Find(pathToComponentChild);
        if (componentChild != null)
        {
            componentChild.GetComponent<UISprite>().depth = _currIDX + 3;
        }

        pathToComponentChild = "Icon/FrameHover";
        componentChild = go.transform.Find(pathToComponentChild);
        if (componentChild != null)
        {
            componentChild.GetComponent<UISprite>().depth = _currIDX + 4;
        }

        pathToComponentChild = "Icon/Hotkey";
        componentChild = go.transform.Find(pathToComponentChild);
        if (componentChild != null)
        {
            componentChild.GetComponent<UILabel>().depth = _currIDX + 5;
        }

        pathToComponentChild = "Icon/SlotText";
        componentChild = go.transform.Find(pathToComponentChild);
        if (componentChild != null)
        {
            componentChild.GetComponent<UILabel>().depth = _currIDX + 6;
        }

        UserActionElement component = go.GetComponent<UserActionElement>();
        component.Action = uad;
        // Dragging is allowed only when the record's IsReady flag is set.
        component.IsDraggable = uae.IsReady;

        _currIDX += 7;

        return go;
    }

    private GameObject GetPrefabByName(string name, GameObject[] prefabs)
    {
        // An exact name match is tried first and null entries are skipped there; an empty or null
        // name goes straight to the "Default" lookup, and with neither the result is null.
        if (name != null && name != "")
        {
            foreach (GameObject prefab in prefabs)
            {
                if (prefab != null && prefab.name == name)
                {
                    return prefab;
                }
            }
        }

        foreach (GameObject prefab in prefabs)
        {
            if (prefab.name == "Default")
            {
                return prefab;
            }
        }

        return null;
    }
	
	// Handle special clientside commands
	void HandleClientCommand(string command)
	{
		// Parse and execute
		string[] results = command.Split(' ');
		
		// Only the exact form "target <id>", with one space, is handled; extra spaces produce more
		// parts and the command does nothing. For "target 42", mobile 42 gets HandleMouseUp.
		if(results.Length == 2 && results[0] == "target")
		{
			ulong obj = 0;
			// A non-numeric id or an id with no known mobile object is ignored silently.
			if(ulong.TryParse(results[1], out obj))
			{
				MobileInstance other = ClientObjectManager.Instance.GetMobileObjectById(obj);
				if(other != null)
				{
					other.HandleMouseUp();
				}
			}
		}
	}
}
