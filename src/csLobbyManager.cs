/*
 * Runs the lobby screen: it opens and closes panels, keeps the gold and gem labels up to date, and
 * saves the sound and block-direction toggles. It also starts purchases, ads and stage selection.
 * Every panel button records which panel is open in `uiState`, and `Update` reads that state to
 * decide what the back key or the `quit` flag should close. Stage and dungeon selection run in two
 * steps: `SelectStage`/`SelectDungeon` lock all stage buttons, then a coroutine unlocks them after
 * the frame ends from saved clear progress. Persistent values go through `csData.Inst` with keys
 * from `csWords`.
 */
using UnityEngine;
using System.Collections;

public class csLobbyManager : MonoBehaviour
{
#region 로비 UI 상태. uiState
    /// <summary>
    /// Panel states used by the back-key switch in Update. Values are only compared, so reordering
    /// them changes nothing here.
    /// </summary>
    public enum UISTATE
    {
        CHAPTER = 0,
        STAGE,
        DEPLOY,
        MERC,
        MERC_VIEW,
        LOBBY,
        ITEM,
        TRANSFORM,
        CREDIT,
        QUIT,
        SOUND,
        SKILL,
        EQUIP,
        STAT,
        TUTORIAL,
        KINGMAKER,
        REDGEM,
        SELLSWORD,
        DUNGEON,
        DUNGEONSTAGE,
    }
    /// <summary>
    /// Starts as LOBBY; `Awake` switches it to TUTORIAL when the tutorial is not complete. `Update`
    /// has no case for TUTORIAL or CREDIT, so in those states the back key does nothing.
    /// </summary>
    public UISTATE uiState = UISTATE.LOBBY;
#endregion

#region 게임 오브젝트. gameObject
    public UILabel goldLbl;
    public UILabel addUnitGoldLbl;
    public UILabel infoLbl;

    public UILabel redgemLbl;
    public UILabel awardLbl;
    public UISprite awardSpr;
    public UISprite sfxSpr;
    public UISprite mscSpr;
    public UISprite blockDirSpr;

    /// <summary>
    /// Indexed by the special-clear count, clamped to 3 in `ChapterBtn`, so at least four entries
    /// are needed.
    /// </summary>
    public Transform[] chapterTfs;


    [SerializeField]
    private GameObject deployBox;
    [SerializeField]
    private GameObject mercBox;
    [SerializeField]
    private GameObject chapterBox;
    [SerializeField]
    private GameObject stageBox;
    [SerializeField]
    private GameObject itemBox;
    [SerializeField]
    private GameObject creditBox;
    [SerializeField]
    private GameObject quitBox;
    [SerializeField]
    private GameObject soundBox;
    [SerializeField]
    private GameObject skillBox;
    [SerializeField]
    private GameObject statBox;
    [SerializeField]
    private GameObject redgemBox;
    [SerializeField]
    private GameObject infiniteBtn;
    [SerializeField]
    private GameObject kingsload;
    [SerializeField]
    private GameObject warningBox;
    [SerializeField]
    private GameObject sellswordBox;

    [SerializeField]
    private GameObject dungeonChapterBox;
    [SerializeField]
    private GameObject dungeonStageBox;
    /// <summary>
    /// Index 0 marks the current chapter tab and index 1 the current stage or dungeon chapter.
    /// `ChapterBtn` and `DungeonChapterBtn` both reparent index 1, so whichever panel opened last
    /// holds it.
    /// </summary>
    public GameObject[] newStagePointers;
    /// <summary>
    /// Six labels, in the same order as the six product ids used by `BuyGem`.
    /// </summary>
    public UILabel[] payLbls = new UILabel[6];
    csSkillManager sklSc;
#endregion


#region 기타 오브젝트
    /// <summary>
    /// Entries 0–6 are the seven stage buttons that `Unlock` clears. Entries from 7 on are hidden
    /// by `Start`, one per special clear.
    /// </summary>
    [SerializeField]
    GameObject[] locks;
    /// <summary>
    /// Seven stage locks for the dungeon panel, reset by `SelectDungeon` and cleared by
    /// `UnlockDungeon`.
    /// </summary>
    [SerializeField] GameObject[] dungeonLocks;
#endregion

#region 기타 변수
    /// <summary>
    /// Set by the `Quit` button handler and read by `Update` on the next frame as if the back key
    /// were pressed. Each `Update` case that acts on it resets it.
    /// </summary>
    bool quit;
#endregion

