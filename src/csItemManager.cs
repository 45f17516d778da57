using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The item box: a card (pool 2) per owned item. Opened from the lobby it sells the selected item;
/// opened from an equipment slot of the open knight (the EQUIP state) it equips it.
/// </summary>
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

    /// <summary>
    /// Item kinds in listing order, their quantity keys; slots 0-4 (ring, necklace, second ring,
    /// medal, potion) by their save key and kind.
    /// </summary>
    static readonly csItemTemplate.PREFIX[] kinds = { csItemTemplate.PREFIX.RING, csItemTemplate.PREFIX.NECK,
        csItemTemplate.PREFIX.MEDA, csItemTemplate.PREFIX.POTI, csItemTemplate.PREFIX.MISC };
    static readonly string[] quantKeys = { csWords.RING_QUANT, csWords.NECK_QUANT, csWords.MEDA_QUANT,
        csWords.POTI_QUANT, csWords.MISC_QUANT };
    static readonly string[] slotKeys = { csWords.RING, csWords.NECKLACE, csWords.RING2, csWords.MEDAL, csWords.POTION };
    static readonly int[] slotKinds = { 0, 1, 0, 2, 3 };

    [SerializeField] Transform itemDplBox;
    [SerializeField] Transform highLightTf;
    [SerializeField] UILabel explainLbl, sellLbl;
    List<csItemTemplate> itmTemplates = new List<csItemTemplate>();
    csItemTemplate itmTmplt;
    int slot;
    int sellPrice;

    public void Init()
    {
        itmTmplt = null;
        highLightTf.gameObject.SetActive(false);
        explainLbl.text = string.Empty;
        sellLbl.text = string.Empty;
        foreach (csItemTemplate cit in itmTemplates)
        {
            cit.gameObject.SetActive(false);
        }
        itmTemplates.Clear();
    }

    /// <summary>
    /// Waits a frame, as csShop.Arrange does, then lists every owned item.
    /// </summary>
    IEnumerator ArrangeItemInDplBox()
    {
        yield return new WaitForEndOfFrame();
        ListAll();
    }

    void ListAll()
    {
        Init();
        for (int k = 0; k < kinds.Length; ++k)
        {
            List(k);
        }
    }

    /// <summary>
    /// Adds a card for each owned item of kind k, laid out as csShop.Create lays them.
    /// </summary>
    void List(int k)
    {
        UIPanel pnl = itemDplBox.GetComponentInParent<UIPanel>();
        int perRow = (pnl.baseClipRegion.z > 400) ? 5 : 4;
        int poX = (pnl.baseClipRegion.z > 400) ? -148 : -111;
        int[] last = { csData.Inst.NumberOfRing, csData.Inst.NumberOfNeck, csData.Inst.NumberOfMeda,
            csData.Inst.NumberOfPoti, csData.Inst.NumberOfMisc - 1 };
        // Misc ids start at 0 (the first rune), the others at 1 (0 is no item).
        for (int id = kinds[k] == csItemTemplate.PREFIX.MISC ? 0 : 1; id <= last[k]; ++id)
        {
            int quant = csData.Inst.GetInt(quantKeys[k] + id);
            if (quant <= 0)
            {
                continue;
            }
            int num = itmTemplates.Count;
            Transform tf = csObjectPool.Inst.GetObj(2);
            tf.parent = itemDplBox;
            tf.localScale = Vector3.one;
            tf.localPosition = new Vector2(poX + num % perRow * 74, -74 * (num / perRow));
            csItemTemplate cit = tf.GetComponent<csItemTemplate>();
            UIButton btn = tf.GetComponent<UIButton>();
            if (btn.onClick.Count == 0)
            {
                EventDelegate ed = new EventDelegate(this, "Select");
                ed.parameters[0].obj = cit;
                ed.parameters[0].expectedType = typeof(csItemTemplate);
                EventDelegate.Add(btn.onClick, ed);
            }
            cit.SetID(kinds[k], id);
            cit.SetQuant(quant);
            tf.gameObject.SetActive(true);
            itmTemplates.Add(cit);
        }
    }

    /// <summary>
    /// go's name is the open knight's equipment slot; lists the owned items that fit it.
    /// </summary>
    public void EquipmentBtn(GameObject go)
    {
        slot = int.Parse(go.name);
        csLobbyManager.Inst.ItemBoxOpen();
        Init();
        List(slotKinds[slot]);
        csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.EQUIP;
    }

    public void Select(csItemTemplate template)
    {
        csLobbyManager.Inst.ClickSound();
        itmTmplt = template;
        highLightTf.parent = template.TmpltTf;
        highLightTf.localPosition = Vector3.zero;
        highLightTf.localScale = Vector3.one;
        highLightTf.gameObject.SetActive(true);

        int id = template.GetID();
        string iName, description, price;
        switch (template.prefix)
        {
            case csItemTemplate.PREFIX.RING:
                iName = csInfo.Inst.GetRingName(id);
                description = csInfo.Inst.GetItemDescription(csInfo.Inst.GetRingStat(id));
                price = csInfo.Inst.GetRingPrice(id);
                break;
            case csItemTemplate.PREFIX.NECK:
                iName = csInfo.Inst.GetNeckName(id);
                description = csInfo.Inst.GetItemDescription(csInfo.Inst.GetNeckStat(id));
                price = csInfo.Inst.GetNeckPrice(id);
                break;
            case csItemTemplate.PREFIX.MEDA:
                iName = csInfo.Inst.GetMedalName(id);
                description = csInfo.Inst.GetItemDescription(csInfo.Inst.GetMedalStat(id));
                price = csInfo.Inst.GetMedalPrice(id);
                break;
            case csItemTemplate.PREFIX.POTI:
                iName = csInfo.Inst.GetPotionName(id);
                description = csInfo.Inst.GetItemDescription(csInfo.Inst.GetPotionStat(id));
                price = csInfo.Inst.GetPotionPrice(id);
                break;
            default:
                iName = csInfo.Inst.GetMiscName(id);
                description = csInfo.Inst.GetMiscDescription(id);
                price = csInfo.Inst.GetMiscPrice(id);
                break;
        }
        // Listed prices are in hundreds of gold, as in csShop.
        sellPrice = int.Parse(price) * 100;
        sellLbl.text = sellPrice + csInfo.Inst.GetGoldLetter();
        explainLbl.text = iName + "\r\n" + description;
    }

    /// <summary>
    /// In the EQUIP state equips the selected item on the open knight, the one it replaces going
    /// back to the items; otherwise sells one of it.
    /// </summary>
    public void Sell()
    {
        if (!itmTmplt)
        {
            return;
        }
        int id = itmTmplt.GetID();
        string quantKey = quantKeys[System.Array.IndexOf(kinds, itmTmplt.prefix)];
        if (csLobbyManager.Inst.uiState == csLobbyManager.UISTATE.EQUIP)
        {
            string key = slotKeys[slot] + csMercManager.Inst.CasheMrcTmplt.GetID();
            int old = csData.Inst.GetInt(key);
            if (old > 0)
            {
                csData.Inst.Set(quantKey + old, csData.Inst.GetInt(quantKey + old) + 1);
            }
            csData.Inst.Set(quantKey + id, csData.Inst.GetInt(quantKey + id) - 1);
            csData.Inst.Set(key, id);

            csMercManager.Inst.ArrangeCharaInMrcBox();
            float[] s = csMercManager.Inst.CasheMrcTmplt.GetDisplayedStats();
            csMercManager.Inst.SetStat(s[0], s[1], s[2], s[3], s[4], s[5]);
            csLobbyManager.Inst.EventSound();
            csLobbyManager.Inst.ItemBoxClose();
            return;
        }

        int quant = csData.Inst.GetInt(quantKey + id) - 1;
        csData.Inst.Set(quantKey + id, quant);
        csLobbyManager.Inst.AddGold(sellPrice);
        csLobbyManager.Inst.EventSound();
        if (quant > 0)
        {
            itmTmplt.SetQuant(quant);
        }
        else
        {
            ListAll();
        }
    }
}
