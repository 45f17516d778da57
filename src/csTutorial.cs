/*
 * Runs a scripted lobby tutorial as a step machine keyed by tutorNum. Continue handles the
 * tap-to-continue steps (0–2, 5–8, 10, 15, 17, 21, 24), and TutorBtn handles the tap-on-target
 * steps (3, 4, 6, 9, 11–14, 18–20, 22, 23, 25). Each handled step updates the localized dialogue,
 * moves or hides the finger pointer, and drives the lobby, merc, item and deploy singletons. Most
 * steps then increment tutorNum, so the next call lands on the following case. Step 16 is left
 * only by the WaitForEscape coroutine, and many steps reset the lobby uiState to TUTORIAL after
 * acting.
 */
using System;
using UnityEngine;
using System.Collections;


public class csTutorial : MonoBehaviour
{
    /// <summary>
    /// Counts LevelUp calls made while tutorNum is 6. From the fifth call on (lvNum &gt; 4) the
    /// evolution dialogue is shown.
    /// </summary>
    private int lvNum = 0;
    
    /// <summary>
    /// Current tutorial step. Every case in Continue and TutorBtn matches on it, and WaitForEscape
    /// only finishes when it equals 16. It is serialized, so the value is visible and editable in
    /// the Inspector.
    /// </summary>
    [SerializeField]
    private int tutorNum = 0;

    public GameObject comment;
    public GameObject taptocon;
    public GameObject backBtn;
    /// <summary>
    /// Pointer graphic. It is placed either at fixed local coordinates under this transform or over
    /// a named UI object found at run time.
    /// </summary>
    public Transform finger;
    public UILabel tutorLbl;
    [SerializeField]
    private UISprite develSprite;

    /// <summary>
    /// Set by Quit and polled by WaitForEscape alongside the Escape key. Every poll that sees it
    /// clears it again.
    /// </summary>
    bool quit = false;

    // Use this for initialization
    void Start()
    {
        // Opens with the dialogue box visible. Any language other than English falls to the Korean
        // text, the same pattern every dialogue switch in this class uses.
        this.comment.SetActive(true);
        switch (Linguist.Inst.currentLanguage)
        {
            case LanguageUID.ENGLISH:
                this.tutorLbl.text = "The Princess has been kidnapped by monsters";
                break;
            default:
                this.tutorLbl.text = "왕국을 수호하느라 바쁜 와중에도 짐의 호출에 대답해주어 고맙네.\r\n다름이 아니라 이번에 내 딸이 몬스터에게 납치당해서 자네 용사단의 도움이 절실히 필요하네.";
                break;
        }
    }

