using System.Linq;
using UnityEngine;
using ZenFulcrum.EmbeddedBrowser;

public static partial class BootScene
{
    /// <summary>
    /// The panel manager's window prefabs, the world context menu, and what the inventory jobs need of the world
    /// prefabs: the chest's interior, the item and backpack objects (client ids 5 and 6), the player's model.
    /// </summary>
    static partial void BuildWindows(GameUI ui)
    {
        FloatingPanelManager panels = ui.GetComponent<FloatingPanelManager>();
        panels.DynamicWindowPrefab = BuildDynamicWindow();
        panels.HtmlWindowPrefab = Panel<HtmlWindow>("HtmlWindow");
        panels.HtmlWindowPrefab.gameObject.AddComponent<Browser>();
        panels.ContainerWindowPrefab = BuildContainerWindow();
        EngineHost.RegisterResource("UITextureMat", new Material(Shader.Find("Unlit/Texture")));

        // At the cursor, in UI units from the top left; its rows are the menu button's rows.
        ui.ContextMenuPanel = Add<ContextMenuPanel>(ui.TopLeftAnchor.gameObject, "ContextMenu");
        ui.ContextMenuPanel.ContextMenuItemPrefab = ui.HUDParent.GetComponentInChildren<ContextMenuPanel>(true).ContextMenuItemPrefab;
        Add<UISprite>(ui.ContextMenuPanel.gameObject, "Background");
        ui.ContextMenuPanel.gameObject.SetActive(false);

        // The menu bar: a button for each window toggle but the shop's (the HUD's), shown while its action is enabled
        // and lit while its window is open.
        GameObject bar = Child(ui.HUDParent, "MenuBar");
        foreach (string name in MenuBarButton.NameMapping.Keys.Where(name => name != "ShopButton"))
        {
            GameObject button = Button(bar, name, name.Replace("Button", ""), null, "OnMouseClick");
            button.AddComponent<MenuBarButton>().ButtonObj = button.GetComponent<UIImageButton>();
        }
        // Its collapse button slides the bar aside and back (ButtonBar's tween, with its sound), kept in PlayerPrefs.
        ButtonBar buttons = bar.AddComponent<ButtonBar>();
        bar.AddComponent<FMODUISound>();
        buttons.ExpandTween = bar.AddComponent<TweenPosition>();
        buttons.ExpandTween.to = new Vector3(buttons.CollapsedX, 0f, 0f);
        buttons.ExpandTween.enabled = false;
        buttons.ExpandTween.onFinished.Add(new EventDelegate(buttons, "TweenFinished"));
        Button(bar, "CollapseButton", "<", bar, "CollapseButtonClicked");

        ((GameObject)Resources.Load("Prefabs/WorldObjects/Chest")).AddComponent<ContainerObject>().ContainerScenePrefab = BuildContainerScene("ChestScene");
        ClientObjectManager objects = ((GameObject)Resources.Load("Prefabs/ClientObjectManager")).GetComponent<ClientObjectManager>();
        objects.ClientObjectLibrary = objects.ClientObjectLibrary.Concat(new[] { "Prefabs/WorldObjects/Item", "Prefabs/WorldObjects/Backpack" }).ToArray();
        objects.ClientObjectLibraryCache = new GameObject[objects.ClientObjectLibrary.Length];
        Prefab("Prefabs/WorldObjects/Item").AddComponent<ClientObject>();
        GameObject backpack = Prefab("Prefabs/WorldObjects/Backpack");
        backpack.AddComponent<ClientObject>();
        backpack.AddComponent<EquipmentObject>().EquipmentSlot = "Backpack";
        backpack.AddComponent<ContainerObject>().ContainerScenePrefab = BuildContainerScene("BackpackScene");
        // The paperdoll shows the mobile's "Model" (its attach point); its equipment controller fits what the player wears.
        Add<Animator>((GameObject)Resources.Load("Prefabs/WorldObjects/Player"), "Model").gameObject.AddComponent<EquipmentController>();
    }

