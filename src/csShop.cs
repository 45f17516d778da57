/*
 * Runs the in-map shop. ShopKeeper sizes the rune stock to the chapter, takes item templates from
 * the object pool, wires each button to Select, and spawns the shopkeeper model under the map.
 * Arrange waits until the end of the frame and calls Create, which lays out the runes, three
 * random potions and the item with misc ID 18 on a grid. Select shows the picked item's text and
 * sets sellPrice; Sell and ConfirmSell then charge that in gold and move one unit from the shop's
 * in-memory stock to the saved quantity. Misc ID 18 is paid for in gems instead, through csTapjoy
 * balance polling.
 */
using UnityEngine;
using System.Collections;
using ObscuredType = CodeStage.AntiCheat.ObscuredTypes;

public class csShop : MonoBehaviour
{
    /// <summary>
    /// Gold cost of the item last picked in Select, held as an anti-cheat obscured int. ConfirmSell
    /// charges it, so Select must run before a purchase.
    /// </summary>
    private ObscuredType.ObscuredInt sellPrice;

    private static csShop inst;
    /// <summary>
    /// Falls back to a scene search when no instance has been cached yet.
    /// </summary>
    public static csShop Inst
    {
        get
        {
            if (inst == null)
            {
                inst = FindObjectOfType<csShop>();
            }
            return inst;
        }
    }

    /// <summary>
    /// Stock for the three potion slots, reduced on each purchase and kept only in memory here.
    /// </summary>
    private int[] potiStocks = new int[]{10, 10, 10};
    /// <summary>
    /// Rune stock per misc ID, filled by ShopKeeper. Create and Sell index it, so ShopKeeper must
    /// run first.
    /// </summary>
    private int[] runeStocks;

    /// <summary>
    /// IDs shown in the cells, in display order. Sell maps a clicked ID back to its stock index
    /// with IndexOf.
    /// </summary>
    private BetterList<int> miscIDs = new BetterList<int>();
    private BetterList<int> potiIDs = new BetterList<int>();
    private BetterList<csItemTemplate> itmTemplates = new BetterList<csItemTemplate>();

    [SerializeField] private UILabel explainLabel = null, 
                                        sellLabel = null;
    [SerializeField] private UILabel shopGoldLbl = null, redgemLbl = null;
    [SerializeField] private UILabel infoLbl = null;
    [SerializeField] private Transform highLightTf = null;

    [SerializeField] private Transform shopTf = null;
    [SerializeField] private Transform shopDplBox = null;

    private csItemTemplate itmTmplt = null;

    public bool isShopHere, isMeetShop;

    private void Start()
    {
        GoldUpdate();
        csTapjoy.Inst.GetCurrencyBalance();
    }

    private void GoldUpdate()
    {
        shopGoldLbl.text = csData.Inst.Gold.ToString("0");
    }

    public void GemUpdate(int redgem)
    {
        redgemLbl.text = redgem.ToString("0");
    }
    
    public void ShopKeeper()
    {
        // Higher chapters unlock more runes with smaller stocks, and from chapter 8 on all nine
        // are offered.
        if (csData.Inst.Chapter < 4)        // -> 0 - 2
        {
            runeStocks = new int[]{ 50, 40, 30 };
        }
        else if (csData.Inst.Chapter < 5)   // -> 0 - 3
        {
            runeStocks = new int[]{ 50, 40, 30, 25 };
        }
        else if (csData.Inst.Chapter < 6)   // -> 0 - 4
        {
            runeStocks = new int[]{ 50, 40, 30, 25, 20 };
        }
        else if (csData.Inst.Chapter < 7)   // -> 0 - 5
        {
            runeStocks = new int[]{ 50, 40, 30, 25, 20, 15 };
        }
        else if (csData.Inst.Chapter < 8)   // -> 0 - 6
        {
            runeStocks = new int[]{ 50, 40, 30, 25, 20, 15, 10 };
        }
        else if (csData.Inst.Chapter < 9)   // -> 0 - 7
        {
            runeStocks = new int[]{ 50, 40, 30, 25, 20, 15, 10, 5 };
        }
        else if (csData.Inst.Chapter < 18)  // -> 0 - 8
        {
            runeStocks = new int[]{ 50, 40, 30, 25, 20, 15, 10, 5, 1 };
        }
        else
        {
            runeStocks = new int[] { 50, 40, 30, 25, 20, 15, 10, 5, 1 };
        }

        int iNum;
        // Creates one template per potion, one per rune and one for misc ID 18; chapter 3 gives 3
        // + 3 + 1 = 7. Create may fill fewer than that.
        for (iNum = 0; iNum < (potiStocks.Length + runeStocks.Length + 1); ++iNum)
        {
            Transform tmptTf = csObjectPool.Inst.GetObj(4);
            tmptTf.parent = shopDplBox;
            tmptTf.localScale = Vector3.one;
            csItemTemplate cst = tmptTf.GetComponent<csItemTemplate>();
            itmTemplates.Add(cst);

            UIButton btn = tmptTf.GetComponent<UIButton>();
            // Each button calls Select with its own template as the argument, so one handler
            // serves every cell.
            EventDelegate ed = new EventDelegate(this, "Select");
            EventDelegate.Parameter ep = new EventDelegate.Parameter();
            ep.obj = cst;
            ep.expectedType = typeof(csItemTemplate);
            ed.parameters[0] = ep;
            EventDelegate.Add(btn.onClick, ed);
        }

        // Templates start hidden, and Create activates only the ones it fills.
        foreach (csItemTemplate cit in itmTemplates)
        {
            cit.gameObject.SetActive(false);
        }

        isShopHere = true;
        // The shopkeeper model is parented to the map at a fixed local position, and ShopMove
        // later slides it.
        GameObject keeper = Instantiate(Resources.Load("Unit/shopkeeper")) as GameObject;
        shopTf = keeper.transform;
        shopTf.parent = csMapManager.Inst.MapTf;
        shopTf.localPosition = new Vector3(40.0f, 9.5f, 0.0f);
    }

