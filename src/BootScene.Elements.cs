using System.Linq;
using UnityEngine;

public static partial class BootScene
{
    /// <summary>
    /// The rest of what a server-described window can hold: the character frame with its two side panels, the button
    /// kinds the windows name (simple, toggle, check, activated, two-label), the action square for abilities and
    /// hotbar slots, the scrollable label, map, progress bar, stat bar, skill slider and container view.
    /// </summary>
    private static void BuildElements(DynamicWindow window, UIFont font)
    {
        window.WindowFramePrefabs = window.WindowFramePrefabs.Append(CharacterFrame()).ToArray();

        // A simple button only shows its state: nothing hands its clicks on to the window.
        GameObject simple = WindowButton("Simple");
        simple.AddComponent<DynamicWindowSimpleButton>();
        // A toggle steps through its states (a sprite each) on every click and then reports it.
        GameObject toggle = WindowButton("Toggle");
        DynamicWindowToggleButton states = toggle.AddComponent<DynamicWindowToggleButton>();
        states.StateSpritesDefault = states.StateSpritesHover = new[] { "ToggleOff", "ToggleOn" };
        WindowMessages(toggle);
        // A check box reports each change of its state; the pointer onto and off it goes to the window.
        GameObject check = WindowButton("Check");
        check.AddComponent<DynamicWindowCheckButton>();
        Message(check, null, "OnButtonMouseOver", UIButtonMessage.Trigger.OnMouseOver);
        Message(check, null, "OnButtonMouseOut", UIButtonMessage.Trigger.OnMouseOut);
        Add<UISprite>(check, "Checkmark").spriteName = "Checkmark";
        UIToggle checkToggle = check.AddComponent<UIToggle>();
        checkToggle.eventReceiver = check;
        checkToggle.functionName = "OnChecked";
        // An activated button lights its frame when the server names it "activated".
        GameObject activated = WindowButton("Activated");
        activated.AddComponent<DynamicWindowActivatedButton>();
        WindowMessages(activated);
        Add<UISprite>(activated, "Activated").spriteName = "ButtonActivated";
        // A two-label button splits its caption at '|' into a name and a value.
        GameObject twoLabel = WindowButton("TwoLabel");
        twoLabel.AddComponent<DynamicWindowTwoLabelButton>();
        WindowMessages(twoLabel);
        Label(twoLabel, "Label1");
        Label(twoLabel, "Label2");
        window.ButtonPrefabs = window.ButtonPrefabs.Concat(new[] { simple, toggle, check, activated, twoLabel }).ToArray();

        window.UserActionPrefabs = new[] { ActionSquare(UIPrefab("Square")) };

        window.ScrollableLabelPrefab = UIPrefab("ScrollableLabel");
        window.ScrollableLabelPrefab.AddComponent<UIPanel>();
        window.ScrollableLabelPrefab.AddComponent<DynamicWindowScrollableLabel>();
        Add<UIScrollBar>(window.ScrollableLabelPrefab, "Scroll Bar").gameObject.AddComponent<UIWidget>();
        UILabel text = Label(window.ScrollableLabelPrefab, "Label");
        text.bitmapFont = font;
        text.overflowMethod = UILabel.Overflow.ResizeHeight;

        window.MapPrefab = UIPrefab("Map");
        DynamicWindowMapElement map = window.MapPrefab.AddComponent<DynamicWindowMapElement>();
        map.MapSprite = Add<UITexture>(window.MapPrefab, "MapTexture");
        map.MapSprite.gameObject.AddComponent<BoxCollider>();
        map.MapSprite.gameObject.AddComponent<TweenColor>().enabled = false;
        Message(map.MapSprite.gameObject, window.MapPrefab, "OnMapClicked", UIButtonMessage.Trigger.OnClick);
        map.PlayerIndicator = Add<UISprite>(window.MapPrefab, "PlayerIndicator").gameObject;
        map.PlayerIndicator.GetComponent<UISprite>().spriteName = "PlayerArrow";

        // The timed bar (hidden at its end when the server asks) and the bar of a destructible's stat.
        window.ProgressBarPrefab = UIPrefab("ProgressBar");
        window.ProgressBarPrefab.AddComponent<UISlider>();
        window.ProgressBarPrefab.AddComponent<DynamicWindowProgressBar>();
        Bar(window.ProgressBarPrefab, "Frame", "Foreground");
        window.StatBarPrefab = UIPrefab("StatBar");
        window.StatBarPrefab.AddComponent<UISlider>();
        window.StatBarPrefab.AddComponent<DynamicWindowStatBar>().Label = Bar(window.StatBarPrefab, "BG", "Foreground");

        window.SkillSliderPrefab = BuildSkillSlider();

        window.ContainerScenePrefab = UIPrefab("ContainerView");
        window.ContainerScenePrefab.AddComponent<DynamicWindowContainerElement>();
        Add<UITexture>(window.ContainerScenePrefab, "Texture");

        window.UITextureMaterial = new Material(Shader.Find("Unlit/Texture"));
        window.UISpriteTextureMaterial = new Material(Shader.Find("Unlit/Texture"));
    }

    private static UILabel Bar(GameObject bar, string back, string fill)
    {
        Add<UISprite>(bar, back);
        Add<UISprite>(bar, fill);
        return Label(bar, "Label");
    }