    public void Continue()
    {
        // Steps with no case here, such as those waiting for TutorBtn or for Escape at 16, are
        // ignored, so extra taps do nothing.
        switch(this.tutorNum)
        {
            case 0:
                {
                    switch (Linguist.Inst.currentLanguage)
                    {
                        case LanguageUID.ENGLISH:
                            this.tutorLbl.text = "Noble Knight, please help save the Princess and you shall be richly rewarded!";
                            break;
                        default:
                            this.tutorLbl.text = "만약 자네가 공주를 구해준다면 왕의 자리를 약속하지\r\n아! 물론 이번 사건과 같이 사라진 왕가의 보석들을 찾아서 왕의 자격을 증명할 수도 있네";
                            break;
                    }
                    ++this.tutorNum;
                }
                break;
            case 1:
                {
                    switch (Linguist.Inst.currentLanguage)
                    {
                        case LanguageUID.ENGLISH:
                            this.tutorLbl.text = "The monsters are numerous. You can not defeat them alone. Let us hire more knights to help you in your quest";
                            break;
                        default:
                            this.tutorLbl.text = "그럼 자네 용사들 좀 볼까";
                            break;
                    }
                    ++this.tutorNum;
                }
                break;


            case 2:
                {
                    this.comment.SetActive(false);
                    // Moves the finger over MercBtn. Parenting it to the button and zeroing
                    // localPosition puts it at the button's position, and reassigning parent keeps
                    // that world position while returning it under this transform. An active
                    // object named MercBtn must exist, since GameObject.Find returns null
                    // otherwise.
                    GameObject mercBtn = GameObject.Find("MercBtn");
                    this.finger.parent = mercBtn.transform;
                    this.finger.localPosition = Vector2.zero;
                    this.finger.parent = transform;
                    this.finger.gameObject.SetActive(true);
                    ++this.tutorNum;
                }
                break;
            case 5:
                {
                    this.comment.SetActive(false);
                    // Step 6's TutorBtn handler is LevelUp, so this fixed spot is where the
                    // pointer sits while the player levels up.
                    finger.localPosition = new Vector2(91f, -116f);
                    finger.gameObject.SetActive(true);
                    ++tutorNum;
                }
                break;
            case 6:
                {
                    // Continue at step 6 moves past the level-up phase whatever lvNum is. Until
                    // then, TutorBtn at step 6 keeps calling LevelUp without advancing.
                    switch (Linguist.Inst.currentLanguage)
                    {
                        case LanguageUID.ENGLISH:
                            this.tutorLbl.text = "You can also use [ff0000]gems[-] to evolve your knights to guarantee a perfect level up. Furthermore, your knights can also learn valuable new [00BFFF]abilities[-] and [00BFFF]skills[-] after [00BFFF]evolution[-]";
                            break;
                        default:
                            this.tutorLbl.text = "하지만 [ff0000]붉은 보석[-]만 있다면 쉽게 진화할 수 있지. 결과도 항상 퍼펙트를 보장하네.\r\n하나 더 새로운 [00BFFF]진화[-]를 발견할 했을 때, 새로운 [00BFFF]스킬[-]도 배울 수 있다네";
                            break;
                    }
                    ++tutorNum;
                }
                break;
            case 7:
                {
                    // Grants 10 gems on top of the current count (e.g. 3 becomes 13) and toasts
                    // the earning message before the evolution prompt.
                    csLobbyManager.Inst.GemUpdate(csData.Inst.Gem + 10);
                    string tutorMessage = csInfo.Inst.GetEarningGem(10);
                    AndroidToast.ShowToastNotification(tutorMessage, 1);
                    switch (Linguist.Inst.currentLanguage)
                    {
                        case LanguageUID.ENGLISH:
                            this.tutorLbl.text = "Let us evolve your knight and see your new skill and ability!";
                            break;
                        default:
                            this.tutorLbl.text = "스킬은 [ffff00]방어력 무시[-]라는 점 잊지 말게나.\r\n짐이 소중히 여기는 나만의 [ff0000]붉은 보석[-]을 하사할테니 진화시켜보게나. 하나도 아깝지 않네...";
                            break;
                    }
                    ++tutorNum;
                }
                break;
            case 8:
                {
                    this.comment.SetActive(false);
                    finger.localPosition = new Vector2(94f, -198f);
                    finger.gameObject.SetActive(true);
                    ++tutorNum;
                }
                break;
            case 10:
                {
                    this.comment.SetActive(false);
                    finger.localPosition = new Vector2(-150f, -200f);
                    finger.gameObject.SetActive(true);
                    ++tutorNum;
                }
                break;
            case 15:
                {
                    switch (Linguist.Inst.currentLanguage)
                    {
                        case LanguageUID.ENGLISH:
                            this.tutorLbl.text = "tap the x button or tap the [ffff00]back button[-] on your phone to close current window. tap the back button now\r\n-developer-";
                            break;
                        default:
                            this.tutorLbl.text = "이 게임에서는 창을 닫기 위해서는 [ffff00]뒤로가기 버튼[-]을 눌러야 합니다. 뒤로 가기 버튼을 눌러주세요.\r\n-개발자-";
                            break;
                    }
                    // Switches the speaker portrait to the developer sprite. WaitForEscape
                    // switches it back to the king sprite when step 16 ends.
                    develSprite.spriteName = "devel";
                    this.comment.SetActive(true);
                    this.taptocon.SetActive(false);
                    this.finger.gameObject.SetActive(false);

                    csItemManager.Inst.Sell();
                    ++this.tutorNum;

                    // Started by name. It enables backBtn and polls every frame until Escape or
                    // Quit arrives at step 16. uiState is MERC while waiting; WaitForEscape
                    // restores TUTORIAL when it finishes.
                    this.StartCoroutine("WaitForEscape");
                    csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.MERC;
                }
                break;
            case 17:
                {
                    // Uses the same reparent trick as step 2, aimed at ReadyBtn, which must exist
                    // and be active for Find to return it.
                    GameObject readyBtn = GameObject.Find("ReadyBtn");
                    this.finger.parent = readyBtn.transform;
                    this.finger.localPosition = Vector2.zero;
                    this.finger.parent = transform;
                    this.finger.gameObject.SetActive(true);
                    this.comment.SetActive(false);
                    ++this.tutorNum;

                }
                break;
            case 21:
                {
                    this.finger.localPosition = new Vector2(77f, 62f);
                    this.finger.gameObject.SetActive(true);
                    this.comment.SetActive(false);
                    ++this.tutorNum;
                }
                break;
            case 24:
                {
                    this.finger.localPosition = new Vector2(106f, 210f);
                    this.finger.gameObject.SetActive(true);
                    this.comment.SetActive(false);
                    ++this.tutorNum;
                }
                break;

        }
    }

