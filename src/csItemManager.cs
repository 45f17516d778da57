using UnityEngine;
using System.Collections;

public class csItemManager : MonoBehaviour
{
    static csItemManager inst;
    public static csItemManager Inst
    {
        get
        {
            if (inst == null)
            {
                inst = FindObjectOfType<csItemManager>();
            }
            return inst;
        }
    }

    public void Init() { }
    public void Sell() { }
    public void EquipmentBtn(GameObject go) { }
    public void Select(csItemTemplate template) { }

    IEnumerator ArrangeItemInDplBox()
    {
        yield break;
    }
}
