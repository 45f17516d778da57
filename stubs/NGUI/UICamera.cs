// Stand-in for NGUI's UICamera: the UI is drawn by the one camera there is.
using UnityEngine;

public class UICamera
{
    public static Camera mainCamera { get { return Camera.main; } }
}