    public void TutorBtn()
    {
        // Called for taps on the highlighted target. Like Continue, it ignores any step without a
        // case here.
        switch(this.tutorNum)
        {
            case 3:
                MercBtn();
                break;
            case 4:
                Select();
                break;
            case 6:
                LevelUp();
                break;
            case 9:
                // Transform does not advance the step itself, so the increment happens here.
                Transform();
                tutorNum++;
                break;
            case 11:
                {
                    // EquipmentBtn receives a newly created GameObject named "0". The finger then
                    // moves to the next target, and uiState returns to TUTORIAL.
                    GameObject go = new GameObject("0");
                    csItemManager.Inst.EquipmentBtn(go);
                    this.finger.localPosition = new Vector2(-150f, 46f);
                    this.tutorNum++;
                    csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.TUTORIAL;
                }
                break;
            case 12:
                {
                    // uiState is EQUIP only while the item manager selects the first
                    // csItemTemplate found. It is set back to TUTORIAL afterwards.
                    csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.EQUIP;
                    this.finger.localPosition = new Vector2(93f, 176f);
                    csItemTemplate temp = FindObjectOfType<csItemTemplate>();
                    csItemManager.Inst.Select(temp);
                    this.tutorNum++;

                    csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.TUTORIAL;
                }
                break;
            case 13:
                {
                    // Sell runs while uiState is EQUIP. The finger is then reparented onto
                    // StanceChangeBtn, which must be active for Find to locate it.
                    csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.EQUIP;
                    switch (Linguist.Inst.currentLanguage)
                    {
                        case LanguageUID.ENGLISH:
                            this.tutorLbl.text = "let us look at the weapon.";
                            break;
                        default:
                            this.tutorLbl.text = "무기에 대해서 알아볼 때군.";
                            break;
                    }
                    this.comment.SetActive(true);
                    this.taptocon.SetActive(false);
                    this.finger.gameObject.SetActive(false);
                    csItemManager.Inst.Sell();

                    GameObject stanceBtn = GameObject.Find("StanceChangeBtn");
                    this.finger.parent = stanceBtn.transform;
                    this.finger.localPosition = Vector3.zero;
                    this.finger.parent = transform;
                    this.finger.gameObject.SetActive(true);
                    this.tutorNum++;

                    csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.TUTORIAL;
                }
                break;

            case 14:
                {
                    // Triggers the stance change and brings back tap-to-continue, so step 15 is
                    // reached through Continue.
                    csMercManager.Inst.StanceChangeBtn();
                    this.finger.gameObject.SetActive(false);
                    switch (Linguist.Inst.currentLanguage)
                    {
                        case LanguageUID.ENGLISH:
                            this.tutorLbl.text = "Weapons can also acquire new attribute when evolved. Let us move on!";
                            break;
                        default:
                            this.tutorLbl.text = "무기는 진화할 때마다 특정한 기질이 붙는다네. 설명은 여기까지 하고 다음으로 넘어감세";
                            break;
                    }
                    this.taptocon.SetActive(true);
                    this.tutorNum++;
                }
                break;
            case 18:
                {
                    // Steps 18–20 chain the chapter, stage and ready screens, one tap per step.
                    this.Chapter();
                    this.tutorNum++;
                }
                break;
            case 19:
                {
                    this.Stage();
                    this.tutorNum++;
                }
                break;
            case 20:
                {
                    this.Stage2();
                    this.tutorNum++;
                }
                break;
            case 22:
                {
                    this.DeploySelect();
                    // Points the finger at the object named l2 with the reparent trick before step
                    // 23 places the extra knight.
                    GameObject l2Bg = GameObject.Find("l2");
                    this.finger.parent = l2Bg.transform;
                    this.finger.localPosition = Vector2.zero;
                    this.finger.parent = transform;
                    this.tutorNum++;
                }
                break;
            case 23:
                {
                    this.DeployChara();
                    this.finger.gameObject.SetActive(false);
                    switch (Linguist.Inst.currentLanguage)
                    {
                        case LanguageUID.ENGLISH:
                            this.tutorLbl.text = "[ffff00]4 knights[-] should be selected for battle\r\nReady to fight!";
                            break;
                        default:
                            this.tutorLbl.text = "전투를 하기 위해서는 [ffff00]4 명[-]이 있어야 하네.\r\n이제 준비가 다 된 것 같군";
                            break;
                    }
                    this.comment.SetActive(true);
                    this.tutorNum++;
                }
                break;
            case 25:
                {
                    // tutorNum is not incremented here, so later TutorBtn calls at step 25 call
                    // StartBtn again.
                    this.StartBtn();
                }
                break;
            

        }
    }