    #region 싱글톤
    /// <summary>
    /// Cached lazily by `Inst`. `FindObjectOfType` returns null when no lobby manager is in the
    /// scene.
    /// </summary>
    private static csLobbyManager inst;
    public GameObject MercBox
    {
        get { return mercBox; }
    }
    public GameObject StageBox
    {
        get { return stageBox; }
    }
    public GameObject ChapterBox
    {
        get { return chapterBox; }
    }
    public static csLobbyManager Inst
    {
        get
        {
            if (inst == null)
            {
                inst = FindObjectOfType(typeof(csLobbyManager)) as csLobbyManager;
            }

            return inst;
        }
    }
    #endregion

    #region 초기화
    void Awake()
    {
        sklSc = GetComponent<csSkillManager>();
        // When the tutorial is done, the scene object tagged "Tutorial" is destroyed instead of
        // being shown.
        if (!csData.Inst.GetBool(csWords.TUTORIAL_COMPLETE))
        {
            uiState = UISTATE.TUTORIAL;
        }
        else
        {
            GameObject go = GameObject.FindWithTag("Tutorial");
            Destroy(go);
        }
    }
    public void PayInfo()
    {
        // Prices are read only after the payment wrapper reports it is initialised; otherwise the
        // labels keep whatever text they had.
        if (csPay.Inst.isInited)
        {
            payLbls[0].text = SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.GetProductDetails(csPay.Inst.p1000).LocalizedPrice;
            payLbls[1].text = SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.GetProductDetails(csPay.Inst.p5000).LocalizedPrice;
            payLbls[2].text = SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.GetProductDetails(csPay.Inst.p10000).LocalizedPrice;
            payLbls[3].text = SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.GetProductDetails(csPay.Inst.p20000).LocalizedPrice;
            payLbls[4].text = SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.GetProductDetails(csPay.Inst.p30000).LocalizedPrice;
            payLbls[5].text = SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.GetProductDetails(csPay.Inst.p50000).LocalizedPrice;
        }
    }

	void Start()
    {
        // Forces a collection and unloads unused assets before the lobby builds its UI.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        PayInfo();
        sfxSpr.spriteName = csData.Inst.IsSFXMute ? "audioOff" : "audioOn";
        mscSpr.spriteName = csData.Inst.IsMscMute ? "musicOff" : "musicOn";
        blockDirSpr.spriteName = csData.Inst.IsDownward ? "arrowDown" : "arrowUp";
        if (csData.Inst.IsSFXMute)
        {
            csSoundManager.Inst.StopSound();
        }
        // Each special clear hides one extra lock starting at index 7. For example, spc = 2 hides
        // `locks[7]` and `locks[8]`; the bound check stops before running past the array.
        int spc = csData.Inst.GetInt(csWords.SPECIAL_CLEAR);
        if (spc > 0)
        {
            for (int i=0; i<spc; i++)
            {
                if (i+7 > locks.Length-1)
                {
                    break;
                }
                locks[i + 7].SetActive(false);
            }
        }

        int end = csData.Inst.GetInt(csWords.ENDING);
        // Once the ending is reached, the infinite-mode button appears and both new-stage pointers
        // are hidden.
        if (end > 0)
        {
            infiniteBtn.SetActive(true);
            newStagePointers[0].SetActive(false);
            newStagePointers[1].SetActive(false);
        }
        int haveKing = csData.Inst.GetInt(csWords.IS_THERE_KING);
        if (haveKing>0)
        {
            kingsload.SetActive(true);
        }
        GoldUpdate(); GemUpdate(csData.Inst.Gem);
        csTapjoy.Inst.GetCurrencyBalance();
        if (!csData.Inst.GetBool(csWords.AD_BANNER_REMOVED))
        {
            csAdManager.Inst.CreateBannerBottomCenter();
        }
        // `isLobbyEntered` lives on the shared data singleton, so the intro animation plays only
        // on the first lobby entry while that flag is false. The title is moved to y = 75 and both
        // panels are made transparent before the coroutine animates them.
        if (!csData.Inst.isLobbyEntered)
        {
            csData.Inst.isLobbyEntered = true;
            GameObject title = GameObject.Find("TitlePanel-1");
            GameObject infoObj = GameObject.Find("InfoPanel10");
            GameObject buttonObj = GameObject.Find("ButtonPanel-1");
            title.transform.localPosition = Vector3.up * 75;
            UIPanel inf = infoObj.GetComponent<UIPanel>();
            inf.alpha = 0;
            UIPanel btnp = buttonObj.GetComponent<UIPanel>();
            btnp.alpha = 0;
            StartCoroutine(EnteringLobby(title, inf, btnp));
        }
        csTapjoy.Inst.ShowReward();
	}
    /// <summary>
    /// Waits 0.1 s, then tweens the title from y = 75 to 235 over one second. In the same second
    /// the info and button panel alphas rise with elapsed time until t reaches 1.
    /// </summary>
    IEnumerator EnteringLobby(GameObject title, UIPanel infoPanel, UIPanel btnPanel)
    {
        yield return new WaitForSeconds(0.1f);
        float t = 0;
        LeanTween.moveLocalY(title, 235, 1f);
        while (true)
        {
            if (t >= 1)
            {
                break;
            }
            t += Time.deltaTime;
            infoPanel.alpha = t;
			btnPanel.alpha = t;
            yield return null;
        }
    }
    #endregion

