// Stand-in for NGUI's UIWidget, UILabel and UISprite: widgets that keep the text, colours, sprite name and fill set on them.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color { get; set; } = Color.white;
}

public class UILabel : UIWidget
{
    public string text { get; set; } = "";
    public Color gradientTop { get; set; } = Color.white;
}

public class UISprite : UIWidget
{
    public string spriteName { get; set; }
    public float fillAmount { get; set; } = 1f;
}