    /// <summary>
    /// Step 3. Opens the merc box, shows the hire price, lays out the characters and points at the
    /// first one. tutorNum advances to 4.
    /// </summary>
    public void MercBtn()
    {
        csLobbyManager.Inst.MercBox.SetActive(true);

        // The price counts ids 1..MaxChar whose TRUE_ID flag is 1 and charges 500 per hired
        // character. For example, 3 hired shows "hire 1500"; at MaxChar or more the label reads
        // MAX.
        int numberOfCharaHired = 0;
        for (int id = 1; id <= csData.Inst.MaxChar; id++)
        {
            if (csData.Inst.GetInt(csWords.TRUE_ID + id) == 1)
            {
                ++numberOfCharaHired;
            }
        }

        // Only Korean and English set the label; any other language leaves its current text.
        switch (Linguist.Inst.currentLanguage)
        {
            case LanguageUID.KOREAN:
                csLobbyManager.Inst.addUnitGoldLbl.text = numberOfCharaHired >= csData.Inst.MaxChar ? "MAX" : "고용 [ffff00]" + (numberOfCharaHired * 500).ToString("0") + "[-]";
                break;
            case LanguageUID.ENGLISH:
                csLobbyManager.Inst.addUnitGoldLbl.text = numberOfCharaHired >= csData.Inst.MaxChar ? "MAX" : "hire [ffff00]" + (numberOfCharaHired * 500).ToString("0") + "[-]";
                break;
        }
       
        csMercManager.Inst.ArrangeCharaInMrcBox();

        this.finger.localPosition = new Vector2(-18f, 181f);
        
        switch (Linguist.Inst.currentLanguage)
        {
            case LanguageUID.ENGLISH:
                this.tutorLbl.text = "Select your first knight";
                break;
            default:
                this.tutorLbl.text = "가능성이 충만한 용사들이 보이는 구만 허허...\r\n첫번째 용사를 터치해보게나";
                break;
        }
        
        this.comment.SetActive(true);
        this.taptocon.SetActive(false);
        ++this.tutorNum;
    }

