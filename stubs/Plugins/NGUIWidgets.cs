// Stand-in for NGUI (Tasharen Entertainment's UI plug-in): widgets and panels keep their values; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public Color color { get; set; } = Color.white;
    public int width { get; set; } = 100;
    public int height { get; set; } = 100;
    public int depth { get; set; }
    public virtual Texture mainTexture { get; set; }

    public override float alpha
    {
        get { return color.a; }
        set
        {
            Color c = color;
            c.a = value;
            color = c;
        }
    }
}

public abstract class UIBasicSprite : UIWidget
{
    public float fillAmount { get; set; } = 1f;
}

public class UISprite : UIBasicSprite
{
    public string spriteName { get; set; }
    public UIAtlas atlas { get; set; }
}

public class UILabel : UIWidget
{
    public string text { get; set; }
}

public class UIPanel : UIRect
{
    /// <summary>
    /// The value is kept as given here; NGUI's UIPanel clamps alpha to the range 0 to 1.
    /// </summary>
    public override float alpha { get; set; } = 1f;
    public int depth { get; set; }
}

public class UIAtlas : MonoBehaviour
{
}
