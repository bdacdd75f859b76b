// Stand-in for NGUI's widgets (UIRect, UIWidget, UILabel, UISprite, UI2DSprite, UITexture, UIPanel, UIAnchor, UIAtlas, UIFont): they keep their state.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public enum AnchorUpdate { OnEnable, OnUpdate, OnStart }

    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;
        public void Set(Transform target, float relative, float absolute) { this.target = target; this.relative = relative; this.absolute = Mathf.FloorToInt(absolute + 0.5f); }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(), rightAnchor = new AnchorPoint(), bottomAnchor = new AnchorPoint(), topAnchor = new AnchorPoint();
    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;
    public abstract float alpha { get; set; }
    public GameObject cachedGameObject => gameObject;
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    protected int mWidth = 100, mHeight = 100;
    public Color color = Color.white;
    public int depth;
    public Pivot pivot = Pivot.Center;
    public bool autoResizeBoxCollider;

    public virtual int width { get => mWidth; set { mWidth = Mathf.Max(2, value); if (autoResizeBoxCollider) ResizeCollider(); } }
    public virtual int height { get => mHeight; set { mHeight = Mathf.Max(2, value); if (autoResizeBoxCollider) ResizeCollider(); } }
    public override float alpha { get => color.a; set => color.a = value; }
    internal Vector2 pivotOffset => new Vector2(pivot == Pivot.TopLeft || pivot == Pivot.Left || pivot == Pivot.BottomLeft ? 0f : pivot == Pivot.TopRight || pivot == Pivot.Right || pivot == Pivot.BottomRight ? 1f : 0.5f,
        pivot == Pivot.BottomLeft || pivot == Pivot.Bottom || pivot == Pivot.BottomRight ? 0f : pivot == Pivot.TopLeft || pivot == Pivot.Top || pivot == Pivot.TopRight ? 1f : 0.5f);

    public void SetDimensions(int w, int h) { width = w; height = h; }

    public void ResizeCollider()
    {
        if (!TryGetComponent(out BoxCollider2D box)) return;
        var po = pivotOffset;
        box.size = new Vector2(width, height);
        box.offset = new Vector2((0.5f - po.x) * width, (0.5f - po.y) * height);
    }

    protected virtual void Awake() { }
}

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }
    static readonly Regex Markup = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bisu]|/?sub|/?sup|/?url(?:=[^\]]*)?)\]");

    string mText = "";
    Vector2 mPrinted;
    public int fontSize = 20;
    public UIFont bitmapFont;
    public Overflow overflowMethod = Overflow.ShrinkContent;
    public string processedText { get; private set; } = "";

    public string text { get => mText; set { mText = value ?? ""; ProcessText(); } }
    public Vector2 printedSize { get { ProcessText(); return mPrinted; } }

    public void ProcessText(bool legacyMode = false, bool full = true)
    {
        // Sizes are estimated with each visible character half the font size wide and one line
        // fontSize high, with no glyph metrics, wrapping or ShrinkContent shrinking, unlike NGUI's
        // label: fontSize 20 and text "[b]Hi[/b]" give printedSize (20, 20).
        float cw = fontSize * 0.5f;
        var shown = mText;
        if (overflowMethod == Overflow.ClampContent)
        {
            int fit = (int)(mWidth / cw), visible = 0, i = 0;
            while (i < shown.Length)
            {
                var m = Markup.Match(shown, i);
                if (m.Success && m.Index == i) { i += m.Length; continue; }
                if (visible == fit) break;
                visible++; i++;
            }
            shown = shown.Substring(0, i);
        }
        processedText = shown;
        var plain = Markup.Replace(shown, "");
        mPrinted = new Vector2(plain.Length * cw, plain.Length == 0 ? 0f : fontSize);
        if (overflowMethod == Overflow.ResizeFreely) { mWidth = Mathf.Max(2, Mathf.CeilToInt(mPrinted.x)); mHeight = Mathf.Max(2, Mathf.CeilToInt(mPrinted.y)); }
        else if (overflowMethod == Overflow.ResizeHeight) mHeight = Mathf.Max(2, Mathf.CeilToInt(mPrinted.y));
    }
}

public class BMSymbol
{
    public string sequence;
}

public class UIFont : MonoBehaviour
{
    public List<BMSymbol> symbols = new List<BMSymbol>();

    public BMSymbol MatchSymbol(string text, int offset, int textLength) =>
        symbols.Find(s => !string.IsNullOrEmpty(s.sequence) && s.sequence.Length <= textLength - offset && string.CompareOrdinal(text, offset, s.sequence, 0, s.sequence.Length) == 0);
}

public class UIAtlas : MonoBehaviour { }

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
    public float fillAmount = 1f;

    /// <summary>
    /// Only the position is rounded here; NGUI's sprite also sets its width and height to the
    /// sprite's pixel size.
    /// </summary>
    public void MakePixelPerfect()
    {
        var p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
    }
}

public class UI2DSprite : UIWidget { }

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public float aspectRatio => (float)width / height;
}

public class UIPanel : UIRect
{
    float mAlpha = 1f;
    public int depth;
    public Vector4 baseClipRegion;
    public override float alpha { get => mAlpha; set => mAlpha = Mathf.Clamp01(value); }
    public void SetRect(float x, float y, float width, float height) => baseClipRegion = new Vector4(x + width * 0.5f, y + height * 0.5f, width, height);
}

public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }
    public Side side = Side.Center;
}