    /// <summary>
    /// Step 4. Uses the fourth csMercTemplate returned by FindObjectsOfType, so at least four must
    /// be active. It caches that template with SetCashe and fills the info box from it.
    /// </summary>
    public void Select()
    {
        csMercTemplate[] templates = FindObjectsOfType<csMercTemplate>();
        csMercTemplate temp = templates[3];
        csMercManager.Inst.SetCashe(temp);

        csMercManager.Inst.CharaInfoBox.SetActive(true);
        csMercManager.Inst.SetLevel(temp.GetLevel());
        csMercManager.Inst.SetClass(temp.GetClass());
        csMercManager.Inst.SetStar(temp.GetStar());
        csMercManager.Inst.SetWeaponSprite(temp.GetWeaponSprite());
        csMercManager.Inst.SetWeaponLevel(temp.GetWeaponLevel());
        csMercManager.Inst.SetWeaponStar(temp.GetWeaponStar());
        // The six stats are read from the template just cached by SetCashe and passed to SetStat
        // in order.
        float[] newStats = csMercManager.Inst.CasheMrcTmplt.GetDisplayedStats();
        csMercManager.Inst.SetStat(newStats[0], newStats[1], newStats[2], newStats[3], newStats[4], newStats[5]);
        csMercManager.Inst.SetUnitCost(temp.GetLevel());
        csMercManager.Inst.SetWeaponCost(temp.GetWeaponLevel());

        switch (Linguist.Inst.currentLanguage)
        {
            case LanguageUID.ENGLISH:
                this.tutorLbl.text = "The HP, ATK and DEF attributes will randomly increase as the knights level up";
                break;
            default:
                this.tutorLbl.text = "짐이 골드를 하사했으니 레벨업을 시켜보게나. 레벨업 할 때마다 체력, 공격력, 방어력이 무작위로 올라가네.\r\n퍼펙트로 성장한다면 최고의 용사가 될 것일세";
                break;
        }
        // Sets gold to exactly 460, replacing whatever the player had, before the level-up part
        // begins.
        csData.Inst.Gold = 460;
        csLobbyManager.Inst.GoldUpdate();

        this.finger.gameObject.SetActive(false);
        this.taptocon.SetActive(true);
        ++this.tutorNum;
    }

    /// <summary>
    /// Step 6 handler. It promotes the cached character once per call and never changes tutorNum;
    /// Continue at step 6 moves the tutorial on.
    /// </summary>
    public void LevelUp()
    {
        csMercManager.Inst.Promote();
        ++lvNum;
        if (lvNum > 4)
        {
            this.finger.gameObject.SetActive(false);
            switch (Linguist.Inst.currentLanguage)
            {
                case LanguageUID.ENGLISH:
                    this.tutorLbl.text = "Knights can evolve. You will need [ffff00]runes[-] and [ffff00]gold[-] to evolve them";
                    break;
                default:
                    this.tutorLbl.text = "오! 마침내 용사가 진화할 단계에 도달했군.\r\n진화하기 위해서는 [ffff00]룬[-]과 [ffff00]골드[-]가 모두 있어야 하네";
                    break;
            }
            this.comment.SetActive(true);
        }
        // Applied on every call, not only once the fifth promotion is reached.
        csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.TUTORIAL;
    }

    /// <summary>
    /// Step 9. Applies the scripted evolution, then shows the item dialogue. GemTransformed leaves
    /// uiState at MERC_VIEW, so the TUTORIAL assignment must come after it.
    /// </summary>
    public void Transform()
    {
        this.GemTransformed();

        csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.TUTORIAL;

        this.finger.gameObject.SetActive(false);
        switch (Linguist.Inst.currentLanguage)
        {
            case LanguageUID.ENGLISH:
                this.tutorLbl.text = "Knights are able to equip accessories such as rings, necklaces and medals. They can also use potion. Let us equip your knight with a ring";
                break;
            default:
                this.tutorLbl.text = "이제 아이템을 장비해보게나. 아이템은 반지, 목걸이, 메달, 포션이 있다네. 메달은 업적을 달성하면 획득할 수 있네. 포션은 장비하고 전투에 들어가면 소비된다는 것을 명심하게나";
                break;
        }
        this.comment.SetActive(true);
    }

    /// <summary>
    /// Lets a UI control end the step-16 wait the same way Escape does. WaitForEscape consumes the
    /// flag.
    /// </summary>
    public void Quit()
    {
        this.quit = true;
    }

