// Stand-in for NGUI's widgets and containers (UIRect, UIWidget, UISprite, UITexture, UIPanel, UIRoot, UIAnchor, atlas, font): they hold the state the game sets and reads and compute sizes and corners; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public Transform cachedTransform { get { return transform; } }
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public enum PivotPoint { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public int mWidth = 100;
    public int mHeight = 100;
    public Color mColor = Color.white;
    public int mDepth;
    public PivotPoint mPivot = PivotPoint.Center;
    public UIDrawCall.MaterialDrawCallback onRender;

    public Color color { get { return mColor; } set { mColor = value; } }
    public Color GMGOMJKAHPE { get { return color; } set { color = value; } }
    public void SetColor(Color c) { color = c; }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public float MINADNNCHAI { get { return alpha; } set { alpha = value; } }
    public bool autoResizeBoxCollider;
    /// <summary>
    /// No lower limit: any width or height, zero or negative, is stored, while NGUI keeps widgets
    /// at least their minimum size.
    /// </summary>
    public virtual int width { get { return mWidth; } set { mWidth = value; if (autoResizeBoxCollider) ResizeCollider(); } }
    public virtual int height { get { return mHeight; } set { mHeight = value; if (autoResizeBoxCollider) ResizeCollider(); } }
    public int AJFFKOGEENE { get { return width; } set { width = value; } }
    public int NJNOBHMINPM { get { return height; } set { height = value; } }
    public int displayWidth { get { return width; } set { width = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public int CJELCCCGCCD { get { return depth; } set { depth = value; } }
    public PivotPoint pivot { get { return mPivot; } set { mPivot = value; } }
    public Transform GLPNLFLCMOE { get { return cachedTransform; } }
    public Vector3 localPosition { get { return transform.localPosition; } set { transform.localPosition = value; } }
    public Vector2 localSize { get { return new Vector2(width, height); } }
    public virtual Vector2 LPLCIINLDLF { get { return localSize; } }

    // Fraction of the size from the left/bottom edge to the pivot.
    public Vector2 pivotOffset
    {
        get
        {
            int p = (int)mPivot;
            return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
        }
    }

    // Bottom-left, top-left, top-right, bottom-right in world space.
    public Vector3[] worldCorners
    {
        get
        {
            Vector2 o = pivotOffset;
            float x0 = -o.x * width, y0 = -o.y * height, x1 = x0 + width, y1 = y0 + height;
            Transform t = cachedTransform;
            return new Vector3[]
            {
                t.TransformPoint(x0, y0, 0f), t.TransformPoint(x0, y1, 0f), t.TransformPoint(x1, y1, 0f), t.TransformPoint(x1, y0, 0f)
            };
        }
    }
    public Vector3[] ECAIGGCHDJL { get { return worldCorners; } }

    public void ResizeCollider()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box == null) return;
        Vector2 o = pivotOffset;
        box.center = new Vector3((0.5f - o.x) * width, (0.5f - o.y) * height, box.center.z);
        box.size = new Vector3(width, height, box.size.z);
    }
}

public class UIBasicSprite : UIWidget
{
    public enum SpriteType { Simple, Sliced, Tiled, Filled, Advanced }

    public SpriteType mType = SpriteType.Simple;
    public float mFillAmount = 1f;

    public SpriteType type { get { return mType; } set { mType = value; } }
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
    public UIAtlas mAtlas;
    public string mSpriteName;

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public UIAtlas CKNPDAKNKEN { get { return atlas; } set { atlas = value; } }
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
    public string CLHPCPBKBOI { get { return spriteName; } set { spriteName = value; } }
    public SpriteType IMAJEGPILIM { get { return type; } set { type = value; } }

    // Left, bottom, right, top border of the current sprite in its atlas.
    public Vector4 border
    {
        get
        {
            UISpriteData sp = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
            return sp == null ? Vector4.zero : new Vector4(sp.borderLeft, sp.borderBottom, sp.borderRight, sp.borderTop);
        }
    }
    public Vector4 CLHDKGPJIHG { get { return border; } }
}

public class UITexture : UIBasicSprite
{
    public Texture mTexture;
    public Material mMat;
    public int atlasReplacementMode;
    public event UIDrawCall.MaterialDrawCallback SetMaterialChange;

    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
    public Texture INCKIOGIAJD { get { return mainTexture; } set { mainTexture = value; } }
    public Material material { get { return mMat; } set { mMat = value; } }
    public void SetAtlasReplacementMode(int mode) { atlasReplacementMode = mode; }
}

public class UIDrawCall : MonoBehaviour
{
    public delegate void MaterialDrawCallback(Material mat);
}

[System.Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int width, height;
    public int borderLeft, borderRight, borderTop, borderBottom;
    public int paddingLeft, paddingRight, paddingTop, paddingBottom;
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name)
    {
        if (!string.IsNullOrEmpty(name)) foreach (UISpriteData sp in spriteList) if (sp.name == name) return sp;
        return null;
    }

    public List<string> GetListOfSprites()
    {
        List<string> list = new List<string>();
        foreach (UISpriteData sp in spriteList) list.Add(sp.name);
        return list;
    }
}

public class UIFont : MonoBehaviour
{
    public bool isDynamic;
    public bool DDDADMMPDLF { get { return isDynamic; } }
}

public class UIPanel : UIRect
{
    public float mAlpha = 1f;
    public int mDepth;
    public Vector4 mClipRange;
    public int RenderQueue;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public int CJELCCCGCCD { get { return depth; } set { depth = value; } }
    public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
    public Vector4 AKABIDONMBL { get { return baseClipRegion; } set { baseClipRegion = value; } }
    public Vector4 clipRange { get { return baseClipRegion; } set { baseClipRegion = value; } }
}

public class UIRoot : MonoBehaviour
{
    public enum ScalingStyle { Flexible, Constrained, ConstrainedOnMobiles }

    public ScalingStyle scalingStyle = ScalingStyle.Flexible;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;

    public int activeHeight
    {
        get
        {
            // ConstrainedOnMobiles counts as Constrained on every platform here; NGUI applies it
            // only on mobile devices and behaves as Flexible elsewhere.
            if (scalingStyle != ScalingStyle.Flexible) return manualHeight;
            return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight);
        }
    }

    // One unit is one pixel of the active height, for a camera whose orthographic size is 1.
    void Start() { UpdateScale(); }
    void Update() { UpdateScale(); }
    void UpdateScale()
    {
        float size = 2f / activeHeight;
        transform.localScale = new Vector3(size, size, size);
    }
}

public class UIAnchor : MonoBehaviour
{
    public enum AnchorPosition { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public AnchorPosition side = AnchorPosition.Center;

    // Each frame the object stands at its side of the screen, as its UI root's camera shows it.
    void Update()
    {
        UIRoot root = CameraLookup.FindInParents<UIRoot>(gameObject);
        Camera camera = root != null ? root.GetComponentInChildren<Camera>() : null;
        if (camera != null)
        {
            int s = (int)side;
            Vector3 point = camera.ViewportToWorldPoint(new Vector3((s % 3) * 0.5f, 1f - (s / 3) * 0.5f, 0f));
            transform.position = new Vector3(point.x, point.y, transform.position.z);
        }
    }
}
