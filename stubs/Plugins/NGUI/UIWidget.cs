// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UISlicedSprite, UITexture, UIFont,
// UIAtlas): they keep text, sprite, colour, alpha, depth and enabled, and draw nothing. A widget's
// size is its transform's local scale.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight
    }

    [SerializeField]
    private Color mColor = Color.white;
    [SerializeField]
    private int mDepth;
    [SerializeField]
    private Pivot mPivot = Pivot.Center;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; }
    }

    public Transform cachedTransform
    {
        get { return transform; }
    }

    public UIPanel panel
    {
        // No panel is created here, while NGUI's widget makes one when none is found among its
        // parents.
        get { return NGUITools.FindInParents<UIPanel>(gameObject); }
    }

    internal Bounds LocalBounds()
    {
        Vector3 s = transform.localScale;
        float ox = mPivot == Pivot.TopLeft || mPivot == Pivot.Left || mPivot == Pivot.BottomLeft ? 0.5f
            : mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight ? -0.5f : 0f;
        float oy = mPivot == Pivot.TopLeft || mPivot == Pivot.Top || mPivot == Pivot.TopRight ? -0.5f
            : mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight ? 0.5f : 0f;
        return new Bounds(new Vector3(ox, oy, 0f), Vector3.one);
    }
}

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline
    }

    [SerializeField]
    private string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public UIFont font;
    public Effect effectStyle;
    public Color effectColor = Color.black;
    public int lineWidth;

    public Vector2 relativeSize
    {
        // NGUI measures text with the font's glyphs and lineWidth. Here font is ignored: each
        // character from U+2E80 up counts 1 and any other counts 0.5, so "ab\n中" gives (1, 2).
        get
        {
            float width = 0f;
            string[] lines = (text ?? "").Split('\n');
            foreach (string line in lines)
            {
                float w = 0f;
                foreach (char c in line)
                {
                    w += c >= 0x2E80 ? 1f : 0.5f;
                }
                width = Mathf.Max(width, w);
            }
            return new Vector2(width, lines.Length);
        }
    }
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName = "";
}

public class UISlicedSprite : UISprite
{
    public Vector4 border;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public Material material;
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

public class UIAtlas : MonoBehaviour
{
}

public class UIFont : MonoBehaviour
{
    public UIAtlas atlas;
}
