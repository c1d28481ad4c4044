/*
 * Shows a label panel above a DynamicObject and passes its pointer events on to that object.
 * Initialize binds the object and sizes the panel, and it must run before any hover because the
 * hover handlers use the label it finds. Holding the left button down sends one pick-up request,
 * and right-click paths call the object's alt-click handler.
 */
using UnityEngine;

/// <summary>
/// Used for showing different panels above objects
/// </summary>
public class ObjectHandlePanel : MonoBehaviour
{
	public float LabelPadding = 80f;
	public float MinPanelWidth = 200f;
	public DynamicObject ParentObj;

	private Vector2 _size;

	private bool _mouseIsOver;
	private UILabel _label;

	private string _prevText;

	/// <summary>
	/// Seconds the left button must stay held after a mouse-down before a pick-up is requested.
	/// </summary>
	private float _doubleClickThreshold = 0.2f;

	private float _lastClickTime;

	private Vector3 _lastClickPosition;

	private bool _lbutton;

	public bool IsHovered => _mouseIsOver;

	public void OnClick()
	{
		// Only touch id -2 triggers the alt-click; any other click is ignored here.
		if (UICamera.currentTouchID == -2)
		{
			ParentObj.HandleMouseAltClick();
		}
	}

	private void OnMouseDown()
	{
		_lbutton = true;
		_lastClickTime = Time.time;
		_lastClickPosition = Input.mousePosition;
	}

	private void OnMouseUp()
	{
		if (ParentObj != null)
		{
			ParentObj.HandleMouseUp();
		}
	}

	private void Update()
	{
		if (_mouseIsOver && InputController.Instance.CurControlScheme == InputController.ControlScheme.WASD && Input.GetMouseButtonUp(1))
		{
			ParentObj.HandleMouseAltClick();
		}
		if (_lbutton)
		{
			if (Input.GetMouseButton(0))
			{
				// Fires once per press: clearing _lbutton stops repeat requests, and releasing the
				// button before the delay cancels the pick-up.
				if (Time.time > _lastClickTime + _doubleClickThreshold)
				{
					GameObjectSingleton<ApplicationController>.Instance.GameClient.SendRequestPickUp(ParentObj.ObjectId);
					_lbutton = false;
				}
			}
			else
			{
				_lbutton = false;
			}
		}
	}

	private void OnMouseEnter()
	{
		// Saves the original text so OnMouseExit can restore it after the stripped version is
		// shown.
		_prevText = _label.text;
		_label.text = CameraLookup.StripSymbols(_prevText);
		if (ParentObj != null)
		{
			ParentObj.HandleMouseEnter();
		}
		_mouseIsOver = true;
	}

	private void OnMouseExit()
	{
		_label.text = _prevText;
		if (ParentObj != null)
		{
			ParentObj.HandleMouseExit();
		}
		_mouseIsOver = false;
	}

	private void OnDestroy()
	{
		// Ends the hover on the object if the panel is destroyed while the pointer is still over
		// it.
		if (_mouseIsOver && ParentObj != null)
		{
			ParentObj.HandleMouseExit();
		}
	}

	public void Initialize(DynamicObject parentObj)
	{
		if (!(parentObj != null))
		{
			return;
		}
		ParentObj = parentObj;
		Transform transform = base.transform.Find("Button");
		if (transform == null)
		{
			transform = base.transform;
		}
		UISprite componentInChildren = transform.GetComponentInChildren<UISprite>();
		_label = base.transform.GetComponentInChildren<UILabel>();
		_label.text = ParentObj.DisplayName;
		// For example, a label 100 wide gives max(200, 180) = 200, and a label 150 wide gives 230.
		float num = Mathf.Max(MinPanelWidth, _label.width + LabelPadding);
		_size = new Vector2(num, componentInChildren.height);
		componentInChildren.width = (int)num;
		base.gameObject.name = "ObjectHandle" + ParentObj.ObjectId;
	}

	/// <summary>
	/// The rectangle is centred on the local position, using the size stored by Initialize.
	/// </summary>
	public Rect HitRect => new Rect(transform.localPosition.x - _size.x / 2f, transform.localPosition.y - _size.y / 2f, _size.x, _size.y);
}