    /// <summary>
    /// Delays Create to the end of the current frame; run it with StartCoroutine after ShopKeeper.
    /// </summary>
    public IEnumerator Arrange()
    {
        yield return new WaitForEndOfFrame();
        Create();
    }

    /// <summary>
    /// Places template num at (x, y), gives it the prefixed item ID and stock count, then shows it.
    /// </summary>
    private void SetItem(int itemQ, int num, int i, int x, int y, csItemTemplate.PREFIX prefix)
    {
        itmTemplates[num].TmpltTf.localPosition = new Vector2(x, y);
        itmTemplates[num].SetID(prefix, i);
        itmTemplates[num].SetQuant(itemQ);
        itmTemplates[num].gameObject.SetActive(true);
    }

    private void Create()
    {
        GoldUpdate();
        potiIDs.Clear();

        int num = 0;
        int rowNum = 0;
        UIPanel pnl = shopDplBox.GetComponentInParent<UIPanel>();
        // Panels with a clip width above 400 get five columns starting at -148, and narrower ones
        // get four starting at -111. Cells are 74 apart in both directions.
        float poX = (pnl.baseClipRegion.z > 400) ? -148.0f : -111.0f;
        int perRow = (pnl.baseClipRegion.z > 400) ? 5 : 4;

        float x = poX;
        // The chapter decides how many runes are shown, capped at nine to match the longest
        // runeStocks.
        int t = csData.Inst.Chapter;
        if (t > 9) t = 9;
        for (int i = 0; i < t; ++i)
        {
            miscIDs.Add(i);
            SetItem(runeStocks[i], num, i,  (int)x, rowNum, csItemTemplate.PREFIX.MISC);
            ++num;
            x += 74;
            // Wraps after perRow items; with four columns, the fifth item goes to x = -111, y =
            // -74.
            if (num % perRow == 0)
            {
                rowNum -= 74;
                x = poX;
            }
        }

        int j;
        // Fills three potion cells, each with a random ID from an equipment range. From chapter
        // 18, each cell uses the next range up.
        for (j = 0; j < 3; ++j)
        {
            int potionID = 0;
            switch (j)
            {
            case 0:
                potionID = (csData.Inst.Chapter < 18)
                    ? Random.Range(csData.Inst.EQUIP0[0], csData.Inst.EQUIP0[1])
                    : Random.Range(csData.Inst.EQUIP1[0], csData.Inst.EQUIP1[1]);
                potiIDs.Add(potionID);
                break;
            case 1:
                potionID = (csData.Inst.Chapter < 18)
                    ? Random.Range(csData.Inst.EQUIP1[0], csData.Inst.EQUIP1[1])
                    : Random.Range(csData.Inst.EQUIP2[0], csData.Inst.EQUIP2[1]);
                potiIDs.Add(potionID);
                break;
            case 2:
                potionID = (csData.Inst.Chapter < 18)
                    ? Random.Range(csData.Inst.EQUIP2[0], csData.Inst.EQUIP2[1])
                    : Random.Range(csData.Inst.EQUIP3[0], csData.Inst.EQUIP3[1]);
                potiIDs.Add(potionID);
                break;
            }

            SetItem(potiStocks[j], num, potionID, (int)x, rowNum, csItemTemplate.PREFIX.POTI);
            ++num;
            x += 74;
            if (num % perRow == 0)
            {
                rowNum -= 74;
                x = poX;
            }
        }

        // The last cell is misc ID 18, shown with a stock of 999. Buying it uses gems and never
        // touches a stock array.
        miscIDs.Add(18);
        SetItem(999, num, 18, (int)x, rowNum, csItemTemplate.PREFIX.MISC);
    }

