// Stand-in for NGUI's UICamera: the event state, delivered as NGUI's messages. Each frame the collider under the pointer (Input's mouse) is hovered, and the mouse buttons press, click, drag and drop on it (OnHover, OnPress, OnClick, OnDragStart, OnDrag, OnDragOver, OnDragOut, OnDrop, OnDragEnd, OnScroll); the host's HostClick, HostType and HostKey click an object, type into an input and send a key (OnClick, OnSelect, OnKey, OnSubmit).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static List<UICamera> list = new List<UICamera>();
    public static int currentTouchID = -1;
    public static GameObject hoveredObject;
    public static Vector2 lastEventPosition;
    public static Vector3 lastWorldPosition;
    public static RaycastHit lastHit;
    public static UICamera current;
    public static Camera currentCamera;
    static GameObject mSelected;
    static GameObject mHoverNotified, mPressed, mDragged;
    static int mButton = -1, mProcessedFrame = -1;
    static bool mDragStarted;
    static Vector2 mPressPosition, mLastPosition;
    public static float mouseDragThreshold = 4f;

    public static GameObject HoveredElement { get { return hoveredObject; } }
    public static Ray currentRay { get { return currentCamera != null ? currentCamera.ScreenPointToRay(lastEventPosition) : new Ray(Vector3.zero, Vector3.forward); } }
    public static Ray JHDKCMHOLLI { get { return currentRay; } }
    public static Camera mainCamera { get { return list.Count > 0 ? list[0].cachedCamera : null; } }
    public Camera cachedCamera { get { return GetComponent<Camera>(); } }

    public static GameObject selectedObject
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value) return;
            GameObject old = mSelected;
            mSelected = value;
            if (UIInput.selection != null && UIInput.selection.gameObject != value) UIInput.selection = null;
            Notify(old, "OnSelect", false);
            Notify(value, "OnSelect", true);
        }
    }

    void Awake() { list.Add(this); }
    void OnDestroy() { list.Remove(this); }

    // The mouse is processed once a frame, by the first camera to update.
    void Update()
    {
        if (mProcessedFrame == Time.frameCount) return;
        mProcessedFrame = Time.frameCount;
        // Only the mouse is read here, unlike NGUI's UICamera, which also handles touches, the
        // keyboard and controllers.
        ProcessMouse();
    }

    // The widget drawn on top: its panel's depth, then its own.
    static int RaycastDepth(GameObject go)
    {
        UIWidget w = go.GetComponent<UIWidget>();
        UIPanel p = CameraLookup.FindInParents<UIPanel>(go);
        return (w != null ? w.depth : 0) + (p != null ? p.depth * 1000 : 0);
    }

    // The collider under a screen point through the UI cameras, the highest depth first: of a camera's hits the one on
    // top, the nearest of equals; where the host put the pointer on an object, that object's collider if it is hit.
    static GameObject Raycast(Vector2 pos)
    {
        List<UICamera> cameras = list.FindAll(uc => uc != null && uc.cachedCamera != null && uc.cachedCamera.isActiveAndEnabled);
        cameras.Sort((a, b) => b.cachedCamera.depth.CompareTo(a.cachedCamera.depth));
        GameObject pointed = EngineHost.PointedObject;
        foreach (UICamera uc in cameras)
        {
            Camera cam = uc.cachedCamera;
            if (!cam.pixelRect.Contains(pos)) continue;
            // Hits are filtered by the camera's culling mask, unlike NGUI's UICamera, which
            // filters by its own eventReceiverMask.
            RaycastHit[] hits = Physics.RaycastAll(cam.ScreenPointToRay(pos), cam.farClipPlane - cam.nearClipPlane, cam.cullingMask);
            if (hits.Length == 0) continue;
            RaycastHit best = hits[0];
            foreach (RaycastHit hit in hits)
            {
                if (pointed != null && hit.collider.transform.IsChildOf(pointed.transform))
                {
                    best = hit;
                    break;
                }
                if (RaycastDepth(hit.collider.gameObject) > RaycastDepth(best.collider.gameObject)) best = hit;
            }
            current = uc;
            currentCamera = cam;
            lastHit = best;
            lastWorldPosition = best.point;
            return best.collider.gameObject;
        }
        return null;
    }

    static void ProcessMouse()
    {
        Vector2 pos = Input.mousePosition;
        GameObject over = Raycast(pos);
        lastEventPosition = pos;
        hoveredObject = over;
        if (mButton < 0 && mHoverNotified != over)
        {
            Notify(mHoverNotified, "OnHover", false);
            mHoverNotified = over;
            Notify(over, "OnHover", true);
        }
        float scroll = Input.GetAxis("Mouse ScrollWheel");
        if (scroll != 0f) Notify(over, "OnScroll", scroll);
        for (int button = 0; button < 3; button++)
        {
            if (mButton < 0 && Input.GetMouseButtonDown(button))
            {
                currentTouchID = -1 - button;
                mButton = button;
                mPressed = over;
                mDragStarted = false;
                mPressPosition = pos;
                Notify(over, "OnPress", true);
                selectedObject = over;
            }
            else if (button == mButton && Input.GetMouseButton(button))
            {
                currentTouchID = -1 - button;
                if (!mDragStarted && mPressed != null && (pos - mPressPosition).magnitude > mouseDragThreshold)
                {
                    mDragStarted = true;
                    mDragged = mPressed;
                    Notify(mDragged, "OnDragStart", null);
                    // OnDragOver goes out once, at drag start, and OnDragOut only at release,
                    // unlike NGUI, which sends them whenever the pointer moves onto or off an
                    // object mid-drag.
                    Notify(over, "OnDragOver", mDragged);
                }
                if (mDragStarted && pos != mLastPosition) Notify(mDragged, "OnDrag", pos - mLastPosition);
            }
            else if (button == mButton && Input.GetMouseButtonUp(button))
            {
                currentTouchID = -1 - button;
                if (mDragStarted)
                {
                    Notify(over, "OnDragOut", mDragged);
                    Notify(mDragged, "OnDragEnd", null);
                }
                Notify(mPressed, "OnPress", false);
                // No OnDoubleClick is sent, unlike NGUI.
                if (!mDragStarted && mPressed != null && mPressed == over) Notify(over, "OnClick", null);
                else if (mDragStarted) Notify(over, "OnDrop", mDragged);
                mButton = -1;
                mPressed = mDragged = null;
            }
        }
        mLastPosition = pos;
    }

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy) return;
        if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
        else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    // Sets the event state as a left mouse button event on go would.
    static void Prepare(GameObject go)
    {
        currentTouchID = -1;
        Camera cam = CameraLookup.FindCameraForLayer(go.layer);
        current = null;
        foreach (UICamera uc in list) if (uc != null && uc.cachedCamera == cam) current = uc;
        if (current == null && list.Count > 0) current = list[0];
        currentCamera = current != null ? current.cachedCamera : cam;
        Vector3 pos = go.transform.position;
        lastWorldPosition = pos;
        lastEventPosition = currentCamera != null ? (Vector2)currentCamera.WorldToScreenPoint(pos) : (Vector2)Input.mousePosition;
        RaycastHit hit = new RaycastHit();
        hit.point = pos;
        hit.normal = -go.transform.forward;
        if (currentCamera != null) hit.distance = Vector3.Distance(currentCamera.transform.position, pos);
        lastHit = hit;
    }

    public static void HostClick(GameObject go)
    {
        if (go == null) return;
        Collider col = go.GetComponent<Collider>();
        if (!go.activeInHierarchy || (col != null && !col.enabled))
        {
            Debug.LogWarning("UICamera: " + go.name + " is inactive or its collider is disabled, the click is ignored");
            return;
        }
        Prepare(go);
        if (mHoverNotified != go)
        {
            Notify(mHoverNotified, "OnHover", false);
            hoveredObject = mHoverNotified = go;
            Notify(go, "OnHover", true);
        }
        Notify(go, "OnPress", true);
        selectedObject = go;
        Notify(go, "OnPress", false);
        Notify(go, "OnClick", null);
    }

    public static void HostType(GameObject go, string text)
    {
        UIInput input = go != null ? go.GetComponent<UIInput>() : null;
        if (input == null && go != null) input = go.GetComponentInChildren<UIInput>();
        if (input == null)
        {
            Debug.LogWarning("UICamera: no UIInput on " + (go != null ? go.name : "null"));
            return;
        }
        Prepare(input.gameObject);
        input.isSelected = true;
        input.value = text;
    }

    public static void HostKey(KeyCode key)
    {
        Notify(selectedObject, "OnKey", key);
        UIInput input = UIInput.selection;
        if (input == null) return;
        if (key == KeyCode.Return || key == KeyCode.KeypadEnter) input.Submit();
        else if (key == KeyCode.Escape) input.isSelected = false;
    }
}
