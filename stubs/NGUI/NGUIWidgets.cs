// Stand-in for NGUI 3.x widgets (global namespace): UIRect, UIWidget, sprites, textures, labels, atlases,
// UIPanel, UIDrawCall, UIRoot, UICamera. State only (text, sprite names, sizes, colours, clipping); nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public enum AnchorUpdate { OnEnable, OnUpdate, OnStart }

    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

    public Transform cachedTransform { get { return transform; } }

    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    Color mColor = Color.white;
    int mWidth = 100;
    int mHeight = 100;
    int mDepth;
    bool mIsVisible = true;

    public Color color
    {
        get { return mColor; }
        set { if (mColor != value) { mColor = value; MarkAsChanged(); } }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { Color c = mColor; c.a = value; color = c; }
    }

    public int width
    {
        get { return mWidth; }
        set { if (mWidth != value) { mWidth = value; MarkAsChanged(); } }
    }

    public int height
    {
        get { return mHeight; }
        set { if (mHeight != value) { mHeight = value; MarkAsChanged(); } }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

    // x = left, y = bottom, z = right, w = top
    public virtual Vector4 border { get { return Vector4.zero; } }

    public UIPanel panel { get { return NGUITools.FindInParents<UIPanel>(transform); } }

    public bool UpdateVisibility(bool visibleByAlpha, bool visibleByPanel)
    {
        bool visible = visibleByAlpha && visibleByPanel;
        bool changed = mIsVisible != visible;
        mIsVisible = visible;
        return changed;
    }

    // Called whenever something that would be redrawn changes.
    public virtual void MarkAsChanged()
    {
    }

    public virtual void MakePixelPerfect()
    {
        Vector3 pos = cachedTransform.localPosition;
        cachedTransform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
    }
}

public class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

    Type mType = Type.Simple;
    float mFillAmount = 1f;

    public Type type
    {
        get { return mType; }
        set { if (mType != value) { mType = value; MarkAsChanged(); } }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { float v = Mathf.Clamp01(value); if (mFillAmount != v) { mFillAmount = v; MarkAsChanged(); } }
    }

    public virtual float pixelSize { get { return 1f; } }
}

public class UISpriteData
{
    public string name = "Sprite";
    public int x, y, width, height;
    public int borderLeft, borderRight, borderTop, borderBottom;
    public int paddingLeft, paddingRight, paddingTop, paddingBottom;
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();
    Material mMaterial;

    // The atlas art is a blank placeholder like every art asset of the engine stand-in.
    public Material spriteMaterial
    {
        get { if (mMaterial == null) mMaterial = new Material(Shader.Find("Unlit/Transparent Colored")); return mMaterial; }
        set { mMaterial = value; }
    }

    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        return spriteList.Find(s => s.name == name);
    }
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas { get; set; }
    string mSpriteName = "";

    public string spriteName
    {
        get { return mSpriteName; }
        set { if (mSpriteName != value) { mSpriteName = value; MarkAsChanged(); } }
    }

    public UISpriteData GetAtlasSprite()
    {
        return atlas != null ? atlas.GetSprite(mSpriteName) : null;
    }

    public override Vector4 border
    {
        get
        {
            UISpriteData sp = GetAtlasSprite();
            return sp == null ? Vector4.zero : new Vector4(sp.borderLeft, sp.borderBottom, sp.borderRight, sp.borderTop);
        }
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData sp = GetAtlasSprite();
        if (sp == null || type == Type.Sliced || type == Type.Tiled) return;
        width = Mathf.RoundToInt(pixelSize * (sp.width + sp.paddingLeft + sp.paddingRight));
        height = Mathf.RoundToInt(pixelSize * (sp.height + sp.paddingTop + sp.paddingBottom));
    }
}

public class UITexture : UIBasicSprite
{
    Texture mTexture;
    Material mMaterial;

    public Texture mainTexture
    {
        get { return mTexture; }
        set { if (mTexture != value) { mTexture = value; MarkAsChanged(); } }
    }