    private void SetHighlight(Transform tf)
    {
        // The highlight is re-parented onto the chosen cell and reset so it sits exactly over it.
        highLightTf.parent = tf;
        highLightTf.localPosition = Vector3.zero;
        highLightTf.localScale = Vector3.one;
        highLightTf.gameObject.SetActive(true);
    }

    public void Select(csItemTemplate csit)
    {
        csBattleStat.Inst.ClickSound();
        
        itmTmplt = csit;
        SetHighlight(csit.TmpltTf);

        // Rings, necklaces, medals and potions share one path (stats, then description, name and
        // price), while misc items have no stat array.
        string[] stats = new string[] {};
        string description = string.Empty, iName = string.Empty, price = string.Empty;
        switch (csit.prefix)
        {
        case csItemTemplate.PREFIX.RING:
            stats = csInfo.Inst.GetRingStat(csit.GetID());
            description = csInfo.Inst.GetItemDescription(stats);
            iName = csInfo.Inst.GetRingName(csit.GetID());
            price = csInfo.Inst.GetRingPrice(csit.GetID());
            break;
        case csItemTemplate.PREFIX.NECK:
            stats = csInfo.Inst.GetNeckStat(csit.GetID());
            description = csInfo.Inst.GetItemDescription(stats);
            iName = csInfo.Inst.GetNeckName(csit.GetID());
            price = csInfo.Inst.GetNeckPrice(csit.GetID());
            break;
        case csItemTemplate.PREFIX.MEDA:
            stats = csInfo.Inst.GetMedalStat(csit.GetID());
            description = csInfo.Inst.GetItemDescription(stats);
            iName = csInfo.Inst.GetMedalName(csit.GetID());
            price = csInfo.Inst.GetMedalPrice(csit.GetID());
            break;
        case csItemTemplate.PREFIX.POTI:
            stats = csInfo.Inst.GetPotionStat(csit.GetID());
            description = csInfo.Inst.GetItemDescription(stats);
            iName = csInfo.Inst.GetPotionName(csit.GetID());
            price = csInfo.Inst.GetPotionPrice(csit.GetID());
            break;
        case csItemTemplate.PREFIX.MISC:
            description = csInfo.Inst.GetMiscDescription(csit.GetID());
            iName = csInfo.Inst.GetMiscName(csit.GetID());
            price = csInfo.Inst.GetMiscPrice(csit.GetID());
            break;
        }

        // ID 18 is sold in packs of 25 for gems, so the label shows RabbitFootPrice times 25 and
        // sellPrice is left unchanged.
        if (csit.prefix == csItemTemplate.PREFIX.MISC && csit.GetID() == 18)
        {
            iName += " x 25";
            sellLabel.text = (csInfo.Inst.RabbitFootPrice * 25).ToString()
                            + " gem";

            if (sellLabel.color != Color.magenta)
            {
                sellLabel.color = Color.magenta;
            }
        }
        else
        {
            // Listed prices are scaled by 100 for gold; for example, a price of "3" costs 300.
            sellPrice = int.Parse(price);
            sellPrice *= 100;
            sellLabel.text = sellPrice.ToString("0") + csInfo.Inst.GetGoldLetter();
            
            if (sellLabel.color != Color.yellow)
            {
                sellLabel.color = Color.yellow;
            }
        }

        // The line break puts the description on the line below the name.
        explainLabel.text = iName + "\r\n" + description;
    }

    public void SetInfoLabel(StringUID suid)
    {
        infoLbl.gameObject.SetActive(true);
        infoLbl.text = Linguist.Inst.GetString(suid);
        // Started by name, so InfoLblStoper can stop the hider by name.
        this.StartCoroutine("InfoLblStoper");
    }

    /// <summary>
    /// Stops any running hider, waits until the end of the frame, then starts a new one. The label
    /// therefore hides two seconds after the latest message rather than the first.
    /// </summary>
    private IEnumerator InfoLblStoper()
    {
        this.StopCoroutine("InfoLblHider");
        yield return new WaitForEndOfFrame();
        this.StartCoroutine("InfoLblHider");
    }