    public void DisplayFoot(int num)
    {
        // The label tweens to y = 0 with a spring ease over one second. `GemEnd1` then waits one
        // more second, `GemEnd2` sends the label to y = 1000 for a second, and `GemEnd3` hides it:
        // about three seconds in all.
        awardLbl.gameObject.SetActive(true);
        awardLbl.text = "+"+num;
        awardSpr.spriteName = "itm_150";
        LeanTween.moveLocalY(awardLbl.gameObject, 0, 1).setEase(LeanTweenType.easeSpring).setOnComplete(GemEnd1);
    }

    public void DisplayAward(int num)
    {
        awardLbl.gameObject.SetActive(true);
        awardLbl.text = "+" + num;
        awardSpr.spriteName = "redgem";
        LeanTween.moveLocalY(awardLbl.gameObject, 0, 1).setEase(LeanTweenType.easeSpring).setOnComplete(GemEnd1);
    }
    void GemEnd1()
    {
        Invoke("GemEnd2", 1);
    }

    void GemEnd2()
    {
        LeanTween.moveLocalY(awardLbl.gameObject, 1000, 1).setEase(LeanTweenType.easeSpring);
        Invoke("GemEnd3", 1);
    }

    void GemEnd3()
    {
        awardLbl.gameObject.SetActive(false);
    }


    public void GoldUpdate()
    {
        // Format "0" prints the value with no decimal places.
        goldLbl.text = csData.Inst.Gold.ToString("0");
    }
    public void GemUpdate(int redgem)
    {
        redgemLbl.text = redgem.ToString("0");
    }

    public void ConsumeGold(int gd)
    {
        // Changes the in-memory total first, saves it under the GOLD key, then refreshes the label
        // through the singleton.
        csData.Inst.Gold -= gd;
        csData.Inst.Set(csWords.GOLD, csData.Inst.Gold);
        csLobbyManager.Inst.GoldUpdate();
    }

    public void AddGold(int gd)
    {
        csData.Inst.Gold += gd;
        csData.Inst.Set(csWords.GOLD, csData.Inst.Gold);
        csLobbyManager.Inst.GoldUpdate();
    }

