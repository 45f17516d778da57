// Stand-in for 2D Toolkit's tk2dSprite: keeps its scale and the name of the sprite set on it.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Vector3 scale { get; set; } = Vector3.one;
    public string CurrentSprite { get; private set; }

    public void SetSprite(string spriteName)
    {
        CurrentSprite = spriteName;
    }
}
