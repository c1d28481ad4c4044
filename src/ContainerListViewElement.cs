/*
 * A list row showing one container item: its name with symbols stripped, and an icon tinted by the
 * item's base color and drawn with its hue through a material callback. Initialize stores the
 * index, tooltip object and item, then refreshes at once; Update, called each frame, rebuilds the
 * icon only when client id, color or hue differ from the values last shown. Hover and click events
 * are passed to the item, and a click while carrying something asks the game client to drop it
 * onto this item.
 */
using System;
using UnityEngine;

public class ContainerListViewElement : MonoBehaviour
{
  /// <summary>
  /// The cache starts at -1 so the first Update with an item normally differs from it and draws the
  /// icon.
  /// </summary>
  private int lastClientID = -1;
  private int lastHueSet = -1;
  public UILabel ItemName;
  public GameObject ItemParent;
  public UITexture ItemIcon;
  public int ItemIndex;
  private GameObject currentTooltip;
  private DynamicObject currentObject;
  private Color lastColorSet;
  private UIDrawCall.MaterialDrawCallback materialHandler;

  public void Initialize(int inIndex, GameObject inTooltipObject, DynamicObject inObject)
  {
    this.currentTooltip = inTooltipObject;
    this.currentObject = inObject;
    this.ItemIndex = inIndex;
    this.Update();
  }

  public void Update()
  {
    if ((UnityEngine.Object) this.currentObject != (UnityEngine.Object) null)
    {
      this.ItemParent.SetActive(true);
      this.ItemName.text = ColorParser.StripSymbols(this.currentObject.DisplayName);
      int inClientId = this.currentObject.ClientObjectProxy.ClientId;
      Color nextColor = this.currentObject.BaseColor;
      int inHue = this.currentObject.HueIndex;
      // For example, if only BaseColor changes from white to red, the icon is rebuilt with a red
      // tint; unchanged values each frame skip displayIcon.
      if (this.lastClientID != inClientId || this.lastColorSet != nextColor || this.lastHueSet != inHue)
      {
        this.displayIcon(inClientId, nextColor, inHue);
        this.lastClientID = inClientId;
        this.lastColorSet = nextColor;
        this.lastHueSet = inHue;
      }
    }
    else
    {
      // With no item the row stays visible with an empty name, while the icon and cache are left
      // as they were, so a later item with the same id, color and hue is not redrawn.
      this.ItemParent.SetActive(true);
      this.ItemName.text = "";
    }
  }

  private void displayIcon(int inClientId, Color nextColor, int inHue)
  {
    // If no sprite exists for the id nothing is changed, yet Update still caches the values, so
    // this is not retried until one of them changes.
    Texture2D iconTex = GameUI.GetSpriteTextureForClientId((uint) inClientId, false);
    if ((UnityEngine.Object) iconTex != (UnityEngine.Object) null)
    {
      this.ItemIcon.color = nextColor;
      this.ItemIcon.mainTexture = iconTex;
      this.ItemIcon.SetAtlasReplacementMode(1);
      // The mask may be null; setHue then leaves _Mask as it was.
      Texture2D newMask = GameUI.GetSpriteTextureForClientId((uint) inClientId, true);
      UITexture itemIcon = this.ItemIcon;
      // Each refresh replaces the handler on SetMaterialChange, so the icon is only re-applied when id,
      // color or hue change; the captured mask, icon and hue are fixed when the handler is added.
      if (this.materialHandler != null)
        itemIcon.SetMaterialChange -= this.materialHandler;
      this.materialHandler = inMat => ContainerListViewElement.setHue(inMat, newMask, iconTex, inHue);
      itemIcon.SetMaterialChange += this.materialHandler;
    }
  }

  private static void setHue(Material inMat, Texture2D inMask, Texture2D inIcon, int inHue)
  {
    if ((UnityEngine.Object) inMask != (UnityEngine.Object) null)
      inMat.SetTexture("_Mask", (Texture) inMask);
    inMat.SetTexture("_MainTex", (Texture) inIcon);
    inMat.SetInt("_Hue", inHue);
  }

  public ulong ObjectID
  {
    get
    {
      // An unbound row reports id 0.
      if (!((UnityEngine.Object) this.currentObject != (UnityEngine.Object) null))
        return 0;
      return this.currentObject.ObjectId;
    }
  }

  public DynamicObject GetDynamicObject()
  {
    return this.currentObject;
  }

  public void OnMouseOver(GameObject inSender)
  {
    if ((UnityEngine.Object) this.currentObject != (UnityEngine.Object) null)
      this.currentObject.HandleMouseEnter();
  }

  public void OnMouseOut(GameObject inSender)
  {
    if ((UnityEngine.Object) this.currentObject != (UnityEngine.Object) null)
      this.currentObject.HandleMouseExit();
  }

  public void HandleClick(GameObject inSender)
  {
    if (!((UnityEngine.Object) this.currentObject != (UnityEngine.Object) null))
      return;
    // In NGUI's UICamera, touch id -1 is the left mouse button and -2 the right.
    if (UICamera.currentTouchID == -1)
    {
      DynamicObject carriedObject = ClientObjectManager.Instance.GetCarriedObject();
      if ((UnityEngine.Object) carriedObject != (UnityEngine.Object) null)
      {
        // A carried item takes priority: it is dropped at this item's local position with this
        // item as target, and no click is passed on.
        GameObjectSingleton<ApplicationController>.Instance.GameClient.SendRequestDrop(carriedObject.ObjectId, new Vector3?(this.currentObject.transform.localPosition), this.currentObject.ObjectId, false);
        return;
      }
      // Left Alt only counts as an alt-click under the Default control scheme.
      if (InputController.Instance.CurControlScheme == InputController.ControlScheme.Default && UnityEngine.Input.GetKey(KeyCode.LeftAlt))
      {
        this.currentObject.HandleMouseAltClick();
        return;
      }
      this.currentObject.HandleClick();
      return;
    }
    if (UICamera.currentTouchID != -2)
      return;
    this.currentObject.HandleMouseAltClick();
  }
}