    #region 업데이트
    /// <summary>
    /// Each case handles one panel state: on the back key or the `quit` flag it clears the flag,
    /// closes that panel and plays the back sound. Cases that call a `XxxBtn` method rely on that
    /// method's toggle: since `uiState` already equals that panel's state, the call closes the
    /// panel and returns to LOBBY.
    /// </summary>
    void Update()
    {
        switch (uiState)
        {
            case UISTATE.KINGMAKER:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    uiState = UISTATE.MERC_VIEW;
                    csMercManager.Inst.KingBox.SetActive(false);
                    BackSound();
                }
                break;
            case UISTATE.REDGEM:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false; 
                    RedgemBtn();
                    BackSound();
                }
                break;
            case UISTATE.SELLSWORD:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    SellswordBtn();
                    BackSound();
                }
                break;
            case UISTATE.SKILL:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    SkillBtn();
                    BackSound();
                }
                break;
            case UISTATE.SOUND:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    SoundBtn();
                    BackSound();
                }
                break;
            case UISTATE.TRANSFORM:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit=false;
                    // The transformer may have been opened from the mercenary view or from the
                    // skill panel, so the box that is active decides the state to return to. If
                    // neither is active, the state stays TRANSFORM and only the sound plays.
                    if (csMercManager.Inst.TransformerBox.Box.activeSelf)
                    {
                        uiState = UISTATE.MERC_VIEW;
                        csMercManager.Inst.TransformerBox.SetActive(false);                        
                    }
                    else if (sklSc.TransformerBox.activeSelf)
                    {
                        uiState = UISTATE.SKILL;
                        sklSc.TransformerBox.SetActive(false);
                    }
                    BackSound();
                }
                break;
            case UISTATE.ITEM:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    ItemBtn();
                    BackSound();
                }
                break;
            case UISTATE.CHAPTER:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    ChapterBtn();
                    BackSound();
                }
                break;
            case UISTATE.STAGE:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    // Closing the stage list returns to CHAPTER; the chapter panel itself stays
                    // open.
                    stageBox.gameObject.SetActive(false);
                    uiState = UISTATE.CHAPTER;
                    BackSound();
                }
                break;
            case UISTATE.DUNGEON:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    DungeonChapterBtn();
                    BackSound();
                }
                break;
            case UISTATE.DUNGEONSTAGE:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    dungeonStageBox.gameObject.SetActive(false);
                    uiState = UISTATE.DUNGEON;
                    BackSound();
                }
                break;
            case UISTATE.DEPLOY:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    // The deployment is saved on close, and the state goes straight to LOBBY.
                    deployBox.gameObject.SetActive(false);
                    csDeployBoxManager.Inst.SaveDeploy();
                    uiState = UISTATE.LOBBY;
                    BackSound();
                }
                break;
            case UISTATE.MERC:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    MercBtn();
                    BackSound();
                }
                break;
            case UISTATE.MERC_VIEW:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    // Hides the unit object tagged "Player" if one exists before the character
                    // info closes.
                    GameObject unit = GameObject.FindWithTag("Player");
                    if (unit) { unit.SetActive(false); }
                    csMercManager.Inst.CloseCharaInfo();
                    uiState = UISTATE.MERC;
                    BackSound();
                }
                break;
            case UISTATE.LOBBY:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    // State changes to QUIT at once, and the quit box appears 0.1 s later. Unless
                    // popups are removed, `wantToExit` is set and an interstitial is requested.
                    uiState = UISTATE.QUIT;
                    StartCoroutine("OpenQuitBox");
                    if (!csData.Inst.GetBool(csWords.AD_POPUP_REMOVED))
                    {
                        csAdManager.Inst.wantToExit = true;
                        csAdManager.Inst.ShowInterstitialAd();
                    }
                }
                break;
            case UISTATE.QUIT:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    quitBox.SetActive(false);
                    // Cancelling the quit clears both exit flags, so a later `QuitYes` cannot exit
                    // off a stale ready state.
                    csAdManager.Inst.wantToExit = false;
                    csAdManager.Inst.isCloseReady = false;
                    uiState = UISTATE.LOBBY;
                    BackSound();
                }
                break;
            case UISTATE.EQUIP:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    uiState = UISTATE.MERC_VIEW;
                    csItemManager.Inst.Init();
                    itemBox.SetActive(false);
                    BackSound();
                }
                break;
            case UISTATE.STAT:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    StatisticBtn();
                    BackSound();
                }
                break;
        }
    }
    #endregion

    #region 사운드 이펙트
    public void EventSound()
    {
        csSoundManager.Inst.PlaySound(2);
    }
    public void ClickSound()
    {
        csSoundManager.Inst.PlaySound(0);
    }
    public void UnavailableSound()
    {
        csSoundManager.Inst.PlaySound(1);
    }
    public void BackSound()
    {
        csSoundManager.Inst.PlaySound(3);
    }
    #endregion

    #region 게임 종료. QuitBox
    public void OnNeverShowAgain(bool boolean)
    {
        csData.Inst.Set(csWords.NEVER_SHOW_AGAIN, boolean);
    }
    IEnumerator OpenQuitBox()
    {
        yield return new WaitForSeconds(0.1f);
        bool never = csData.Inst.GetBool(csWords.NEVER_SHOW_AGAIN);
        // The warning is shown unless the player saved the "never show again" choice through
        // `OnNeverShowAgain`.
        warningBox.SetActive(!never);
        quitBox.SetActive(true);
    }
    public void QuitYes()
    {
        // Exits when ad popups are removed, or when the ad manager reports close is ready.
        // Otherwise the button does nothing.
        if (csData.Inst.GetBool(csWords.AD_POPUP_REMOVED))
        {
            Application.Quit();
        }
        else if (csAdManager.Inst.isCloseReady)
        {
            Application.Quit();
        }
    }

    void ShowInterstitialAd()
    {
        csAdManager.Inst.ShowInterstitialAd();
    }
    #endregion

    #region 배속블록 이동방향
    public void BlockDirection()
    {
        // Toggles the direction and saves it as 1 for downward and 0 for upward. `Start` restores
        // the sprite from `IsDownward`.
        if (csData.Inst.IsDownward)
        {
            csData.Inst.IsDownward = false;
            blockDirSpr.spriteName = "arrowUp";
            csData.Inst.Set(csWords.BLOCK_DIR, 0);
        }
        else
        {
            csData.Inst.IsDownward = true;
            blockDirSpr.spriteName = "arrowDown";
            csData.Inst.Set(csWords.BLOCK_DIR, 1);
        }
    }
    #endregion


    #region 사운드
    public void SFXSpeaker()
    {
        // The saved value is 1 when muted and 0 when not. `MusicSpeaker` uses the same convention
        // for music.
        if (csData.Inst.IsSFXMute)
        {
            csData.Inst.IsSFXMute = false;
            sfxSpr.spriteName = "audioOn";
            csSoundManager.Inst.ResumeSound();
            csData.Inst.Set(csWords.SFX, 0);
        }
        else
        {
            csData.Inst.IsSFXMute = true;
            sfxSpr.spriteName = "audioOff";
            csSoundManager.Inst.StopSound();
            csData.Inst.Set(csWords.SFX, 1);
        }
    }
    public void MusicSpeaker()
    {
        if (csData.Inst.IsMscMute)
        {
            csData.Inst.IsMscMute = false;
            mscSpr.spriteName = "musicOn";
            csMusic.Inst.PlaySound();
            csData.Inst.Set(csWords.MUSIC, 0);
        }
        else
        {
            csData.Inst.IsMscMute = true;
            mscSpr.spriteName = "musicOff";
            csMusic.Inst.StopSound();
            csData.Inst.Set(csWords.MUSIC, 1);
        }
    }
    #endregion

    #region LobbyBtns

    #region Item
    /// <summary>
    /// Like the other panel buttons, this one toggles: calling it in the ITEM state closes the
    /// panel and returns to LOBBY, and calling it in any other state opens it. Item slots are
    /// arranged by a coroutine on the item manager.
    /// </summary>
    public void ItemBtn()
    {
        if (uiState == UISTATE.ITEM)
        {
            uiState = UISTATE.LOBBY;
            csItemManager.Inst.Init();
            itemBox.SetActive(false);
        }
        else
        {
            uiState = UISTATE.ITEM;
            itemBox.SetActive(true);
            csItemManager.Inst.StartCoroutine("ArrangeItemInDplBox");
        }
    }
    #endregion

    #region Skill
    public void SkillBtn()
    {
        if(uiState == UISTATE.SKILL)
        {
            uiState = UISTATE.LOBBY;
            skillBox.SetActive(false);
        }
        else
        {
            uiState = UISTATE.SKILL;
            skillBox.SetActive(true);
            sklSc.StartCoroutine("ArrangeSkillInDplBox");
        }
    }
    #endregion

    #region Sound
    public void SoundBtn()
    {
        if(uiState == UISTATE.SOUND)
        {
            uiState = UISTATE.LOBBY;
            soundBox.SetActive(false);
        }
        else
        {
            uiState = UISTATE.SOUND;
            soundBox.SetActive(true);
        }
    }
    #endregion

    #region Merc
    public void MercBtn()
    {
        if (uiState == UISTATE.MERC)
        {
            uiState = UISTATE.LOBBY;
            mercBox.SetActive(false);
        }
        else
        {
            uiState = UISTATE.MERC;
            mercBox.SetActive(true);
            int num = 0;
            // Counts owned characters, those with TRUE_ID + i equal to 1 for i from 1 to
            // `MaxChar`. The hire price is that count × 500; for example, 3 owned gives 1500. Only
            // Korean and English set the label, so other languages leave it unchanged.
            for (int i = 1; i <= csData.Inst.MaxChar; ++i)
            {
                if (csData.Inst.GetInt(csWords.TRUE_ID + i) == 1)
                {
                    ++num;
                }
            }
            switch (Linguist.Inst.currentLanguage)
            {
                case LanguageUID.KOREAN:
                    if (num >= csData.Inst.MaxChar)
                        addUnitGoldLbl.text = "MAX";
                    else
                        addUnitGoldLbl.text = "고용 [ffff00]"+(num*500).ToString("0")+" 골드[-]";
                    break;
                case LanguageUID.ENGLISH:
                    if (num >= csData.Inst.MaxChar)
                        addUnitGoldLbl.text = "MAX";
                    else
                        addUnitGoldLbl.text = "hire [ffff00]" + (num * 500).ToString("0") + " gold[-]";
                    break;
            }
            csMercManager.Inst.ArrangeCharaInMrcBox();
        }
    }
    #endregion

    #region Chapter
    public void ChapterBtn()
    {
        if(uiState == UISTATE.CHAPTER)
        {
            uiState = UISTATE.LOBBY;
            chapterBox.SetActive(false);
        }
        else
        {
            uiState = UISTATE.CHAPTER;
            chapterBox.SetActive(true);

            // The special-clear count picks the chapter tab and is clamped to 3; for example, 5
            // clears selects `chapterTfs[3]`. The new-stage pointer 0 is placed on that tab, and
            // an `OnClick` message is sent to it as if it were tapped.
            int special = csData.Inst.GetInt(csWords.SPECIAL_CLEAR);
            if (special > 3)
            {
                special = 3;
            }
            Transform newTf = newStagePointers[0].transform;
            newTf.parent = chapterTfs[special].transform;
            newTf.localPosition = Vector3.zero;
            chapterTfs[special].SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            newTf = newStagePointers[1].transform;
            UIToggledObjects sc = chapterTfs[special].GetComponent<UIToggledObjects>();
            // Pointer 1 goes to the child named after clearStage / 10 rounded down, under the
            // tab's first toggled object; for example, clearStage 45 looks for child "4". When no
            // child has that name, the exact clear values checked below choose a named "s" child
            // instead.
            int clearStage = csData.Inst.GetInt(csWords.CLEAR_STAGE);
            int chptr_num = Mathf.FloorToInt(clearStage / 10f);
            Transform tf = sc.activate[0].transform.FindChild(chptr_num.ToString()) ;
            if (tf == null)
            {
                if (clearStage == 91)
                {
                    tf = sc.activate[0].transform.FindChild("s1");
                }
                else if (clearStage == 181)
                {
                    tf = sc.activate[0].transform.FindChild("s2");
                }
                else if (clearStage == 271)
                {
                    tf = sc.activate[0].transform.FindChild("s3");
                }
                else if (clearStage == 331)
                {
                    // At 331 the special-clear count picks among "s4" to "s7"; for example,
                    // specialClear 4 gives "s5".
                    int specialClear = csData.Inst.GetInt(csWords.SPECIAL_CLEAR);
                    Debug.Log(specialClear);
                    if (specialClear == 3)
                    {
                        tf = sc.activate[0].transform.FindChild("s4");
                    }
                    else if (specialClear == 4)
                    {
                        tf = sc.activate[0].transform.FindChild("s5");
                    }
                    else if (specialClear == 5)
                    {
                        tf = sc.activate[0].transform.FindChild("s6");
                    }
                    else if (specialClear == 6)
                    {
                        tf = sc.activate[0].transform.FindChild("s7");
                    }
                }
            }
            newTf.parent = tf;
            newTf.localPosition = Vector3.zero;
        }
    }
    public void DungeonChapterBtn()
    {
        if (uiState == UISTATE.DUNGEON)
        {
            uiState = UISTATE.LOBBY;
            dungeonChapterBox.SetActive(false);
        }
        else
        {
            uiState = UISTATE.DUNGEON;
            dungeonChapterBox.SetActive(true);
            // Pointer 1 is placed under ScrollViewPanel1's child named dungeonClear / 10 rounded
            // down; for example, a dungeon clear of 23 selects child "2".
            Transform newTf = newStagePointers[1].transform;
            int dungeonClear = csData.Inst.GetInt(csWords.DUNGEON_CLEAR_STAGE);
            int chptr_num = Mathf.FloorToInt(dungeonClear / 10f);
            Transform tf = dungeonChapterBox.transform.FindChild("ScrollViewPanel1");
            tf = tf.FindChild(chptr_num.ToString());
            newTf.parent = tf;
            newTf.localPosition = Vector3.zero;
        }
    }
    public void SelectDungeon(GameObject go)
    {
        // The chapter comes from the clicked object's name, which must parse as an integer. All
        // seven dungeon locks are turned on before `UnlockDungeon` clears the reached ones.
        csData.Inst.IsDungeon = true;
        csData.Inst.Chapter = int.Parse(go.name);
        for (int i = 0; i < 7; i++)
        {
            dungeonLocks[i].SetActive(true);
        }
        StartCoroutine("UnlockDungeon");
        ClickSound();
    }
    IEnumerator UnlockDungeon()
    {
        yield return new WaitForEndOfFrame();
        // Stages cleared inside the chapter = DUNGEON_CLEAR_STAGE − Chapter × 10, capped at 7. For
        // example, 24 with chapter 2 unlocks 4 stages. Zero or a negative result leaves every
        // stage locked.
        int clr = csData.Inst.GetInt(csWords.DUNGEON_CLEAR_STAGE);
        clr -= csData.Inst.Chapter * 10;
        if (clr > 7)
        {
            clr = 7;
        }
        for (int i = 0; i < clr; i++)
        {
            dungeonLocks[i].SetActive(false);
        }

        dungeonStageBox.gameObject.SetActive(true);
        uiState = UISTATE.DUNGEONSTAGE;
    }

    public void SelectStage(GameObject go)//챕터
    {
        // Picking a normal chapter clears the dungeon flag and any special selection, so
        // deployment treats it as a regular stage.
        if (csData.Inst.IsDungeon)
        {
            csData.Inst.IsDungeon = false;
        }
        if (csData.Inst.Special > 0)
        {
            csData.Inst.Special = 0;
        }
        csData.Inst.Chapter = int.Parse(go.name);
        for (int i = 0; i < 7; i++)
        {
            locks[i].SetActive(true);
        }
        StartCoroutine("Unlock");
        ClickSound();
    }
    IEnumerator Unlock()
    {
        yield return new WaitForEndOfFrame();
        // Same arithmetic as `UnlockDungeon`, using CLEAR_STAGE. For example, 34 with chapter 3
        // hides `locks[0]`–`locks[3]`.
        int clr = csData.Inst.GetInt(csWords.CLEAR_STAGE);
        clr -= csData.Inst.Chapter * 10;
        if (clr > 7)
        {
            clr = 7;
        }
        for (int i = 0; i < clr; i++)
        {
            locks[i].SetActive(false);
        }

        stageBox.gameObject.SetActive(true);
        uiState = UISTATE.STAGE;
    }
    public void SelectStage2(UILabel lbl) //스테이지
    {
        // The label's number is one-based and `Stage` is zero-based, so "1" becomes 0. The stage
        // and chapter panels close before the deploy box opens.
        csData.Inst.Stage = int.Parse(lbl.text) - 1;
        stageBox.gameObject.SetActive(false);
        chapterBox.SetActive(false);
        uiState = UISTATE.DEPLOY;
        Ready();
        ClickSound();
    }
    #endregion

    #region Credit
    public void CreditBtn()
    {
        uiState = UISTATE.CREDIT;
        creditBox.SetActive(true);
        // The label scrolls up each frame until a mouse or touch press. It then returns to y =
        // −800 for the next showing, and the state goes to SOUND so the back key next closes the
        // sound panel.
        Transform tf = creditBox.transform;
        Transform lblTf = tf.FindChild("Label");
        StartCoroutine("CreditLabel", lblTf);
    }

    IEnumerator CreditLabel(Transform lblTf)
    {
        while (true)
        {
            if (Input.GetMouseButtonDown(0))
            {
                creditBox.SetActive(false);
                lblTf.localPosition = new Vector3(0, -800, 0);
                uiState = UISTATE.SOUND;
                break;
            }
            lblTf.Translate(Vector3.up*Time.deltaTime*0.05f);
            yield return null;
        }
    }
    #endregion

    #region Statistic
    public void StatisticBtn()
    {
        // While statistics are open the banner is hidden and the Google Play button is created;
        // closing reverses both.
        if(uiState == UISTATE.STAT)
        {
            uiState = UISTATE.LOBBY;
            statBox.SetActive(false);
            csAdManager.Inst.ShowBanner();
            csGooglePlusButton.Inst.HideBtn();
        }
        else
        {
            uiState = UISTATE.STAT;
            statBox.SetActive(true);
            csStatistic.Inst.SetStatistic();
            csAdManager.Inst.HideBanner();
            csGooglePlusButton.Inst.Create();
        }
    }
    #endregion

    #region Gem
    public void RedgemBtn()
    {
        if (uiState == UISTATE.REDGEM)
        {
            uiState = UISTATE.LOBBY;
            redgemBox.SetActive(false);
        }
        else
        {
            uiState = UISTATE.REDGEM;
            redgemBox.SetActive(true);
        }
    }
    #endregion


    #region SellSword
    public void SellswordBtn()
    {
        if (uiState == UISTATE.SELLSWORD)
        {
            uiState = UISTATE.LOBBY;
            sellswordBox.SetActive(false);
        }
        else
        {
            uiState = UISTATE.SELLSWORD;
            sellswordBox.SetActive(true);
            // The sellsword panel is initialised each time it opens.
            csSellsword.Inst.Init();
        }
    }
    #endregion

    #region 특수상황
    public void SpecialBtn(GameObject go)
    {
        // The first character of the object's name is dropped and the rest parsed; for example,
        // "x2" gives 2. Special 1–4 each need CLEAR_STAGE to reach a threshold. Below it,
        // `Special` resets to 0 and nothing opens. Other values have no check.
        csData.Inst.Special = int.Parse(go.name.Substring(1));
        switch (csData.Inst.Special)
        {
            case 1:
                if (csData.Inst.GetInt(csWords.CLEAR_STAGE) < 91)
                {
                    csData.Inst.Special = 0;
                    return;
                }
                break;
            case 2:
                if (csData.Inst.GetInt(csWords.CLEAR_STAGE) < 181)
                {
                    csData.Inst.Special = 0;
                    return;
                }
                break;
            case 3:
                if (csData.Inst.GetInt(csWords.CLEAR_STAGE) < 271)
                {
                    csData.Inst.Special = 0;
                    return;
                }
                break;
            case 4:
                if (csData.Inst.GetInt(csWords.CLEAR_STAGE) < 331)
                {
                    csData.Inst.Special = 0;
                    return;
                }
                break;
        }

        chapterBox.SetActive(false);

        uiState = UISTATE.DEPLOY;
        Ready();
    }
    #endregion

    #region UnitDeploy
    public void Ready()
    {
        // Opens the deploy box and has the deploy manager arrange characters in a coroutine. It is
        // reached from both normal stage and special selection.
        deployBox.gameObject.SetActive(true);
        csDeployBoxManager.Inst.StartCoroutine("ArrangeCharaInDplBox");
    }
    #endregion

    #region Info
    public void SetInfoLabel(StringUID suid)
    {
        // Each new message restarts the two-second hide timer, because `InfoLblStoper` stops any
        // running hider before starting a fresh one.
        infoLbl.gameObject.SetActive(true);
        infoLbl.text = Linguist.Inst.GetString(suid);
        StartCoroutine("InfoLblStoper");
    }
    IEnumerator InfoLblStoper()
    {
        // String-based `StopCoroutine` matches here because the hider is always started by name.
        // Waiting to the end of the frame lets the stop take effect before the restart.
        StopCoroutine("InfoLblHider");
        yield return new WaitForEndOfFrame();
        StartCoroutine("InfoLblHider");
    }
    IEnumerator InfoLblHider()
    {
        yield return new WaitForSeconds(2);
        infoLbl.gameObject.SetActive(false);
    }

    #endregion

    #region GooglePlay

    public void Acheivement()
    {
        csGooglePlay.Inst.ShowAchievement();

    }

    public void Leaderboard()
    {
        csGooglePlay.Inst.ShowLeaderBoards();
    }
    #endregion

    #region 구매
    public void BuyGem(GameObject go) //IAP. 구매
    {
        // The button name must be "0" to "5", in the same order as the price labels. Other numbers
        // do nothing, and a non-numeric name makes `int.Parse` throw.
        int num = int.Parse(go.name);
        switch (num)
        {
            case 0:
                SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase(csPay.Inst.p1000);
                break;
            case 1:
                SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase(csPay.Inst.p5000);
                break;
            case 2:
                SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase(csPay.Inst.p10000);
                break;
            case 3:
                SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase(csPay.Inst.p20000);
                break;
            case 4:
                SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase(csPay.Inst.p30000);
                break;
            case 5:
                SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase(csPay.Inst.p50000);
                break;
        }
    }  
    #endregion

    #region Offer
    public void ShowOfferWall()
    {
        csTapjoy.Inst.ShowOffer();
    }

    public void ShowAd()
    {
        // Plays a rewarded video if one is ready; otherwise shows a toast with the not-ready
        // message.
        if (csAdManager.Inst.GetReadyToRewardAD())
        {
            csAdManager.Inst.ShowAd("rewardedVideo");
        }
        else
        {
            string s = csInfo.Inst.GetReadyToAD();
            AndroidToast.ShowToastNotification(s, 0);
        }
    }
    #endregion

    public void ItemBoxOpen()
    {
        itemBox.SetActive(true);
    }
    public void ItemBoxClose()
    {
        // Returns to the mercenary view, the same as the EQUIP back-key case.
        uiState = UISTATE.MERC_VIEW;
        csItemManager.Inst.Init();
        itemBox.SetActive(false);
    }

    public void OpenKingsload()
    {
        kingsload.SetActive(true);
    }

    public void Homepage()
    {
        Application.OpenURL("http://studio.example/game");
    }

    public void Instagram()
    {
        Application.OpenURL("https://instagram.com/examplestudio");
    }

    public void Twitter()
    {
        Application.OpenURL("https://twitter.com/examplestudio");
    }

    public void Facebook()
    {
        Application.OpenURL("https://www.facebook.com/examplestudio");
    }

    public void GooglePlayStore()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id="+csInfo.Inst.PKGName);
    }

    public void PlayFunHomepage()
    {
        Application.OpenURL("http://publisher.example");
    }

    public void PlayFunFacebook()
    {
        Application.OpenURL("https://www.facebook.com/examplepublisher");
    }

    public void PlayFunTwitter()
    {
        Application.OpenURL("https://twitter.com/examplepublisher");
    }

    #endregion

    #region Btn Action
    /// <summary>
    /// Only sets the flag; the current panel closes on the next `Update`, so buttons and the back
    /// key share one path.
    /// </summary>
    public void Quit()
    {
        quit = true;
    }
    #endregion
}
