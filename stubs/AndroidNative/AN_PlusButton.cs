// Stand-in for the Android native plug-in's Google+ button: shows once made, keeps whether it shows; each call prints one line.
using UnityEngine;

public enum AN_PlusBtnSize { SIZE_STANDARD }

public enum AN_PlusBtnAnnotation { ANNOTATION_NONE }

public class AN_PlusButton
{
    readonly string url;

    public bool IsShowed { get; private set; }

    public AN_PlusButton(string url, AN_PlusBtnSize btnSize, AN_PlusBtnAnnotation annotation)
    {
        this.url = url;
        IsShowed = true;
        Debug.Log("[GooglePlus] button for " + url + ", shown");
    }

    public void SetGravity(TextAnchor btnAnchor)
    {
        Debug.Log("[GooglePlus] gravity " + btnAnchor);
    }

    public void Show()
    {
        IsShowed = true;
        Debug.Log("[GooglePlus] show " + url);
    }

    public void Hide()
    {
        IsShowed = false;
        Debug.Log("[GooglePlus] hide");
    }
}