    private IEnumerator InfoLblHider()
    {
        yield return new WaitForSeconds(2f);
        infoLbl.gameObject.SetActive(false);
    }

    /// <summary>
    /// Waits each frame for csTapjoy's flag to become 1 or -1, then clears it, hides the preloader,
    /// and either buys the pack or shows the failure text.
    /// </summary>
    private IEnumerator GemTransforming()
    {
        while (true)
        {
            if (csTapjoy.Inst.isConnect == 1)
            {
                csTapjoy.Inst.isConnect = 0;
                AndroidNativeUtility.HidePreloader();
                GemRabbitFoot();
                break;
            }
            else if (csTapjoy.Inst.isConnect == -1)
            {
                csTapjoy.Inst.isConnect = 0;
                AndroidNativeUtility.HidePreloader();
                AndroidMessage.Create(string.Empty, 
                                        csInfo.Inst.GetGemFailWord());
                break;
            }

            yield return null;
        }
    }

    private void GemRabbitFoot()
    {
        // Charges the pack price against the local gem count, then spends the same amount
        // remotely.
        if (csData.Inst.Gem < (csInfo.Inst.RabbitFootPrice * 25))
        {
            this.SetInfoLabel(StringUID.INFO_GEM);
            csBattleStat.Inst.UnavailableSound();
            return;
        }
        csData.Inst.Gem -= (csInfo.Inst.RabbitFootPrice * 25);
        csTapjoy.Inst.SpendCurrency((csInfo.Inst.RabbitFootPrice * 25));

        // Adds 25 to the saved quantity for misc ID 18.
        int rabbitQ = csData.Inst.GetInt(csWords.MISC_QUANT + 18);
        rabbitQ += 25;
        csData.Inst.Set(csWords.MISC_QUANT + 18, rabbitQ);
        csBattleStat.Inst.EventSound();
    }

    public void Sell()
    {
        // Nothing happens until Select has picked an item.
        if (!itmTmplt)
        {
            return;
        }

        int id = itmTmplt.GetID();
        switch (itmTmplt.prefix)
        {
        case csItemTemplate.PREFIX.MISC:
            if (id == 18)
            {
                // The flag is cleared before the balance request, so GemTransforming waits for
                // this reply.
                csTapjoy.Inst.isConnect = 0;
                csTapjoy.Inst.GetCurrencyBalance();
                AndroidNativeUtility.ShowPreloader(string.Empty,
                                                    csInfo.Inst.GetGemCheckWord());
                StartCoroutine("GemTransforming");
                break;
            }

            // order is declared here and reused by the potion case, since the cases of a switch
            // share one scope.
            int order = miscIDs.IndexOf(id);
            ConfirmSell(csWords.MISC_QUANT, ref runeStocks, order);
            break;
        case csItemTemplate.PREFIX.POTI:
            order = potiIDs.IndexOf(id);
            ConfirmSell(csWords.POTI_QUANT, ref potiStocks, order);
            break;
        }
    }

    /// <summary>
    /// quantKey plus the item ID names the saved quantity, and stocks[order] is the shop's stock
    /// for that cell.
    /// </summary>
    private void ConfirmSell(string quantKey, ref int[] stocks, int order)
    {
        if (stocks[order] <= 0)
        {
            this.SetInfoLabel(StringUID.INFO_STOCK);
            csBattleStat.Inst.UnavailableSound();
            return;
        }

        // Stock is checked before gold, so an empty cell reports out of stock even when gold is
        // also short.
        if (sellPrice > csData.Inst.Gold)
        {
            this.SetInfoLabel(StringUID.INFO_GOLD);
            csBattleStat.Inst.UnavailableSound();
            return;
        }

        // Gold is reduced in memory and then written under the GOLD key, so the new balance is
        // saved.
        csData.Inst.Gold -= sellPrice;
        csData.Inst.Set(csWords.GOLD, csData.Inst.Gold);
        GoldUpdate();

        // The cell's label shows the remaining shop stock, while the saved quantity counts what
        // the player owns.
        stocks[order] -= 1;
        itmTmplt.QuantLbl.text = stocks[order].ToString();
        int iq = csData.Inst.GetInt(quantKey + itmTmplt.GetID());
        iq += 1;
        csData.Inst.Set(quantKey + itmTmplt.GetID(), iq);
        csBattleStat.Inst.EventSound();
    }

    /// <summary>
    /// Endless loop that moves the shopkeeper left by two world units per second until the
    /// coroutine is stopped.
    /// </summary>
    public IEnumerator ShopMove()
    {
        while (true)
        {
            yield return null;
            shopTf.Translate(Vector3.left * Time.deltaTime * 2, Space.World);
        }
    }
}