    /// <summary>
    /// The character frame: the default frame's parts (the sheet 300 by 370, where the pointer is over the window) and a
    /// side panel left and right, each sliding out on its expand button and holding the window's sub-windows (shown
    /// only when one was sent).
    /// </summary>
    private static GameObject CharacterFrame()
    {
        GameObject prefab = UIPrefab("CharacterWindow");
        DynamicWindowCharacterWindowFrame frame = prefab.AddComponent<DynamicWindowCharacterWindowFrame>();
        UISprite sheet = Add<UISprite>(prefab, "Frame");
        sheet.transform.localPosition = new Vector3(150f, 0f, 0f);
        sheet.width = 300;
        sheet.height = 370;
        frame.Frame = sheet.transform;
        frame.TitleLabel = Label(prefab, "Title");
        Button(prefab, "CloseButton", "X", null, "OnCloseClicked");
        DragHandle(prefab);
        frame.LeftFrame = SidePanel(prefab, "LeftFrame", -34f, -250f);
        frame.RightFrame = SidePanel(prefab, "RightFrame", 34f, 250f);
        return prefab;
    }

    // The title bar: a press on it starts dragging the window.
    private static Transform DragHandle(GameObject frame)
    {
        GameObject handle = Child(frame, "Handle");
        handle.transform.localPosition = new Vector3(0f, -17f, 0f);
        handle.AddComponent<UIWidget>().height = 35;
        handle.AddComponent<BoxCollider>().size = new Vector3(156f, 35f, 1f);
        Message(handle, null, "StartDragging", UIButtonMessage.Trigger.OnPress);
        return handle.transform;
    }

    private static GameObject SidePanel(GameObject frame, string name, float collapsed, float expanded)
    {
        GameObject side = Child(frame, name);
        TweenPosition slide = side.AddComponent<TweenPosition>();
        slide.from = new Vector3(collapsed, 0f, 0f);
        slide.to = new Vector3(expanded, 0f, 0f);
        slide.enabled = false;
        Add<UISprite>(side, name + "Sprite");
        Child(side, "SubwindowParent");
        GameObject expand = Button(side, "ExpandButton", name == "LeftFrame" ? "<" : ">", frame, "OnExpandButtonClicked");
        // A button's size, so the pointer stays on it when the hover nudges the panel 3 units.
        expand.GetComponent<BoxCollider>().size = new Vector3(20f, 40f, 1f);
        Message(expand, frame, "OnExpandButtonMouseOver", UIButtonMessage.Trigger.OnMouseOver);
        Message(expand, frame, "OnExpandButtonMouseOut", UIButtonMessage.Trigger.OnMouseOut);
        return side;
    }

    /// <summary>
    /// An action square (a window's ability or hotbar action, or a hotbar slot): the icon with its sprite, item
    /// texture, caption, cooldown, hotkey and slot number, the frame, and the empty slot's frame.
    /// </summary>
    private static GameObject ActionSquare(GameObject square)
    {
        square.AddComponent<UIWidget>().width = square.GetComponent<UIWidget>().height = 48;
        square.AddComponent<BoxCollider>().size = new Vector3(48f, 48f, 1f);
        square.AddComponent<UserActionElement>();
        GameObject icon = Child(square, "Icon");
        Add<UISprite>(icon, "Background");
        Add<UISprite>(icon, "IconSprite");
        Add<UITexture>(icon, "IconObject");
        Label(icon, "IconText");
        UISlider cooldown = Add<UISlider>(icon, "CooldownSlider");
        cooldown.value = 0f;
        cooldown.gameObject.AddComponent<UISprite>();
        Add<UISprite>(icon, "Disabled").gameObject.SetActive(false);
        Add<UISprite>(icon, "FrameHover");
        Add<UISprite>(icon, "Activated").gameObject.SetActive(false);
        Label(icon, "Hotkey");
        Label(icon, "SlotText");
        GameObject frame = Add<UISprite>(icon, "Frame").gameObject;
        frame.AddComponent<UIImageButton>();
        Add<UISprite>(frame, "Lock").gameObject.SetActive(false);
        Label(Child(square, "Slot"), "SlotText").transform.parent.gameObject.SetActive(false);
        return square;
    }

    /// <summary>
    /// The skill slider: the skill's level bar and label, the bar of what was achieved, and the cap slider (its track
    /// as wide as the bar) whose thumb reports a new cap when released.
    /// </summary>
    private static GameObject BuildSkillSlider()
    {
        GameObject prefab = UIPrefab("SkillSlider");
        DynamicWindowSkillSlider slider = prefab.AddComponent<DynamicWindowSkillSlider>();
        Add<UISprite>(prefab, "BarBG").width = 350;
        slider.SkillLevelBar = Add<UISprite>(prefab, "SkillLevelBar").transform;
        slider.AchievedLevelBar = Add<UISprite>(prefab, "AchievedLevelBar").transform;
        slider.SkillLevelBar.GetComponent<UISprite>().width = slider.AchievedLevelBar.GetComponent<UISprite>().width = 350;
        slider.SkillLevelLabel = Label(prefab, "SkillLevelLabel");
        slider.CapSlider = Add<UISlider>(prefab, "CapSlider");
        slider.CapSlider.gameObject.AddComponent<BoxCollider>().size = new Vector3(350f, 20f, 1f);
        UIWidget Area(string name, int width)
        {
            UIWidget area = Add<UIWidget>(slider.CapSlider.gameObject, name);
            area.width = width;
            area.height = 20;
            area.gameObject.AddComponent<BoxCollider>();
            area.ResizeCollider();
            return area;
        }
        slider.CapSlider.foregroundWidget = Area("FG", 350);
        slider.CapSlider.thumb = Area("Thumb", 12).transform;
        slider.CapSlider.thumb.gameObject.AddComponent<UIEventListener>();
        GameObject ticks = Child(prefab, "Ticks");
        for (int i = 1; i < 4; i++)
        {
            Add<UISprite>(ticks, "Tick" + i).transform.localPosition = new Vector3(350f * i / 4, 0f, 0f);
        }
        return prefab;
    }
}
