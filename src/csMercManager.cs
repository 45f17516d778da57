using UnityEngine;
using System.Collections;

public class csMercManager : MonoBehaviour
{
    static csMercManager inst;
    public static csMercManager Inst
    {
        get
        {
            if (inst == null)
            {
                inst = FindObjectOfType<csMercManager>();
            }
            return inst;
        }
    }

    [SerializeField] GameObject charaInfoBox;
    [SerializeField] GameObject kingBox;
    [SerializeField] csTransformerBox transformerBox;
    csMercTemplate casheMrcTmplt;

    public GameObject CharaInfoBox { get { return charaInfoBox; } }
    public GameObject KingBox { get { return kingBox; } }
    public csTransformerBox TransformerBox { get { return transformerBox; } }
    public csMercTemplate CasheMrcTmplt { get { return casheMrcTmplt; } }

    public bool NoMoreRoom() { return false; }
    public void AddTemplate() { }
    public void StanceChangeBtn() { }
    public void ArrangeCharaInMrcBox() { }
    public void SetCashe(csMercTemplate template) { casheMrcTmplt = template; }
    public void SetLevel(int lvl) { }
    public void SetClass(int cls) { }
    public void SetStar(int star) { }
    public void SetWeaponSprite(int w) { }
    public void SetWeaponLevel(int l) { }
    public void SetWeaponStar(int w) { }
    public void SetStat(float hp, float atk, float def, float lck, float wpatk, float wpdef) { }
    public void SetUnitCost(int lvl) { }
    public void SetWeaponCost(int lvl) { }
    public void Promote() { }
    public void SetTraitString(string[] traits) { }
    public void SetResultLabel(int index, Color color, string text) { }
    public void CloseCharaInfo() { }

    IEnumerator ResultLblStoper()
    {
        yield break;
    }
}
