using UnityEngine;

public class csUnit : MonoBehaviour
{
    public enum POSITION
    {
        PLAYER = 0, ENEMY = 1
    }

    public int loc;
    public int classID;
    public bool IsBoss { set; get; }
    public tk2dSpriteAnimator TkAnim { get { return null; } }

    public Transform GetRightHand()
    {
        return null;
    }

    public csStat GetStatSc()
    {
        return null;
    }

    public void UpdateHP()
    {
    }

    public void Attack(int target)
    {
    }
}
