// Stand-in for NGUI's static helpers under the game's names: CameraLookup (NGUITools), ColorParser (NGUIText), GPNNJCLNLLB (NGUIMath); and Localization reading the CSV through CustomLoader.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public static class CameraLookup
{
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        Attach(parent, go);
        return go;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = parent != null ? UnityEngine.Object.Instantiate(prefab, parent.transform, false) : UnityEngine.Object.Instantiate(prefab);
        go.name = prefab.name;
        Attach(parent, go);
        return go;
    }

    static void Attach(GameObject parent, GameObject go)
    {
        if (parent == null) return;
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    public static void Destroy(UnityEngine.Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        // This always calls Destroy and never DestroyImmediate, unlike NGUI, which destroys at
        // once outside play mode.
        UnityEngine.Object.Destroy(obj);
    }

    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        foreach (Camera cam in UnityEngine.Object.FindObjectsOfType<Camera>())
            if ((cam.cullingMask & mask) != 0) return cam;
        return Camera.main;
    }

    public static void SetDirty(UnityEngine.Object obj, string undoName) { }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

    public static string GetHierarchy(GameObject go)
    {
        if (go == null) return "";
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "\\" + path;
        return path;
    }

    public static Color ParseColor(string hex, int offset) { return ColorParser.ParseColor(hex, offset); }
    public static string StripSymbols(string text) { return ColorParser.StripSymbols(text); }
}

public static class ColorParser
{
    static readonly Regex Symbol = new Regex(@"\[(?:-|/?[bius]|/?c|/?su[bp]|[0-9a-fA-F]{2}|[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|url=[^\]]*|/url)\]");

    public static string StripSymbols(string text) { return text == null ? null : Symbol.Replace(text, ""); }

    static int Hex(char c)
    {
        if (c >= '0' && c <= '9') return c - '0';
        if (c >= 'a' && c <= 'f') return c - 'a' + 10;
        if (c >= 'A' && c <= 'F') return c - 'A' + 10;
        return 0xF;
    }

    public static Color ParseColor(string hex, int offset)
    {
        int r = (Hex(hex[offset]) << 4) | Hex(hex[offset + 1]);
        int g = (Hex(hex[offset + 2]) << 4) | Hex(hex[offset + 3]);
        int b = (Hex(hex[offset + 4]) << 4) | Hex(hex[offset + 5]);
        return new Color(r / 255f, g / 255f, b / 255f);
    }
}

public static class GPNNJCLNLLB
{
    // Resizes w by dragging the edges named by pivot (x, y in local units), the opposite edges staying put.
    public static void ResizeWidget(UIWidget w, UIWidget.PivotPoint pivot, float x, float y, int minWidth, int minHeight, int maxWidth, int maxHeight)
    {
        bool left = pivot == UIWidget.PivotPoint.TopLeft || pivot == UIWidget.PivotPoint.Left || pivot == UIWidget.PivotPoint.BottomLeft;
        bool right = pivot == UIWidget.PivotPoint.TopRight || pivot == UIWidget.PivotPoint.Right || pivot == UIWidget.PivotPoint.BottomRight;
        bool top = pivot == UIWidget.PivotPoint.TopLeft || pivot == UIWidget.PivotPoint.Top || pivot == UIWidget.PivotPoint.TopRight;
        bool bottom = pivot == UIWidget.PivotPoint.BottomLeft || pivot == UIWidget.PivotPoint.Bottom || pivot == UIWidget.PivotPoint.BottomRight;
        Vector2 po = w.pivotOffset;
        Vector3 pos = w.cachedTransform.localPosition;
        float x0 = pos.x - po.x * w.width, y0 = pos.y - po.y * w.height;
        int nw = Mathf.Clamp(Mathf.RoundToInt(w.width + (right ? x : 0f) - (left ? x : 0f)), minWidth, maxWidth);
        int nh = Mathf.Clamp(Mathf.RoundToInt(w.height + (top ? y : 0f) - (bottom ? y : 0f)), minHeight, maxHeight);
        if (left) x0 += w.width - nw;
        if (bottom) y0 += w.height - nh;
        w.width = nw;
        w.height = nh;
        w.cachedTransform.localPosition = new Vector3(x0 + po.x * nw, y0 + po.y * nh, pos.z);
    }
}

public static class Localization
{
    public delegate byte[] LoadFunction(string path);

    static LoadFunction mLoader;
    static Dictionary<string, string> mDict;

    public static LoadFunction CustomLoader { get { return mLoader; } set { mLoader = value; mDict = null; } }

    public static string Get(string key, bool warnIfMissing = true)
    {
        if (string.IsNullOrEmpty(key)) return key;
        if (mDict == null) Load();
        string val;
        return mDict.TryGetValue(key, out val) ? val : key;
    }

    static void Load()
    {
        mDict = new Dictionary<string, string>();
        byte[] bytes = mLoader != null ? mLoader("Localization") : null;
        if (bytes == null)
        {
            TextAsset asset = Resources.Load<TextAsset>("Localization");
            if (asset != null) bytes = asset.bytes;
        }
        if (bytes == null) return;
        List<List<string>> rows = ParseCsv(Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'));
        // Only the second column, the first language, is read here, unlike NGUI, which picks the
        // column of the selected language.
        for (int i = 1; i < rows.Count; ++i)
            if (rows[i].Count > 1 && rows[i][0].Length > 0) mDict[rows[i][0]] = rows[i][1].Replace("\\n", "\n");
    }

    static List<List<string>> ParseCsv(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < text.Length; ++i)
        {
            char c = text[i];
            if (quoted)
            {
                if (c != '"') cell.Append(c);
                else if (i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); ++i; }
                else quoted = false;
            }
            else if (c == '"') quoted = true;
            else if (c == ',') { row.Add(cell.ToString()); cell.Clear(); }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') ++i;
                row.Add(cell.ToString());
                cell.Clear();
                rows.Add(row);
                row = new List<string>();
            }
            else cell.Append(c);
        }
        if (cell.Length > 0 || row.Count > 0) { row.Add(cell.ToString()); rows.Add(row); }
        return rows;
    }
}
