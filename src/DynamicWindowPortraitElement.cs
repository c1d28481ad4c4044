/*
 * Shows a live 3D portrait of a mobile inside a dynamic window by rendering an EquipmentScene into
 * a RenderTexture that a UITexture displays, and turns mouse input over that texture into hover,
 * click, drag-pickup, drop, equip and rotation actions. Initialize has to run first to set the
 * texture size, silhouette mode, sort order and parent window. Update then looks the mobile up by
 * mobileRefId every frame and builds the texture and scene once through TryInitMobile and
 * CreateEquipmentScene. When the mobile vanishes, Update switches the scene off and shows the
 * silhouette, and it switches the scene back on when the mobile returns. OnDestroy frees the
 * scene, and also frees the texture and material unless switchingOff is set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DynamicWindowPortraitElement : MonoBehaviour
{
	public UISprite Silhouette;
	public GameObject EquipmentScenePrefab;
	public ulong mobileRefId;
    public float dragDistance = 2f;

    private GameObject sceneObject;
    private RenderTexture renderTexture;
    private bool useSilhouette;
    private float textureWidth;
    private float textureHeight;
    private UIPanel panel;
    private bool initialized;
    private int sortOrder;
    private EquipmentScene equipmentScene;
    private UITexture characterTexture;
    private DynamicWindow parentWindow;
    /// <summary>
    /// Object under the cursor this frame, picked from the scene; for the Mortal class, body parts
    /// are replaced by the mobile itself.
    /// </summary>
    private DynamicObject hoveredObject;
    /// <summary>
    /// Zero means no pending drag; set on a left press and cleared after pickup or on release.
    /// </summary>
    private ulong dragObjectId;
    private Vector3 dragStartPosition;
    private bool isRotating;
    private float lastRotateMouseX;
    private float rotateStartTime;
    private MobileInstance mobile;
    private bool showEquipment;
    private string attachPoint;
    /// <summary>
    /// Starts true so that a first frame with no mobile runs the switch-off branch.
    /// </summary>
    private bool sceneActive = true;
    /// <summary>
    /// Tells OnDestroy to keep the render texture and material when Update calls it directly, so
    /// switching back on can reuse them.
    /// </summary>
    private bool switchingOff;
    private Material characterMaterial;

    private void Update()
	{
        // Fetched every frame, so a mobile leaving or re-entering the object manager is noticed
        // within one frame.
        mobile = ClientObjectManager.Instance.GetMobileObjectById(mobileRefId);
        if ((bool)mobile && !initialized)
        {
            TryInitMobile();
        }

        panel = gameObject.GetComponentInChildren<UIPanel>();
        if (mobile == null && sceneActive)
        {
            if (useSilhouette)
            {
                Silhouette.gameObject.SetActive(true);
            }
            panel.enabled = false;
            sceneActive = false;
            switchingOff = true;
            // With switchingOff set, only the equipment scene is torn down.
            OnDestroy();
            switchingOff = false;
            Debug.Log("Switched off portrait scene.");
            return;
        }

        if (mobile != null && !sceneActive)
        {
            Silhouette.gameObject.SetActive(false);
            panel.enabled = true;
            if (equipmentScene == null)
            {
                CreateEquipmentScene(mobile);
            }
            Debug.Log("Switched on portrait scene.");
            sceneActive = true;
        }

        if (initialized && sceneActive && parentWindow != null && parentWindow.IsVisible)
        {
            Vector3 getPosInWindow = parentWindow.GetPosInWindow(Input.mousePosition);
            DynamicObject previousHovered = hoveredObject;
            // The window-local mouse position is shifted by this element's local position, so the
            // pick happens in texture pixels.
            hoveredObject = equipmentScene.DoCharacterPick(GetPosInCharacterTexture(getPosInWindow));
            if (hoveredObject != null)
            {
                string equipSlot = hoveredObject.GetEquipSlot();
                // A Mortal hovering a body part counts as hovering the character, and the click
                // checks below skip the mobile, so such clicks do nothing.
                if (GameObjectSingleton<ApplicationController>.Instance.CharacterClass == "Mortal" && equipSlot != null && equipSlot.Contains("BodyPart"))
                {
                    hoveredObject = mobile;
                }
            }

            bool flag = IsPosInElement(getPosInWindow);
            // The character's animation holds still while the cursor is inside the element.
            equipmentScene.AnimatorPaused = flag;
            HandleObjectMouseEvents(previousHovered);
            if (Input.GetMouseButtonDown(0) && hoveredObject != null && ClientObjectManager.Instance.GetCarriedObject() == null && hoveredObject != mobile)
            {
                if (InputController.Instance.CurControlScheme == InputController.ControlScheme.Default && Input.GetKey(KeyCode.LeftAlt))
                {
                    hoveredObject.HandleMouseAltClick();
                }
                else if (hoveredObject.GetEquipSlot() != "Backpack")
                {
                    // Only objects that cannot be double-clicked become drag candidates; the drag
                    // itself starts in the block at the end of Update.
                    if (!hoveredObject.CanDoubleClick())
                    {
                        dragObjectId = hoveredObject.ObjectId;
                        dragStartPosition = Input.mousePosition;
                    }

                    hoveredObject.HandleClick();
                }
            }

            // A right press inside the element starts rotation and clears any tooltip.
            if (Input.GetMouseButtonDown(1) & flag)
            {
                Tooltip.ShowText("", "", null);
                isRotating = true;
                lastRotateMouseX = Input.mousePosition.x;
                rotateStartTime = Time.time;
            }

            if (Input.GetMouseButtonUp(0))
            {
                DynamicObject carriedObject = ClientObjectManager.Instance.GetCarriedObject();
                if (carriedObject != null)
                {
                    // A release over a UI control that carries an event trigger or button message
                    // is left to that control.
                    if (UICamera.hoveredObject == null || (UICamera.hoveredObject.GetComponent<UIEventTrigger>() == null && UICamera.hoveredObject.GetComponent<UIButtonMessage>() == null))
                    {
                        // Releasing over a container drops the carried object into it; anywhere
                        // else, including over the character, asks the server to equip it on the
                        // mobile.
                        if (hoveredObject != null && hoveredObject != mobile && hoveredObject.IsContainer())
                        {
                            GameObjectSingleton<ApplicationController>.Instance.GameClient.SendRequestDrop(carriedObject.ObjectId, null, hoveredObject.ObjectId, false);
                        }
                        else
                        {
                            GameObjectSingleton<ApplicationController>.Instance.GameClient.SendRequestEquip(carriedObject.ObjectId, mobile.ObjectId);
                        }
                    }
                }
                else if (hoveredObject != null && hoveredObject != mobile)
                {
                    hoveredObject.DoClickAction(false);
                }
            }

            // A right release within 0.5 seconds of the press counts as an alt click rather than a
            // rotation.
            if (Input.GetMouseButtonUp(1) && hoveredObject != null && Time.time - rotateStartTime < 0.5f && hoveredObject != mobile)
            {
                hoveredObject.HandleMouseAltClick();
            }
        }

        if (isRotating && sceneActive)
        {
            if (Input.GetMouseButton(1))
            {
                // Rotation uses the horizontal screen-pixel change since the last frame; moving
                // from x=400 to x=410 passes 10.
                float num = Input.mousePosition.x - lastRotateMouseX;
                lastRotateMouseX = Input.mousePosition.x;
                equipmentScene.Rotate(num);
            }
            else
            {
                isRotating = false;
            }
        }

        if (dragObjectId != 0)
        {
            if (Input.GetMouseButton(0))
            {
                // Moving more than dragDistance pixels (2 by default) with the button held picks
                // the object up once; releasing earlier cancels the drag.
                if (Vector3.Distance(Input.mousePosition, dragStartPosition) > dragDistance)
                {
                    DynamicObject dynamicObjectById = ClientObjectManager.Instance.GetDynamicObjectById(dragObjectId);
                    GameObjectSingleton<ApplicationController>.Instance.Player.DoPickup(dynamicObjectById);
                    dragObjectId = 0uL;
                }
            }
            else
            {
                dragObjectId = 0uL;
            }
        }
    }

    /// <summary>
    /// With no attach point, this only shows the silhouette but still sets initialized, so it is
    /// not retried. Otherwise it makes a per-element copy of the material and a RenderTexture with
    /// a 24-bit depth buffer at the clamped size, and offsets z by sortOrder, so sort order 5 gives
    /// -0.05.
    /// </summary>
    public void TryInitMobile()
    {
        if (mobile != null)
        {
            if (mobile.AttachPointTransform != null)
            {
                characterTexture = transform.Find("CharacterTexture").GetComponent<UITexture>();
                characterTexture.material = characterMaterial = (UnityEngine.Object.Instantiate(Resources.Load("UITextureMat")) as Material);
                characterTexture.transform.localPosition = new Vector3(characterTexture.transform.localPosition.x, characterTexture.transform.localPosition.y, ((float)sortOrder) * -0.01f);
                characterTexture.width = (int)textureWidth;
                characterTexture.height = (int)textureHeight;
                renderTexture = new RenderTexture((int)textureWidth, (int)textureHeight, 24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
                characterTexture.material.mainTexture = renderTexture;
                Silhouette.gameObject.SetActive(false);
                CreateEquipmentScene(mobile);
            }
            else
            {
                Silhouette.gameObject.SetActive(true);
            }

            initialized = true;
        }
    }

    /// <summary>
    /// Instantiates the prefab under the render scene parent, names it by object id, and passes it
    /// the texture size and the silhouette and equipment flags. The render texture becomes the
    /// scene camera's target, and the scene is registered in the mobile's portraitScenes before
    /// shader properties are refreshed.
    /// </summary>
    private void CreateEquipmentScene(MobileInstance mobileInstance)
    {
        sceneObject = UnityEngine.Object.Instantiate<GameObject>(EquipmentScenePrefab, Vector3.zero, default(Quaternion));
        sceneObject.name = "PortraitScene" + mobileInstance.ObjectId;
        sceneObject.transform.parent = ClientObjectManager.Instance.GetRenderSceneParent();
        sceneObject.transform.localPosition = Vector3.zero;
        equipmentScene = sceneObject.GetComponent<EquipmentScene>();
        equipmentScene.EquipmentTextureSize = new Vector2(textureWidth, textureHeight);
        equipmentScene.Initialize(mobileInstance, useSilhouette, showEquipment, false);
        equipmentScene.CameraRenderTexture = renderTexture;
        mobile.portraitScenes.Add(equipmentScene);
        mobile.RefreshShaderProperties();
    }

    /// <summary>
    /// An empty or "head" attach gives a small portrait: a zero size defaults to 220, sizes are
    /// clamped to 50..256, and the silhouette is used. Other attach points default to 200x300 and
    /// clamp to 108..1024. For example, a head width of 300 becomes 256, and a body width of 0
    /// becomes 200.
    /// </summary>
    public void Initialize(float width, float height, int renderSortOrder, ulong mobileRefId, DynamicWindow window, string attach = "", bool includeEquipment = true)
    {
        showEquipment = includeEquipment;
        attachPoint = attach;
        if (attach == "" || attach == "head")
        {
            if (width == 0f)
            {
                width = 220f;
            }
            if (height == 0f)
            {
                height = 220f;
            }
            textureWidth = Math.Max(50f, Math.Min(256f, width));
            textureHeight = Math.Max(50f, Math.Min(256f, height));
            useSilhouette = true;
        }
        else
        {
            if (width == 0f)
            {
                width = 200f;
            }
            if (height == 0f)
            {
                height = 300f;
            }
            textureWidth = Math.Max(108f, Math.Min(1024f, width));
            textureHeight = Math.Max(108f, Math.Min(1024f, height));
            useSilhouette = false;
        }

        sortOrder = renderSortOrder;
        parentWindow = window;
        this.mobileRefId = mobileRefId;
        if (useSilhouette)
        {
            // The silhouette is placed one texture height below the element's origin, with z set
            // from the sort order.
            Silhouette.transform.localPosition = new Vector3(Silhouette.transform.localPosition.x, -textureHeight, ((float)renderSortOrder) * -0.01f);
            Silhouette.width = (int)textureWidth;
            Silhouette.height = (int)textureHeight;
            Silhouette.gameObject.SetActive(true);
        }

        transform.Find("CharacterTexture").GetComponent<UIWidget>().depth = renderSortOrder;
    }

    private void HandleObjectMouseEvents(DynamicObject previousObject)
    {
        // When the hovered object changes, the old object gets its exit before the new one gets
        // its enter; an unchanged object gets neither.
        if (previousObject != null && hoveredObject != previousObject)
        {
            previousObject.HandleMouseExit();
        }

        if (hoveredObject != null && hoveredObject != previousObject)
        {
            hoveredObject.HandleMouseEnter();
        }
    }

    private bool IsPosInElement(Vector3 position)
    {
        // Inside means both offsets lie within 0..texture size; an element at (100,-50) with width
        // 220 puts the point (150,-20) at offsets (50,30), so it is inside.
        float num = position.x - base.transform.localPosition.x;
        float num2 = position.y + base.transform.localPosition.y;
        return num >= 0f && num <= textureWidth && num2 >= 0f && num2 <= textureHeight;
    }

    private Vector2 GetPosInCharacterTexture(Vector3 position)
    {
        return new Vector2(position.x - base.transform.localPosition.x, position.y + base.transform.localPosition.y);
    }

    /// <summary>
    /// Safe to call more than once: the direct call destroys only the scene, and equipmentScene stays non-null,
    /// so a repeat call shuts it down again.
    /// </summary>
    public void OnDestroy()
    {
        // The scene is shut down and unregistered from the mobile before its GameObject is
        // destroyed.
        if (equipmentScene != null)
        {
            equipmentScene.Shutdown();
            if (mobile != null)
            {
                mobile.portraitScenes.Remove(equipmentScene);
            }

            UnityEngine.Object.Destroy(equipmentScene.gameObject);
        }

        // Skipped during a switch-off so that CreateEquipmentScene can reuse the same texture.
        if (!switchingOff)
        {
            if (renderTexture != null)
            {
                renderTexture.Release();
                UnityEngine.Object.Destroy(renderTexture);
            }

            if (characterMaterial != null)
            {
                UnityEngine.Object.Destroy(characterMaterial);
            }
        }
    }
}