    public Material material
    {
        get { return mMaterial; }
        set { if (mMaterial != value) { mMaterial = value; MarkAsChanged(); } }
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mTexture == null) return;
        width = mTexture.width;
        height = mTexture.height;
    }
}

public class UI2DSprite : UIBasicSprite
{
    Sprite mSprite;

    public Sprite sprite2D
    {
        get { return mSprite; }
        set { if (mSprite != value) { mSprite = value; MarkAsChanged(); } }
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mSprite == null) return;
        width = Mathf.RoundToInt(mSprite.rect.width);
        height = Mathf.RoundToInt(mSprite.rect.height);
    }
}

public class UILabel : UIWidget
{
    string mText = "";
    int mFontSize = 16;

    public Color effectColor = Color.black;
    public bool supportEncoding = true;

    public string text
    {
        get { return mText; }
        set
        {
            if (value == null) value = "";
            if (mText == value) return;
            mText = value;
            MarkAsChanged();
        }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set { if (mFontSize != value) { mFontSize = value; MarkAsChanged(); } }
    }

    // Size the text takes when printed: no font is loaded, so a narrow (ASCII) glyph is half the font size
    // wide and any other glyph a full font size; each line is one font size high.
    public Vector2 printedSize
    {
        get
        {
            if (mText.Length == 0) return Vector2.zero;
            float widest = 0f, line = 0f;
            int lines = 1;
            for (int i = 0; i < mText.Length; ++i)
            {
                if (supportEncoding && NGUIText.ParseSymbol(mText, ref i)) { --i; continue; }
                char c = mText[i];
                if (c == '\n') { ++lines; line = 0f; continue; }
                line += c < 128 ? mFontSize * 0.5f : mFontSize;
                widest = Mathf.Max(widest, line);
            }
            return new Vector2(widest, lines * mFontSize);
        }
    }
}

// A panel's batch of widgets; only its clipping modes are used.
public class UIDrawCall
{
    public enum Clipping { None, SoftClip }
}

public class UIPanel : UIRect
{
    public delegate void OnClippingMoved(UIPanel panel);

    public OnClippingMoved onClipMove;
    public int sortingOrder;
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    // x, y = centre; z, w = size of the clipped area in the panel's local space
    public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);

    float mAlpha = 1f;
    Vector2 mClipOffset = Vector2.zero;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (mClipOffset == value) return;
            mClipOffset = value;
            if (onClipMove != null) onClipMove(this);
        }
    }

    // The visible area (centre and size) in the panel's local space.
    internal Vector4 finalClipRegion
    {
        get
        {
            Vector2 size = GetViewSize();
            return new Vector4(baseClipRegion.x + mClipOffset.x, baseClipRegion.y + mClipOffset.y, size.x, size.y);
        }
    }

    public Vector2 GetViewSize()
    {
        if (clipping != UIDrawCall.Clipping.None) return new Vector2(baseClipRegion.z, baseClipRegion.w);
        return new Vector2(Screen.width, Screen.height);
    }

    // Nothing is drawn, so there are no draw calls to rebuild.
    public void RebuildAllDrawCalls()
    {
    }
}

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    public int manualWidth = 1280;
    public int manualHeight = 720;

    void OnEnable() { list.Add(this); }

    void OnDisable() { list.Remove(this); }
}

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
    static readonly List<UICamera> mList = new List<UICamera>();

    void OnEnable() { mList.Add(this); }

    void OnDisable() { mList.Remove(this); }

    public static Camera mainCamera
    {
        get { return mList.Count > 0 ? mList[0].GetComponent<Camera>() : null; }
    }

    // True when a screen point hits a UI collider seen by one of the UI cameras.
    public static bool Raycast(Vector3 inPos)
    {
        for (int i = 0; i < mList.Count; ++i)
        {
            Camera cam = mList[i].GetComponent<Camera>();
            if (cam == null) continue;
            RaycastHit hit;
            if (Physics.Raycast(cam.ScreenPointToRay(inPos), out hit)) return true;
        }
        return false;
    }
}
