// Stand-in for NGUI's UIWidget and its kinds (UIBasicSprite, UISprite, UITexture, UILabel): colour (alpha is
// color.a), depth, sprite name, fill amount, texture and label text, kept as values; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
    public Color color { get; set; } = Color.white;

    public float alpha
    {
        get { return color.a; }
        set
        {
            Color c = color;
            c.a = value;
            color = c;
        }
    }

    public int depth { get; set; }
}

public abstract class UIBasicSprite : UIWidget
{
    private float fill = 1f;

    public float fillAmount
    {
        get { return fill; }
        set { fill = Mathf.Clamp01(value); }
    }
}

public class UISprite : UIBasicSprite
{
    private string sprite = "";

    public string spriteName
    {
        get { return sprite; }
        set { sprite = value ?? ""; }
    }
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture { get; set; }
}

public class UILabel : UIWidget
{
    private string label = "";

    public string text
    {
        get { return label; }
        set { label = value ?? ""; }
    }
}
