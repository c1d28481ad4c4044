// Stand-in for NGUI's UICamera: the event state, fed by the host (HostClick, HostType, HostKey) instead of raycasts, delivered as NGUI's messages (OnHover, OnPress, OnClick, OnSelect, OnKey, OnSubmit).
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
        if (hoveredObject != go)
        {
            GameObject old = hoveredObject;
            hoveredObject = go;
            Notify(old, "OnHover", false);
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
