// Stand-in for 2D Toolkit's tk2dSpriteAnimator: remembers the clip it plays and whether it plays.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
    public string CurrentClip { get; private set; }
    public bool Playing { get; private set; }

    public void Play()
    {
        Playing = true;
    }

    public void Play(string name)
    {
        CurrentClip = name;
        Playing = true;
    }

    public void Stop()
    {
        Playing = false;
    }
}