    /// <summary>
    /// Polls once per frame. Unity reports the Android back button as Escape. Presses while
    /// tutorNum is not 16 are consumed without effect. At 16 it hides backBtn, waits for end of
    /// frame, restores the king portrait and dialogue, advances to 17 and exits the loop.
    /// </summary>
    private IEnumerator WaitForEscape()
    {
        this.backBtn.SetActive(true);
        while (true)
        {
            if(Input.GetKeyDown("escape") || this.quit)
            {
                // Cleared before the step check, so a Quit at another step does not carry over to
                // step 16.
                this.quit = false;
                if (this.tutorNum == 16)
                {
                    this.backBtn.SetActive(false);
                    yield return new WaitForEndOfFrame();
                    develSprite.spriteName = "oldking";
                    switch (Linguist.Inst.currentLanguage)
                    {
                        case LanguageUID.ENGLISH:
                            this.tutorLbl.text = "Now you are almost ready to save the princess!";
                            break;
                        default:
                            this.tutorLbl.text = "이제 공주를 구출하러 갈 시간이네.";
                            break;
                    }
                    ++this.tutorNum;
                    csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.TUTORIAL;
                    this.taptocon.SetActive(true);
                    break;
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Step 18. Opens the chapter box and simulates a click on the first chapter by sending
    /// OnClick. DontRequireReceiver avoids an error if nothing handles it. The finger goes to (0,
    /// 262).
    /// </summary>
    public void Chapter()
    {
        csLobbyManager.Inst.ChapterBox.SetActive(true);
        csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.TUTORIAL;

        this.finger.localPosition = Vector2.up * 262;
        csLobbyManager.Inst.chapterTfs[0].SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Step 19. Passes a new GameObject named "0" to SelectStage. SetTutor then sets uiState to
    /// TUTORIAL at the end of the frame.
    /// </summary>
    public void Stage()
    {
        GameObject temp = new GameObject("0");
        csLobbyManager.Inst.SelectStage(temp);
        this.finger.localPosition = new Vector2(-100f, 100f);
        this.StartCoroutine("SetTutor");
    }

    /// <summary>
    /// Waiting for end of frame lets any state set by calls made earlier in this frame be
    /// overwritten afterwards with TUTORIAL.
    /// </summary>
    IEnumerator SetTutor()
    {
        yield return new WaitForEndOfFrame();
        csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.TUTORIAL;
    }

    /// <summary>
    /// Step 20. Forces stage 0, closes the stage and chapter boxes and calls Ready, then restores
    /// TUTORIAL after the frame through SetTutor.
    /// </summary>
    public void Stage2()
    {
        csData.Inst.Stage = 0;
        csLobbyManager.Inst.StageBox.gameObject.SetActive(false);
        csLobbyManager.Inst.ChapterBox.SetActive(false);
        csLobbyManager.Inst.Ready();

        this.finger.gameObject.SetActive(false);
        switch (Linguist.Inst.currentLanguage)
        {
            case LanguageUID.ENGLISH:
                this.tutorLbl.text = "I have bestowed upon you a few knights to fight alongside you\r\nSelect one more knight to go to the battle with you";
                break;
            default:
                this.tutorLbl.text = "이미 출발을 준비하고 있는 용사들이 있군. 용감하군\r\n한 명 더 준비시켜보게나 ";
                break;
        }
        this.comment.SetActive(true);
        this.StartCoroutine("SetTutor");
    }

    public void DeploySelect()
    {
        csDeployBoxManager.Inst.HighlightBox.SetActive(true);
    }

    /// <summary>
    /// Step 23. Writes 4 into Locs[2] and sets icon slot 2 to sprite ch_0 directly. It then
    /// highlights the first csDeployTemplate found, so at least one must exist, and hides the
    /// deploy highlight box.
    /// </summary>
    public void DeployChara()
    {
        csDeployTemplate[] temps = FindObjectsOfType<csDeployTemplate>();
        csDeployTemplate temp = temps[0];
        csData.Inst.Locs[2] = 4;
        csDeployBoxManager.Inst.iconSprs[2].spriteName = "ch_0";
        temp.highlightGo.SetActive(true);
        csDeployBoxManager.Inst.HighlightBox.SetActive(false);
    }

    public void StartBtn()
    {
        csDeployBoxManager.Inst.StartBtn();
    }

    /// <summary>
    /// Scripted evolution of the character stored under keys suffixed with 1. It picks a new class,
    /// records its discovery, resets level and star to 1, appends a random trait, shows perfect
    /// results and writes fixed stats. Both csData and the cached template are updated.
    /// </summary>
    public void GemTransformed()
    {
        // Refreshes the gem display with the unchanged count; no gems are spent here.
        csLobbyManager.Inst.GemUpdate(csData.Inst.Gem);


        // The integer Random.Range excludes its maximum, so classID is 10 or 11.
        int classID = UnityEngine.Random.Range(10, 12);
        csData.Inst.Set(csWords.CLASS_DISCV + classID, 1);
        csData.Inst.DiscoverSkill(classID);
        csData.Inst.Set(csWords.CLASS + 1, classID);

        csMercManager.Inst.SetClass(classID);
        csMercManager.Inst.CasheMrcTmplt.SetClass(classID);

        csMercManager.Inst.SetStar(1);
        csMercManager.Inst.CasheMrcTmplt.SetStar(1);

        csMercManager.Inst.SetLevel(1);
        csMercManager.Inst.CasheMrcTmplt.SetLevel(1);

        csData.Inst.Set(csWords.LEVEL + 1, 1);



        //Generate a trait to the knight
        int trait = UnityEngine.Random.Range(1, 36);

        // The trait is 1..35, and traits are stored as a slash-separated string. With trait 17, an
        // empty value becomes "17" and an existing "4" becomes "4/17".
        string newTraits = csData.Inst.GetString(csWords.TRAIT + 1);
        newTraits = newTraits == string.Empty ? trait.ToString() : newTraits + "/" + trait.ToString();
        csData.Inst.Set(csWords.TRAIT + 1, newTraits);

        string[] traits = newTraits.Split('/');
        traits = csInfo.Inst.GetTraitString(traits);
        csMercManager.Inst.SetTraitString(traits);


        //Prompt perfect
        csMercManager.Inst.SetResultLabel(0, Color.yellow, "perfect");
        csMercManager.Inst.SetResultLabel(1, Color.yellow, "perfect");
        csMercManager.Inst.SetResultLabel(2, Color.yellow, "perfect");
        csMercManager.Inst.SetResultLabel(3, Color.yellow, "perfect");


        //Ascend attributes
        float[] stat = new float[] { 55f, 10f, 3f, 5f };

        // The base stats 55, 10, 3 and 5 become 52.25 HP, 9.5 ATK, 2.85 DEF and 10 LCK.
        stat[0] *= 0.95f;
        stat[1] *= 0.95f;
        stat[2] *= 0.95f;
        stat[3] += 5f;

        csData.Inst.Set(csWords.HP + 1, stat[0]);
        csData.Inst.Set(csWords.ATK + 1, stat[1]);
        csData.Inst.Set(csWords.DEF + 1, stat[2]);
        csData.Inst.Set(csWords.LCK + 1, stat[3]);
        csData.Inst.Set(csWords.CHARA_STAR + 1, 1);

        csMercManager.Inst.CasheMrcTmplt.SetTraits();
        csMercManager.Inst.CasheMrcTmplt.SetCharaStat(stat[0], stat[1], stat[2], stat[3]);

        // The displayed stats are read back after SetDisplay, and those six values fill the info
        // box.
        csMercManager.Inst.CasheMrcTmplt.SetDisplay();
        stat = csMercManager.Inst.CasheMrcTmplt.GetDisplayedStats();
        csMercManager.Inst.SetStat(stat[0], stat[1], stat[2], stat[3], stat[4], stat[5]);

        csMercManager.Inst.TransformerBox.Box.SetActive(false);
        csMercManager.Inst.SetUnitCost(1);


        // Left at MERC_VIEW here; Transform overwrites it with TUTORIAL right after this method
        // returns.
        csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.MERC_VIEW;
        // Started by name on csMercManager, so the coroutine runs on that component.
        csMercManager.Inst.StartCoroutine("ResultLblStoper");

    }
}
