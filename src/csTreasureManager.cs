using UnityEngine;

public class csTreasureManager : MonoBehaviour
{
    static csTreasureManager inst;
    public static csTreasureManager Inst
    {
        get
        {
            if (inst == null)
            {
                inst = FindObjectOfType<csTreasureManager>();
            }
            return inst;
        }
    }

    public void CreateTreasure(int wave)
    {
    }

    public void TreasureResult()
    {
    }
}
