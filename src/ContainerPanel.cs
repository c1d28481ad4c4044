/*
 * A floating panel that shows a container's contents in two ways: a zoomable texture rendered by a
 * ContainerScene, and a sortable, filterable list with six visible rows. Initialize binds the
 * scene and container, restores any view state saved for that container id, and builds the list.
 * PanelUpdate then runs every frame. It closes the panel when the player is more than 5 units
 * away, tracks the hovered object, positions a carried object, turns clicks into drop, pickup and
 * use requests, and refreshes the labels and list scrolling. Window-local mouse positions become
 * texture positions through GetPosInContainerTexture, and then scene positions by multiplying by
 * 1.5 / zoomFactor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ContainerPanel : FloatingPanel {
    /// <summary>
    /// Zoom is clamped to [1, 1.5]. The plus and minus buttons step it by 0.25, and the scroll
    /// wheel adds its raw axis value.
    /// </summary>
    static readonly float minZoomFactor = 1f;
    static readonly float maxZoomFactor = 1.5f;
    static readonly float defaultZoomFactor = 1f;
    float zoomFactor = defaultZoomFactor;
    List<ContainerListViewElement> listViewItems = new List<ContainerListViewElement>();
    /// <summary>
    /// Static, so it outlives each panel instance. It is keyed by the container owner id, written
    /// in CloseWindow and read back in Initialize.
    /// </summary>
    static Dictionary<ulong, ViewState> containerStateDictionary = new Dictionary<ulong, ViewState>();
    /// <summary>
    /// Either "All" or the name of a ClientObject.ObjectCategory member, which ContainerIsItemType
    /// parses.
    /// </summary>
    string currentFilterType = "All";
    SortMode currentFilterSortType;

    public class ViewState
    {
        public float Zoom;
        public float ScrollPosition;
        public bool IsOpen;
        public string Category;
        public ContainerPanel.SortMode Sort;
    }

    public enum SortMode
    {
        Alphabetical,
        Amount,
        Weight
    }
    public GameObject ListViewParent;
    public GameObject OtherContainerButtonBankParent;
    public GameObject MyContainerButtonBankParent;
    public GameObject ListViewItemsParent;
    public GameObject ListViewItemElementPrefab;
    public Transform ListViewFrameTrans;

    public UILabel NameLabel;
    public UILabel ListViewWeightLabel;
    public UIScrollBar ListViewScrollBar;
    public GameObject CloseButton;
    public UIWidget ButtonBarHandle;

    /// <summary>
    /// Height of one list row in UI units. Row n sits at y = -26 * n.
    /// </summary>
    static readonly float listItemSize = 26;
    static readonly int numListItemsToDisplay = 6;
    /// <summary>
    /// PanelUpdate closes the window once the player is farther than this from the container's
    /// top-level object.
    /// </summary>
    static readonly float maxDistanceFromContainer = 5f;

    public ulong ContainerId {
        get {
            if (inventoryContainer != null)
                return inventoryContainer.OwnerObjectId;
            // Returns 0 until Initialize has assigned a container.
            return 0;
        }
    }

    public ContainerScene Scene {
        get {
            return containerScene;
        }
    }

    public ClientObject HoveredObject {
        get {
            return CurMouseOverContainerObject;
        }
    }

    public bool IsListViewOpen {
        get {
            return ListViewParent.activeInHierarchy;
        }
    }

    /// <summary>
    /// Horizontal offset of the texture's centre within the window. GetPosInContainerTexture and
    /// WorldToScreenPoint both use it.
    /// </summary>
    public Vector2 ContentOffset
    {
        get
        {
            return new Vector2(140f, 0f);
        }
    }

    ContainerScene containerScene;
    ContainerObject inventoryContainer;
    /// <summary>
    /// Set each frame while an object is carried. It tells HandleLeftClickUp whether
    /// containerDropPos may be used for a drop onto empty space.
    /// </summary>
    bool containerDropPositionValid;
    /// <summary>
    /// The drop position in the scene's local space, converted by
    /// ContainerScene.ConvertDropPosToLocal.
    /// </summary>
    Vector3 containerDropPos;
    bool windowIsOnTop;
    /// <summary>
    /// The scene's texture size divided by 1.5, so that at zoom 1 the widget is 1/1.5 of the render
    /// target size.
    /// </summary>
    Vector2 containerTextureSizeMeters;
    /// <summary>
    /// The item pressed on and not yet released. PanelUpdate turns it into a pickup once the button
    /// is held for dragSelectTime or the mouse moves more than dragDistance.
    /// </summary>
    DynamicObject mouseDownInventory;
    Vector3 mouseDownPos = new Vector3();
    float mouseDownTime = 0;
    int listViewScrollIndex = 0;
    int numElemsInList = 0;
    float listViewItemStartY = 0;

    UITexture containerTexture;

    public float dragDistance = 2;
    float dragSelectTime = 0.3f;

    Transform listViewParent;
    Transform buttonBankParent;
    /// <summary>
    /// Remembers the last hover state of the button bar handle, so the fade tweens fire only on a
    /// change.
    /// </summary>
    bool mouseOverButtonHandle = false;

    /// <summary>
    /// Sizes the texture widget from the scaled texture size and the zoom. The bottom pivot and y =
    /// 0 make it grow upward from the panel origin. containerTextureSizeMeters and containerScene
    /// must be set before this is called.
    /// </summary>
    void UpdateContainerTexturePosition()
    {
        containerTexture.height = (int)(containerTextureSizeMeters.y * zoomFactor);
        containerTexture.width = (int)(containerTextureSizeMeters.x * zoomFactor);
        containerTexture.pivot = UIWidget.PivotPoint.Bottom;
        containerTexture.transform.localPosition = new Vector3(containerTexture.transform.localPosition.x, 0f, containerTexture.transform.localPosition.z);
        if(CloseButton != null)
        {
            // The close button offset comes from the scene and is scaled by the zoom, so the
            // button stays at the same spot relative to the texture.
            CloseButton.transform.localPosition = new Vector3(containerScene.CloseButtonOffset.x * zoomFactor, containerScene.CloseButtonOffset.y * zoomFactor);
        }
    }

    public void OnPlusButtonClicked(GameObject button)
    {
        ChangeZoomFactor(0.25f);
    }

    public void OnMinusButtonClicked(GameObject button)
    {
        ChangeZoomFactor(-0.25f);
    }

        private void OnHandlePressed(GameObject go)
        {
            StartDragging();
        }

        /// <summary>
        /// Reports a hit if the mouse is inside the open list view frame, whose localScale serves
        /// as its width and height. It also reports a hit over the button bar handle, or inside the
        /// texture rectangle where the scene confirms the point lies on the container itself.
        /// </summary>
        public override bool IsMouseOverPanel(Vector3 inputPos)
        {
            Vector3 localMousePos = GetPosInWindow(inputPos);
            Transform listViewFrame = ListViewFrameTrans;
            if (ListViewParent.activeInHierarchy && localMousePos.x >= listViewFrame.localPosition.x &&
                localMousePos.x < listViewFrame.localPosition.x + listViewFrame.localScale.x &&
                localMousePos.y >= listViewFrame.localPosition.y &&
                localMousePos.y < (listViewFrame.localPosition.y + listViewFrame.localScale.y))
            {
                return true;
            }
            if (IsMouseOverButtonHandle(localMousePos))
            {
                return true;
            }
            Vector3 containerTexturePos = GetPosInContainerTexture(localMousePos);
            return (IsPosInContainerTexture(containerTexturePos) && containerScene.IsMouseOverContainer(containerTexturePos * 1.5f / zoomFactor));
        }

    /// <summary>
    /// On mouse-down with nothing carried, a press on empty texture drags the window. A press on an
    /// enabled item that belongs directly to this container records it as a possible pickup.
    /// </summary>
    private void HandleLeftClick(Vector3 localMousePos)
    {
        if (ClientObjectManager.Instance.GetCarriedObject() == null)
        {
            if (IsPosInContainerTexture(localMousePos))
            {
                if(CurMouseOverContainerObject == null)
                {
                     StartDragging();
                     return;
                }
            }
            // The ContainerId check leaves out objects nested in sub-containers that the scene may
            // show. Only items held directly by this container can start a pickup here.
            if (CurMouseOverContainerObject != null && !CurMouseOverContainerObject.IsDisabled && CurMouseOverContainerObject.DynamicInst.ContainerId == inventoryContainer.OwnerObjectId)
            {
                mouseDownInventory = CurMouseOverContainerObject.DynamicInst;
                mouseDownPos = Input.mousePosition;
                mouseDownTime = Time.time;
            }
        }
    }

    public void OnLootAllButtonClicked(GameObject obj)
    {
        // The server command text is "lootall " followed by the container's owner id.
        GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("lootall " + inventoryContainer.OwnerObjectId, 0ul);
    }

    private void OnLootAllEnter(GameObject obj)
    {
        Tooltip.ShowText("Loot All", "", null);
    }

    private void OnLootAllExit(GameObject obj)
    {
        Tooltip.ShowText("", "", null);
    }

    public void OnCloseButtonClicked(GameObject obj)
    {
        CloseWindow();
    }

    /// <summary>
    /// Drops the carried object into this container at the origin, with the final flag false.
    /// Unlike a texture drop, this needs no valid scene position.
    /// </summary>
    private void HandleListViewDropAreaClick(GameObject obj)
    {
        DynamicObject carriedObject = ClientObjectManager.Instance.GetCarriedObject();
        if (carriedObject != null && inventoryContainer != null)
        {
            GameObjectSingleton<ApplicationController>.Instance.GameClient.SendRequestDrop(carriedObject.ObjectId, new Vector3(0f, 0f, 0f), inventoryContainer.OwnerObjectId, false);
        }
    }

    /// <summary>
    /// Runs on every left-button release, even when the panel is not on top. In that case
    /// mouseOverContainerWindow is false, so no drop happens, but the pending pickup is still
    /// cleared at the end.
    /// </summary>
    private void HandleLeftClickUp(bool mouseOverContainerWindow)
    {
        DynamicObject carriedObject = ClientObjectManager.Instance.GetCarriedObject();
        if (carriedObject != null)
        {
            if (mouseOverContainerWindow)
            {
                if (CurMouseOverContainerObject != null)
                {
                    // Dropping onto a hovered object sends that object's id as the target, while
                    // still passing the last computed containerDropPos.
                    GameObjectSingleton<ApplicationController>.Instance.GameClient.SendRequestDrop(carriedObject.ObjectId, containerDropPos, CurMouseOverContainerObject.DynamicInst.ObjectId, false);
                }
                else if (containerDropPositionValid)
                {
                    // Dropping on empty texture only happens when the last computed drop position
                    // was valid. It targets this container and sets the final flag true.
                    GameObjectSingleton<ApplicationController>.Instance.GameClient.SendRequestDrop(carriedObject.ObjectId, containerDropPos, inventoryContainer.OwnerObjectId, true);
                }
            }
        }
        else if (CurMouseOverContainerObject != null && !CurMouseOverContainerObject.IsDisabled && CurMouseOverContainerObject.DynamicInst.ContainerId == inventoryContainer.OwnerObjectId)
        {
            // Alt-click is honoured only under the default control scheme. Otherwise a release
            // over the item is an ordinary click.
            if (InputController.Instance.CurControlScheme == InputController.ControlScheme.Default && Input.GetKey(KeyCode.LeftAlt))
            {
                CurMouseOverContainerObject.DynamicInst.HandleMouseAltClick();
            }
            else
            {
                CurMouseOverContainerObject.HandleClick();
            }
        }
        mouseDownInventory = null;
    }

    private bool GetDropPosition(Vector3 localMousePos, DynamicObject carriedObject, out Vector3 containerDropPos)
    {
        // Converts a texture position to scene space before asking the scene. At zoom 1.5 the
        // factor is 1.5 / 1.5 = 1.
        return containerScene.GetDropPosition(localMousePos * 1.5f / zoomFactor, carriedObject, out containerDropPos);
    }

    private void ChangeZoomFactor(float deltaZoomFactor)
    {
        // Clamps before comparing. At zoom 1.5, adding 0.25 gives 1.75, which clamps back to 1.5,
        // so no resize happens.
        float newZoomFactor = Math.Max(minZoomFactor, Math.Min(maxZoomFactor, zoomFactor + deltaZoomFactor));
        if (zoomFactor != newZoomFactor)
        {
            zoomFactor = newZoomFactor;
            UpdateContainerTexturePosition();
        }
    }

    /// <summary>
    /// A right-button release uses the hovered object through its alt-click handler. Over empty
    /// texture, it closes the panel instead.
    /// </summary>
    private void HandleRightClickUp(Vector3 localMousePos)
    {
        if (CurMouseOverContainerObject != null)
        {
            CurMouseOverContainerObject.DynamicInst.HandleMouseAltClick();
        }
        else if (IsPosInContainerTexture(localMousePos))
        {
            CloseWindow();
        }
    }

    /// <summary>
    /// Saves the zoom, list visibility, scroll position, sort mode and category under the container
    /// id, so a later Initialize for the same id can restore them. It then marks the container
    /// closed and tells the server.
    /// </summary>
    public override void CloseWindow()
    {
        containerStateDictionary[inventoryContainer.OwnerObjectId] = new ViewState
        {
            Zoom = zoomFactor,
            IsOpen = IsListViewOpen,
            ScrollPosition = ListViewScrollBar.Value,
            Sort = currentFilterSortType,
            Category = currentFilterType,
        };
        inventoryContainer.SetOpen(false);        
        GameObjectSingleton<ApplicationController>.Instance.GameClient.SendCloseContainerMessage(inventoryContainer.OwnerObjectId);
    }

    public Vector3 WorldToScreenPoint(Vector3 worldPos)
    {
        // The UI scale is clamped to 0.001 so a zero scale cannot divide by zero.
        float uiScale = 1f / Mathf.Max(0.001f, GameObjectSingleton<ApplicationController>.Instance.GameUI.ELJOJNKBAGO);
        Vector3 sceneScreenPos = containerScene.WorldToScreenPoint(worldPos);
        // Reverses the mapping in GetPosInContainerTexture. The scene position is shifted by the
        // content offset minus half the texture width, scaled by zoom / 1.5 and the UI scale, and
        // then lifted by the texture height, because the texture's origin is its bottom edge.
        float xOffset = 140f - containerTextureSizeMeters.x / 2f;
        float x = (sceneScreenPos.x + xOffset) * zoomFactor * uiScale / 1.5f;
        float y = sceneScreenPos.y * zoomFactor * uiScale / 1.5f;
        y += containerTextureSizeMeters.y * zoomFactor * uiScale;
        return GetScreenPos(new Vector3(x, y, sceneScreenPos.z));
    }

    /// <summary>
    /// Set-up order matters here. The texture size must exist before
    /// UpdateContainerTexturePosition, and the saved zoom must be applied before the texture is
    /// sized. listViewItemStartY must be captured before any scrolling moves the items parent, and
    /// RebuildList must run last so it uses the restored category.
    /// </summary>
    public void Initialize(ContainerScene scene, ContainerObject inventory)
    {
        containerScene = scene;
        inventoryContainer = inventory;
        containerTextureSizeMeters = containerScene.ContainerTextureSize / 1.5f;

        ViewState containerState = null;
        if (containerStateDictionary.ContainsKey(inventoryContainer.OwnerObjectId))
        {
            containerState = containerStateDictionary[inventoryContainer.OwnerObjectId];
        }

        if (containerState != null)
        {
            zoomFactor = containerState.Zoom;
        }

        containerTexture = transform.Find("Texture").GetComponent<UITexture>();
        // Each panel gets its own material instance, so assigning this scene's render target does
        // not affect other panels.
        containerTexture.material = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("UITextureMat")) as Material;
        UpdateContainerTexturePosition();
        containerTexture.material.mainTexture = containerScene.RenderTarget;
        DynamicObject inventoryDynObj = inventory.GetComponent<DynamicObject>();
        if (inventoryDynObj != null)
        {
            // A container whose top-level owner is the player gets its own button bank. Any other
            // container shows the alternate bank.
            if (ClientObjectManager.Instance.GetTopLevelObject(inventoryDynObj) == GameObjectSingleton<ApplicationController>.Instance.Player)
            {
                MyContainerButtonBankParent.SetActive(true);
                OtherContainerButtonBankParent.SetActive(false);
            }
            else
            {
                MyContainerButtonBankParent.SetActive(false);
                OtherContainerButtonBankParent.SetActive(true);
            }
            UpdateLabels(inventoryDynObj);
        }
        listViewItemStartY = ListViewItemsParent.transform.localPosition.y;
        // Saved state only reopens the list if it was open when closed. With no saved state the
        // list always starts open.
        if (containerState != null)
        {
            if (containerState.IsOpen)
            {
                ListViewParent.SetActive(true);
                OnButtonBarMouseOver();
            }
            currentFilterType = containerState.Category;
            ListViewScrollBar.Value = containerState.ScrollPosition;
        }
        else
        {
            ListViewParent.SetActive(true);
            OnButtonBarMouseOver();
        }
        RebuildList();
    }

    /// <summary>
    /// Sends exit to the previous hover target and enter to the new one, only when the two differ
    /// and the object is not disabled.
    /// </summary>
    private void HandleObjectMouseEvents(ClientObject previousMouseObject)
    {
        if (previousMouseObject != null && !previousMouseObject.IsDisabled &&
            CurMouseOverContainerObject != previousMouseObject)
        {
            previousMouseObject.DynamicInst.HandleMouseExit();
        }
        if (CurMouseOverContainerObject != null && CurMouseOverContainerObject != previousMouseObject &&
            !CurMouseOverContainerObject.IsDisabled)
        {
            CurMouseOverContainerObject.DynamicInst.HandleMouseEnter();
        }
    }

    void UpdateLabels(DynamicObject dynObj)
    {
        NameLabel.Text = ColorParser.StripSymbols(dynObj.DisplayName);
        int currentWeight = 0;
        int numItems = 0;

        // Each item's weight is truncated before it is summed. Items of 3.7 and 2.9 give 3 + 2 =
        // 5.
        foreach (DynamicObject item in inventoryContainer.ChildObjects)
        {
            numItems++;
            currentWeight += (int)item.Weight;
        }
        // Rebuilds when the container now holds fewer children than the list has rows. Here
        // numItems counts every child, while numElemsInList counts only those that pass the
        // filter.
        if (numItems < numElemsInList)
        {
            RebuildList();
        }

        double maxWeight = dynObj.GetObjectProperty<double>("MaxWeight");

        string weightString = "";
        // A MaxWeight of 0 leaves out the limit, so the label reads "Weight: 5" instead of
        // "Weight: 5 / 50".
        if (maxWeight != 0)
        {
            weightString = "Weight: " + currentWeight + " / " + maxWeight;
        }
        else
        {
            weightString = "Weight: " + currentWeight;
        }

        if (dynObj.HasObjectProperty("NumItems") && dynObj.HasObjectProperty("Capacity"))
        {
            weightString += "\nContains: " + (int)dynObj.GetObjectProperty<double>("NumItems") + " / " + (int)dynObj.GetObjectProperty<double>("Capacity") + " Items";
        }

        ListViewWeightLabel.Text = weightString;
    }

    /// <summary>
    /// The hover target is stored on the shared InputController, not on this panel. Other input
    /// code sees the same value.
    /// </summary>
    private ClientObject CurMouseOverContainerObject
    {
        get
        {
            return GameObjectSingleton<ApplicationController>.Instance.InputController.HoverTarget;
        }
        set
        {
            GameObjectSingleton<ApplicationController>.Instance.InputController.HoverTarget = value;
        }
    }

    /// <summary>
    /// Lets a drag that starts on a list row act like a press on the texture. The row's object
    /// becomes the pending pickup unless one is already set.
    /// </summary>
    private void OnListItemDragStart(GameObject dragged)
    {
        if (mouseDownInventory == null)
        {
            ContainerListViewElement listItem = dragged.GetComponentInParent<ContainerListViewElement>();

            if (listItem != null && listItem.GetDynamicObject() != null)
            {
                mouseDownInventory = listItem.GetDynamicObject();
            }
        }
    }

    public void OnScroll(GameObject go, float delta)
    {
        // The scroll delta is doubled and inverted. With a value of 0.5 and a delta of 0.1, the
        // bar moves to 0.3, and it is clamped to [0, 1].
        ListViewScrollBar.Value = Mathf.Clamp01(ListViewScrollBar.Value - delta * 2f);
    }

    public void OnListViewToggleClicked(GameObject button)
    {
        if (ListViewParent.activeInHierarchy)
        {
            ListViewParent.SetActive(false);
        }
        else
        {
            ListViewParent.SetActive(true);
            UpdateListView();
        }
        Transform expandButton = null;
        if (MyContainerButtonBankParent.activeInHierarchy)
        {
            expandButton = MyContainerButtonBankParent.transform.Find("ExpandButton");
        }
        else
        {
            expandButton = OtherContainerButtonBankParent.transform.Find("ExpandButton");
        }
        // Flips the expand button's y scale, so its arrow points the other way each time the list
        // is toggled.
        expandButton.localScale = new Vector3(expandButton.localScale.x, expandButton.localScale.y * -1f, expandButton.localScale.z);
    }

    /// <summary>
    /// The TweenAlpha on whichever bank is active plays in reverse on hover and forward on
    /// mouse-out.
    /// </summary>
    private void OnButtonBarMouseOver()
    {
        TweenAlpha bankAlpha = null;
        if (MyContainerButtonBankParent.activeInHierarchy)
        {
            bankAlpha = MyContainerButtonBankParent.GetComponent<TweenAlpha>();
        }
        else
        {
            bankAlpha = OtherContainerButtonBankParent.GetComponent<TweenAlpha>();
        }
        bankAlpha.PlayReverse();
    }

    private void OnButtonBarMouseOut()
    {
        TweenAlpha bankAlpha = null;
        if (MyContainerButtonBankParent.activeInHierarchy)
        {
            bankAlpha = MyContainerButtonBankParent.GetComponent<TweenAlpha>();
        }
        else
        {
            bankAlpha = OtherContainerButtonBankParent.GetComponent<TweenAlpha>();
        }
        bankAlpha.PlayForward();
    }

    public override void PanelUpdate(FloatingPanel focusPanel)
    {
        base.PanelUpdate(focusPanel);

        // Only the focused panel handles hover, zoom, clicks and the button bar. Left-up, hover
        // events, drag start, labels and scrolling run for every panel.
        windowIsOnTop = (focusPanel == this);

        ClientObject previousMouseOverInventory = CurMouseOverContainerObject;

        Vector3 playerPos = GameObjectSingleton<ApplicationController>.Instance.Player.transform.position;
        // Distance is measured to the top-level object, so a container inside another object uses
        // the outer object's position.
        Vector3 containerPos = ClientObjectManager.Instance.GetTopLevelObject(inventoryContainer.GetComponent<DynamicObject>()).transform.position;
        if (Vector3.Distance(playerPos, containerPos) > maxDistanceFromContainer)
        {
            CloseWindow();
            return;
        }

        if (windowIsOnTop)
        {
            Vector3 localMousePos = GetPosInWindow(Input.mousePosition);
            Vector3 containerTexturePos = GetPosInContainerTexture(localMousePos);

            if (IsPosInContainerTexture(containerTexturePos))
            {
                ChangeZoomFactor(Input.GetAxis("Mouse ScrollWheel"));
                // The scroll wheel zoom is applied before the hover lookup, so the lookup uses the
                // new zoomFactor.
                CurMouseOverContainerObject = containerScene.GetMouseOverObject(containerTexturePos * 1.5f / zoomFactor);
            }
            else
            {
                CurMouseOverContainerObject = null;
            }


            DynamicObject carriedObject = ClientObjectManager.Instance.GetCarriedObject();

            if (carriedObject != null)
            {
                Vector3 carryPos;
                InventoryObject inv = carriedObject.GetComponent<InventoryObject>();

                if (inv != null)
                {
                    // Tells the carried inventory object that it is over this scene.
                    inv.OnEnterInventory(containerScene);
                }

                containerDropPositionValid = GetDropPosition(containerTexturePos, carriedObject, out carryPos);

                // The carry slot follows the computed position even when it is invalid. The stored
                // containerDropPos is updated only when it is valid.
                ClientObjectManager.Instance.CarrySlot.position = carryPos;

                if (containerDropPositionValid)
                {
                    containerDropPos = containerScene.ConvertDropPosToLocal(ClientObjectManager.Instance.CarrySlot.position);
                }
            }

            if (Input.GetMouseButtonDown(0))
            {
                HandleLeftClick(containerTexturePos);
            }

            if (Input.GetMouseButtonUp(1))
            {
                HandleRightClickUp(containerTexturePos);
            }

            bool mouseIsOverButtonHandle = IsMouseOverButtonHandle(localMousePos);
            // While the list view is open, hover changes over the handle are ignored, so the bank
            // keeps the state it had when the list opened.
            if (mouseIsOverButtonHandle != mouseOverButtonHandle && !ListViewParent.activeInHierarchy)
            {
                if (mouseIsOverButtonHandle)
                {
                    OnButtonBarMouseOver();
                }
                else
                {
                    OnButtonBarMouseOut();
                }
                mouseOverButtonHandle = mouseIsOverButtonHandle;
            }
        }
        else
        {
            if (mouseOverButtonHandle && !ListViewParent.activeInHierarchy)
            {
                OnButtonBarMouseOut();
            }
            mouseOverButtonHandle = false;
        }

        if (Input.GetMouseButtonUp(0))
        {
            HandleLeftClickUp(windowIsOnTop);
        }

        HandleObjectMouseEvents(previousMouseOverInventory);

        // start drag
        if (this.mouseDownInventory != null && Input.GetMouseButton(0))
        {
            // A held press becomes a pickup after 0.3 seconds, or as soon as the mouse moves more
            // than 2 pixels, whichever comes first. The pending item is cleared so the pickup
            // fires once.
            if (Time.time >= this.mouseDownTime + this.dragSelectTime ||
                Vector3.Distance(this.mouseDownPos, Input.mousePosition) > this.dragDistance)
            {
                GameObjectSingleton<ApplicationController>.Instance.Player.DoPickup(this.mouseDownInventory);
                this.mouseDownInventory = null;
            }
        }

        if (inventoryContainer != null)
        {
            DynamicObject dynObj = inventoryContainer.GetComponent<DynamicObject>();
            if (dynObj != null)
            {
                UpdateLabels(dynObj);
            }
        }

        // The scroll index runs from 0 to numElemsInList - 6: with 10 items and the bar at 0.5 it
        // is floor(0.5 * 4) = 2, so rows 2 to 7 show.
        if (numElemsInList > 0)
        {
            int newStart = Math.Max(0, numElemsInList - numListItemsToDisplay);
            int scrollOffset = (int)Math.Floor((double)(ListViewScrollBar.Value * newStart));
            if (scrollOffset != listViewScrollIndex)
            {
                listViewScrollIndex = scrollOffset;
                UpdateListView();
            }
        }
        else
        {
            // An empty list resets the scrollbar to full size at the top.
            ListViewScrollBar.Size = 1.0f;
            ListViewScrollBar.Value = 0.0f;
        }
    }

    /// <summary>
    /// Filters by the current category, sorts, and then reuses existing row objects by index,
    /// creating new ones only past the end. Surplus rows are kept and hidden by UpdateListView,
    /// because numElemsInList limits which rows show.
    /// </summary>
    public void RebuildList()
    {
        int index = 0;
        IEnumerable<DynamicObject> items = inventoryContainer.ChildObjects.Where(f => ContainerIsItemType(f));
        switch (currentFilterSortType)
        {
            case SortMode.Amount:
                items = items.OrderByDescending(eyeSpy =>
                {
                    // Sorts by the leading digits of the stripped display name. "25 Arrows" ranks
                    // as 25, and a name with no leading digits, such as "Sword", ranks as 1.
                    string desc = new string(ColorParser.StripSymbols(eyeSpy.DisplayName).TakeWhile(Char.IsDigit).ToArray());
                    if (desc == "")
                    {
                        return 1;
                    }
                    return Int32.Parse(desc);
                });
                break;
            case SortMode.Weight:
                items = items.OrderByDescending(eyeSpy => eyeSpy.Weight);
                
                break;
            case SortMode.Alphabetical:
            default:
                // Ignores leading digits and spaces, so "25 Arrows" sorts as "Arrows". A null name
                // is treated as empty.
                items = items.OrderBy(eyeSpy => new string(ColorParser.StripSymbols(eyeSpy.DisplayName ?? "").SkipWhile(c => Char.IsDigit(c) || c == ' ').ToArray()));
                
                break;
        }

        foreach (DynamicObject item in items)
        {
            ContainerListViewElement listItem;
            if (listViewItems.Count > index)
            {
                listItem = listViewItems[index];
            }
            else
            {
                GameObject obj = CameraLookup.AddChild(ListViewItemsParent, ListViewItemElementPrefab);
                UIEventListener listener = obj.transform.Find("ItemButton").gameObject.GetComponent<UIEventListener>();
                if (!listener)
                {
                    listener = obj.transform.Find("ItemButton").gameObject.AddComponent<UIEventListener>();
                }
                listener.onScroll = OnScroll;
                listener.onDragStart = OnListItemDragStart;
                obj.name = index.ToString();
                // New rows are stacked downward by row height, so row 3 sits at y = -78.
                obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, -listItemSize * index, obj.transform.localPosition.z);
                listItem = obj.GetComponent<ContainerListViewElement>();
                listViewItems.Add(listItem);
            }

            listItem.Initialize(index, this.gameObject, item);

            index++;
        }
        numElemsInList = index;
        // Visible rows divided by total, clamped to [0, 1]. Twelve items give 0.5, three give 1,
        // and zero gives infinity, which clamps to 1.
        ListViewScrollBar.Size = Mathf.Min(1.0f, Mathf.Max(0.0f, (float)numListItemsToDisplay / (float)numElemsInList));
        if (IsListViewOpen)
            UpdateListView();
    }

    private bool ContainerIsItemType(DynamicObject inventoryItem)
    {
        if (currentFilterType == "All")
        {
            return true;
        }
        else
        {
            // Enum.Parse throws if the filter string is not a category name.
            ClientObject.ObjectCategory desiredType = (ClientObject.ObjectCategory)Enum.Parse(typeof(ClientObject.ObjectCategory), currentFilterType);
            return inventoryItem.ClientObjectProxy.Category == desiredType;
        }

    }

    /// <summary>
    /// Moves the items parent up by scrollIndex * 26, so the first visible row lands at the top. It
    /// then shows only rows in [scrollIndex, scrollIndex + 6) that hold items. With an index of 2,
    /// rows 2 to 7 are active.
    /// </summary>
    public void UpdateListView()
    {
        ListViewItemsParent.transform.localPosition = new Vector3(ListViewItemsParent.transform.localPosition.x, listViewItemStartY + (listViewScrollIndex * listItemSize), ListViewItemsParent.transform.localPosition.z);
        for (int i = 0; i < listViewItems.Count; i++)
        {
            ContainerListViewElement listElement = listViewItems[i];
            if (i < numElemsInList && i >= listViewScrollIndex && i < listViewScrollIndex + numListItemsToDisplay)
            {
                if (!listElement.gameObject.activeInHierarchy) listElement.gameObject.SetActive(true);
            }
            else
            {
                if (listElement.gameObject.activeInHierarchy) listElement.gameObject.SetActive(false);
            }
        }
    }

    bool IsMouseOverButtonHandle(Vector3 localMousePos)
    {
        // Compares the mouse y against the negated handle y.
        return (localMousePos.x >= ButtonBarHandle.transform.localPosition.x &&
            localMousePos.x < ButtonBarHandle.transform.localPosition.x + ButtonBarHandle.width &&
            localMousePos.y >= -ButtonBarHandle.transform.localPosition.y &&
            localMousePos.y < -ButtonBarHandle.transform.localPosition.y + ButtonBarHandle.height);
    }

    public bool IsMouseOverContainerTexture(Vector3 inputPos)
    {
        Vector3 mousePos = GetPosInWindow(Input.mousePosition);
        Vector3 containerTexturePos = GetPosInContainerTexture(mousePos);
        return IsPosInContainerTexture(containerTexturePos);
    }

    /// <summary>
    /// Converts a window-local position to texture space, with its origin at the texture's
    /// bottom-left corner. With a scaled width of 200, a height of 100 and zoom 1, the local point
    /// (140, -100) maps to (100, 0).
    /// </summary>
    public UnityEngine.Vector3 GetPosInContainerTexture(UnityEngine.Vector3 localMousePos)
    {
        float x = containerTextureSizeMeters.x * zoomFactor / 2 + (localMousePos.x - ContentOffset.x);
        float y = containerTextureSizeMeters.y * zoomFactor + localMousePos.y + ContentOffset.y;
        return new Vector3(x, y, 0);
    }

    /// <summary>
    /// Bounds are half-open: x runs over [0, width * zoom) and y over [0, height * zoom).
    /// </summary>
    private bool IsPosInContainerTexture(Vector3 pos)
    {
        return (pos.x >= 0 && pos.x < containerTextureSizeMeters.x * zoomFactor &&
            pos.y >= 0 && pos.y < containerTextureSizeMeters.y * zoomFactor);
    }
}