    // The hat (client id 20, after the props): an item worn on the head, its worn model (a brim) for the player's body.
    private static void BuildHat(ClientObjectManager objects)
    {
        GameObject hat = ClientPrefab(objects, "Prefabs/WorldObjects/Hat");
        hat.AddComponent<ClientObject>();
        EquipmentObject wearable = hat.AddComponent<EquipmentObject>();
        wearable.EquipmentSlot = "Head";
        GameObject worn = EngineHost.CreatePrefab("WornHat");
        Mesh(worn, "Brim", "Felt").gameObject.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(0.5f, 0.5f, 0.2f)) };
        wearable.WearerPrefabs = new[] { new EquipmentObject.WearerPrefab { ClientId = 1, Prefab = worn } };
        Blank("UI/Items/Object" + (objects.ClientObjectLibrary.Length - 1), 64);
    }

    private static T Panel<T>(string name) where T : FloatingPanel
    {
        GameObject prefab = UIPrefab(name);
        prefab.AddComponent<UIPanel>();
        return prefab.AddComponent<T>();
    }

    /// <summary>
    /// The server-described window: the frame and buttons it picks by server-given name ("Default" when unnamed),
    /// and the element prefabs the stand-in server's windows use.
    /// </summary>
    private static FloatingPanel BuildDynamicWindow()
    {
        DynamicWindow window = Panel<DynamicWindow>("DynamicWindow");
        window.gameObject.AddComponent<FMODUISound>();
        window.DefaultButtonSprites = new DynamicWindow.ButtonSpriteDefinition[0];
        UIFont font = EngineHost.CreatePrefab("Font").AddComponent<UIFont>();
        window.FontLibrary = new[] { font };

        GameObject frame = UIPrefab("Default");
        DynamicWindowDefaultWindowFrame defaultFrame = frame.AddComponent<DynamicWindowDefaultWindowFrame>();
        defaultFrame.Frame = Add<UISprite>(frame, "Frame").transform;
        defaultFrame.TitleLabel = Label(frame, "Title");
        Button(frame, "CloseButton", "X", null, "OnCloseClicked");
        defaultFrame.Handle = DragHandle(frame);
        window.WindowFramePrefabs = new[] { frame };

        // "Default" reports its click and the pointer onto and off it to the window; "Backpack" opens the pack of the
        // mobile it names and shows the pack's tooltip itself.
        GameObject button = WindowButton("Default");
        button.AddComponent<DynamicWindowDefaultButton>();
        WindowMessages(button);
        GameObject backpack = WindowButton("Backpack");
        DynamicWindowBackpackButton pack = backpack.AddComponent<DynamicWindowBackpackButton>();
        pack.ButtonObj = backpack.GetComponent<UIImageButton>();
        UIEventTrigger hover = backpack.AddComponent<UIEventTrigger>();
        hover.onHoverOver.Add(new EventDelegate(pack, "OnButtonMouseOver"));
        hover.onHoverOut.Add(new EventDelegate(pack, "OnButtonMouseOut"));
        window.ButtonPrefabs = new[] { button, backpack };

        // Labels show live stat sums ([STAT:a+b]) and countdowns ([TIMER:s], [CLOCK:s]).
        window.LabelPrefab = UIPrefab("Label");
        window.LabelPrefab.AddComponent<UILabel>().bitmapFont = font;
        window.LabelPrefab.AddComponent<DynamicWindowLabelStatParser>();
        window.LabelPrefab.AddComponent<DynamicWindowLabelTimerParser>();

        window.TextFieldPrefab = UIPrefab("TextField");
        window.TextFieldPrefab.AddComponent<BoxCollider>();
        window.TextFieldPrefab.AddComponent<DynamicWindowTextField>().textField = Input(window.TextFieldPrefab, "Input").gameObject;

        window.ScrollWindowPrefab = UIPrefab("ScrollWindow");
        window.ScrollWindowPrefab.AddComponent<UIPanel>();
        window.ScrollWindowPrefab.AddComponent<DynamicWindowScrollWindow>();
        Child(window.ScrollWindowPrefab, "Elements");
        UIScrollBar bar = Add<UIScrollBar>(window.ScrollWindowPrefab, "Scroll Bar");
        bar.gameObject.AddComponent<UIWidget>();
        bar.backgroundWidget = Add<UISprite>(bar.gameObject, "Background");
        bar.value = 0f;

        // The paperdoll: the mobile rendered in a scene of its own, with a camera that picks its equipment.
        window.PortraitPrefab = UIPrefab("Portrait");
        window.PortraitPrefab.AddComponent<UIPanel>();
        DynamicWindowPortraitElement portrait = window.PortraitPrefab.AddComponent<DynamicWindowPortraitElement>();
        portrait.Silhouette = Add<UISprite>(window.PortraitPrefab, "Silhouette");
        UITexture character = Add<UITexture>(window.PortraitPrefab, "CharacterTexture");
        character.pivot = UIWidget.PivotPoint.TopLeft;
        character.gameObject.AddComponent<BoxCollider>();
        character.autoResizeBoxCollider = true;
        portrait.EquipmentScenePrefab = EngineHost.CreatePrefab("EquipmentScene");
        portrait.EquipmentScenePrefab.AddComponent<EquipmentScene>();
        portrait.EquipmentScenePrefab.AddComponent<PlaceholderView>();
        GameObject cameras = Child(portrait.EquipmentScenePrefab, "CameraTarget");
        Add<Camera>(cameras, "CharacterCamera");
        Add<Camera>(cameras, "PickerCamera").gameObject.AddComponent<MouseObjectPicker>();
        BuildElements(window, font);
        return window;
    }

    // A window's button messages, which DynamicWindowDefaultButton.Initialize points at the window: its click and the
    // pointer onto and off it.
    private static void WindowMessages(GameObject button)
    {
        Message(button, null, "OnButtonClicked", UIButtonMessage.Trigger.OnClick);
        Message(button, null, "OnButtonMouseOver", UIButtonMessage.Trigger.OnMouseOver);
        Message(button, null, "OnButtonMouseOut", UIButtonMessage.Trigger.OnMouseOut);
    }

    private static GameObject WindowButton(string name)
    {
        GameObject button = UIPrefab(name);
        button.AddComponent<BoxCollider>();
        button.AddComponent<UIImageButton>().target = Add<UISprite>(button, "Background");
        Label(button, "Label");
        return button;
    }

    /// <summary>
    /// The container window: the rendered interior, the list view of the contents with its drop area, the button
    /// banks (the player's own containers, others' with Loot all) and Close.
    /// </summary>
    private static FloatingPanel BuildContainerWindow()
    {
        ContainerPanel panel = Panel<ContainerPanel>("ContainerWindow");
        GameObject go = panel.gameObject;
        Add<UITexture>(go, "Texture");
        panel.NameLabel = Label(go, "Name");
        panel.CloseButton = Button(go, "CloseButton", "X", go, "OnCloseButtonClicked");
        // The bar along the window's top: the pointer on it shows the button bank, a press on it drags the window.
        panel.ButtonBarHandle = Add<UIWidget>(go, "ButtonBarHandle");
        panel.ButtonBarHandle.gameObject.AddComponent<BoxCollider>();
        panel.ButtonBarHandle.autoResizeBoxCollider = true;
        panel.ButtonBarHandle.pivot = UIWidget.PivotPoint.TopLeft;
        panel.ButtonBarHandle.width = 280;
        panel.ButtonBarHandle.height = 20;
        Message(panel.ButtonBarHandle.gameObject, go, "OnHandlePressed", UIButtonMessage.Trigger.OnPress);
        panel.MyContainerButtonBankParent = Child(go, "MyButtons");
        panel.OtherContainerButtonBankParent = Child(go, "OtherButtons");
        foreach (GameObject bank in new[] { panel.MyContainerButtonBankParent, panel.OtherContainerButtonBankParent })
        {
            bank.AddComponent<TweenAlpha>();
            Button(bank, "ExpandButton", "List", go, "OnListViewToggleClicked");
            Button(bank, "PlusButton", "+", go, "OnPlusButtonClicked");
            Button(bank, "MinusButton", "-", go, "OnMinusButtonClicked");
        }
        GameObject lootAll = Button(panel.OtherContainerButtonBankParent, "LootAllButton", "Loot all", go, "OnLootAllButtonClicked");
        Message(lootAll, go, "OnLootAllEnter", UIButtonMessage.Trigger.OnMouseOver);
        Message(lootAll, go, "OnLootAllExit", UIButtonMessage.Trigger.OnMouseOut);
        panel.ListViewParent = Child(go, "ListView");
        panel.ListViewFrameTrans = Child(panel.ListViewParent, "Frame").transform;
        panel.ListViewItemsParent = Child(panel.ListViewParent, "Items");
        panel.ListViewWeightLabel = Label(panel.ListViewParent, "Weight");
        panel.ListViewScrollBar = Bar<UIScrollBar>(panel.ListViewParent, "ScrollBar", 20, 156);
        Button(panel.ListViewParent, "DropArea", "", go, "HandleListViewDropAreaClick");

        GameObject row = UIPrefab("ListViewItem");
        ContainerListViewElement element = row.AddComponent<ContainerListViewElement>();
        element.ItemParent = Child(row, "Item");
        element.ItemName = Label(element.ItemParent, "Name");
        element.ItemIcon = Add<UITexture>(element.ItemParent, "Icon");
        Child(row, "ItemButton").AddComponent<BoxCollider>();
        panel.ListViewItemElementPrefab = row;
        return panel;
    }

    /// <summary>
    /// A container's interior: its camera, the container mesh, the volume items must fit in and the plane they drop on.
    /// </summary>
    private static GameObject BuildContainerScene(string name)
    {
        GameObject prefab = EngineHost.CreatePrefab(name);
        prefab.AddComponent<ContainerScene>();
        Add<Camera>(Child(prefab, "CameraTarget"), "ContainerCamera").gameObject.SetActive(false);
        Add<MeshCollider>(prefab, "Container");
        Add<BoxCollider>(prefab, "DropVolume");
        Add<BoxCollider>(prefab, "DropPlane");
        return prefab;
    }
}
