/*
 * Runs one battle scene on a twelve-slot grid, with players in slots 0–5 and enemies in slots
 * 6–11, and keeps a queue of five tappable panels filled. Each touch on the left or right half of
 * the screen is judged against the front panel. A hit raises the combo, fills the skill gauge and
 * lets that panel's players attack; a miss resets the gauge and lets every enemy attack.
 * ReadyToBattle starts a fight. MoveForward ends it and either deploys the next enemies or, after
 * the sixth wave, records the stage clear and shows the result. Update routes input by the shared
 * csBattleStat.gState, which pause, help and shop screens also switch.
 */
using UnityEngine;
using System;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class csBattleManager : MonoBehaviour {

    [HideInInspector]
    public csPanel[] panelScs = new csPanel[5];
    /// <summary>
    /// Local positions for queue indices 0–4, spaced 72 units apart, with the front at the top (y
    /// 36).
    /// </summary>
    readonly Vector2[] panelVecs = new Vector2[]
    {
        new Vector2(0, 36),
        new Vector2(0, -36),
        new Vector2(0, -108),
        new Vector2(0, -180),
        new Vector2(0, -252),
    };
    /// <summary>
    /// The same five positions in reverse order, used when csData.Inst.IsDownward is set. The front
    /// panel then sits at the bottom (y -252), which is where Start also moves tappedPanel.
    /// </summary>
    readonly Vector2[] downwardPanelVecs = new Vector2[]
    {
        new Vector2(0, -252),
        new Vector2(0, -180),
        new Vector2(0, -108),
        new Vector2(0, -36),
        new Vector2(0, 36),
    };
    [SerializeField]
    GameObject pauseBox, shopBox;
    [SerializeField]
    GameObject shopBtn;
    [SerializeField]
    GameObject helpBox;
    [SerializeField]
    UISprite tappedPanel;
    [SerializeField]
    UILabel waveLbl;
    /// <summary>
    /// Set by ReadyToBattle and cleared by MoveForward2 when the next wave is deployed, so
    /// ReadyToBattle runs only once per fight.
    /// </summary>
    public bool isReady = false;
    ObscuredInt sellPrice;

    /// <summary>
    /// Counts the fights started in this stage. ReadyToBattle increments it, so during DeployEnemy
    /// it equals the number of fights already begun (0 for the first).
    /// </summary>
    int wave = 0;
    public int Wave
    {
        get
        {
            return wave;
        }
    }

    BetterList<csUnit> players = new BetterList<csUnit>();
    public BetterList<csUnit> Players
    {
        get
        {
            return players;
        }
        set
        {
            players = value;
        }
    }

    /// <summary>
    /// Found lazily with FindObjectOfType, and stays null in scenes without a battle manager.
    /// csBattleStat relies on that null to tell a stage battle from a special mode.
    /// </summary>
    static csBattleManager inst;
    public static csBattleManager Inst
    {
        get
        {
            if (inst == null)
            {
                inst = FindObjectOfType<csBattleManager>();
            }
            return inst;
        }
    }

    /// <summary>
    /// The csSkillAttack on the same object; its SkillAttack coroutine is started whenever the
    /// skill gauge fills.
    /// </summary>
    csSkillAttack skAtkSc;
    
    void Awake()
    {
        skAtkSc = GetComponent<csSkillAttack>();
        // Once the tutorial is saved as complete, the scene's Tutorial-tagged object is removed so
        // it does not run.
        if (csData.Inst.GetBool(csWords.TUTORIAL_COMPLETE))
        {
            GameObject g = GameObject.FindWithTag("Tutorial");
            Destroy(g);
        }
    }

    void Start()
    {
        // Enemies are placed before players. The map scroll started here keeps running until
        // ReadyToBattle stops it.
        DeployEnemy();
        DeployPlayer();
        csBattleStat.Inst.GoldUpdate();
        csMapManager.Inst.StartCoroutine("MapMove");
        if (csData.Inst.IsSFXMute)
        {
            csSoundManager.Inst.StopSound();
        }
        if (csData.Inst.IsDownward)
        {
            // Puts the tap highlight on the front position of the downward layout.
            tappedPanel.transform.localPosition = Vector3.up * (-252);
        }
        // From chapter 3 on, a shopkeeper may appear; the roll runs 0.01 seconds after Start
        // through Invoke.
        if (csData.Inst.Chapter >= 3)
        {
            Invoke("ShopKeeper", 0.01f);
        }
        GC.Collect();
    }

    void ShopKeeper()
    {
        // With the float Range limited to 0–1, values below 0.4 call the shopkeeper, which is
        // roughly a 40% chance.
        float r = UnityEngine.Random.Range(0.0f, 1.0f);
        if (r < 0.4f)
        {
            csShop.Inst.ShopKeeper();
        }
    }

    void DeployPlayer()
    {
        // Each saved LOCATION+i entry holds a character id for grid slot i, and a value of zero or
        // less leaves that slot empty.
        for (int i = 0; i < csData.Inst.Locs.Length; i++)
        {
            int id = csData.Inst.GetInt(csWords.LOCATION + i);
            if (id > 0)
            {
                // For each character, the class and weapon ids are read from save data keyed by
                // the character id. The unit prefab goes to the slot's grid position and is
                // registered in both players and GridUnits, and the weapon is parented to its
                // right hand at zero offset.
                csBattleStat.Inst.NumOfPlayer++;
                int classId = csData.Inst.GetInt(csWords.CLASS + id);
                int weaponId = csData.Inst.GetInt(csWords.WEAPON_SPRITE + id);
                GameObject g = Instantiate(Resources.Load("Unit/p")) as GameObject;
                Transform gTf = g.transform;
                gTf.localPosition = csGrid.Inst.GridVecs[i];
                csUnit csu = gTf.GetComponent<csUnit>();
                players.Add(csu);
                csGrid.Inst.GridUnits[i] = csu;
                csu.TkAnim.Play(classId + csWords.ani);
                csu.loc = i;
                g = Instantiate(Resources.Load("Weapon/w_" + weaponId)) as GameObject;
                gTf = g.transform;
                gTf.parent = csu.GetRightHand();
                gTf.localPosition = Vector3.zero;
                csu.classID = classId;
                // Stats are loaded by character id, and each unit's ATK is summed into
                // totalAtkOfChara, which ShowResult reports.
                csu.GetStatSc().SetStat(id);
                csBattleStat.Inst.totalAtkOfChara += csu.GetStatSc().ATK;
            }
        }
    }

    public void DeployEnemy()
    {
        // Base enemy row for the stage; for example, chapter 2 stage 3 gives 23.
        int enemyIndex = csData.Inst.Stage + csData.Inst.Chapter * 10;
        // Fills enemy slots 6–11. On stages 2 and 6, the deployment with wave == 5 (the sixth
        // fight) puts a boss in slot 10 and breaks. Slots 6–9 then hold normal enemies and slot 11
        // stays empty.
        for (int i = 6; i < 12; i++)
        {
            if (csData.Inst.Stage == 2 && wave == 5 && i == 10)
            {
                GameObject g = Instantiate(Resources.Load("Unit/b")) as GameObject;
                Transform gTf = g.transform;
                gTf.localPosition = csGrid.Inst.GridVecs[i] + Vector3.right * 13;
                csUnit newUnitSc = gTf.GetComponent<csUnit>();
                // The stage 2 boss uses row Chapter*10+Stage+1; for example, chapter 1 gives 13
                // and animation 1013.
                int newId = 1000 + csData.Inst.Chapter * 10 + csData.Inst.Stage + 1;
                newUnitSc.TkAnim.Play(newId + csWords.ani);
                newUnitSc.loc = i;
                newUnitSc.IsBoss = true;
                string[] enemyStat = csData.Inst.GetEnemyStat(csData.Inst.Chapter * 10 + csData.Inst.Stage + 1);
                // The boss's base row is scaled up: hp ×4, atk ×2, def ×2 and mp ×3 (read from
                // column 4). Its multiplier rates come from boss row Chapter*2.
                int hp = int.Parse(enemyStat[0]) * 4;
                int atk = int.Parse(enemyStat[1]) * 2;
                int def = int.Parse(enemyStat[2]) * 2;
                int mp = int.Parse(enemyStat[4]) * 3;
                enemyStat = csData.Inst.GetBossStat(csData.Inst.Chapter * 2);
                int hpRate = int.Parse(enemyStat[0]);
                int atkRate = int.Parse(enemyStat[1]);
                int defRate = int.Parse(enemyStat[2]);
                int mpRate = int.Parse(enemyStat[3]);
                float hpRegenRate = float.Parse(enemyStat[4]);
                float mpRegenRate = float.Parse(enemyStat[5]);
                float spdRate = float.Parse(enemyStat[6]);
                float spdPerBlockRate = float.Parse(enemyStat[7]);
                float atkRangeRate = float.Parse(enemyStat[8]);
                int bonusAtkToSkill01 = int.Parse(enemyStat[9]);
                int bonusAtkToSkill02 = int.Parse(enemyStat[10]);
                int bonusAtkToSkill03 = int.Parse(enemyStat[11]);
                int bonusDefToSkill04 = int.Parse(enemyStat[12]);
                newUnitSc.GetStatSc().SetStat(hp, atk, def, mp, hpRate, atkRate, defRate, mpRate, hpRegenRate,
                    mpRegenRate, spdRate, spdPerBlockRate, atkRangeRate, bonusAtkToSkill01, bonusAtkToSkill02, bonusAtkToSkill03,
                    bonusDefToSkill04);
                newUnitSc.UpdateHP();
                csBattleStat.Inst.NumOfEnemy++;
                break;
            }
            else if (csData.Inst.Stage == 6 && wave == 5 && i == 10)
            {
                GameObject g = Instantiate(Resources.Load("Unit/b")) as GameObject;
                Transform gTf = g.transform;
                gTf.localPosition = csGrid.Inst.GridVecs[i] + Vector3.right * 13;
                csUnit newUnitSc = gTf.GetComponent<csUnit>();
                // The stage 6 boss uses row Chapter*10+Stage+3 (chapter 1 gives 19), with mp ×4
                // and boss row Chapter*2+1.
                int newId = 1000 + csData.Inst.Chapter * 10 + csData.Inst.Stage + 3;
                newUnitSc.TkAnim.Play(newId + csWords.ani);
                newUnitSc.loc = i;
                newUnitSc.IsBoss = true;
                string[] enemyStat = csData.Inst.GetEnemyStat(csData.Inst.Chapter * 10 + csData.Inst.Stage + 3);
                int hp = int.Parse(enemyStat[0]) * 4;
                int atk = int.Parse(enemyStat[1]) * 2;
                int def = int.Parse(enemyStat[2]) * 2;
                int mp = int.Parse(enemyStat[4]) * 4;
                enemyStat = csData.Inst.GetBossStat(csData.Inst.Chapter * 2 + 1);
                int hpRate = int.Parse(enemyStat[0]);
                int atkRate = int.Parse(enemyStat[1]);
                int defRate = int.Parse(enemyStat[2]);
                int mpRate = int.Parse(enemyStat[3]);
                float hpRegenRate = float.Parse(enemyStat[4]);
                float mpRegenRate = float.Parse(enemyStat[5]);
                float spdRate = float.Parse(enemyStat[6]);
                float spdPerBlockRate = float.Parse(enemyStat[7]);
                float atkRangeRate = float.Parse(enemyStat[8]);
                int bonusAtkToSkill01 = int.Parse(enemyStat[9]);
                int bonusAtkToSkill02 = int.Parse(enemyStat[10]);
                int bonusAtkToSkill03 = int.Parse(enemyStat[11]);
                int bonusDefToSkill04 = int.Parse(enemyStat[12]);
                newUnitSc.GetStatSc().SetStat(hp, atk, def, mp, hpRate, atkRate, defRate, mpRate, hpRegenRate,
                    mpRegenRate, spdRate, spdPerBlockRate, atkRangeRate, bonusAtkToSkill01, bonusAtkToSkill02, bonusAtkToSkill03,
                    bonusDefToSkill04);
                newUnitSc.UpdateHP();
                csBattleStat.Inst.NumOfEnemy++;
                break;
            }

            // Normal enemies come from pool 3 and start 13 units to the right of their grid cell.
            Transform newEnemyTf = csObjectPool.Inst.GetObj(3);
            newEnemyTf.localPosition = csGrid.Inst.GridVecs[i] + Vector3.right * 13;
            newEnemyTf.gameObject.SetActive(true);
            // Int Random.Range excludes its upper bound, so the row is picked from enemyIndex
            // through enemyIndex + wave/2. For example, row 23 at wave 4 picks 23, 24 or 25, so
            // later waves mix in later rows.
            int newEnemyIndex = UnityEngine.Random.Range(enemyIndex,
                enemyIndex + (int)(wave * 0.5f) + 1);
            csUnit newUnitSc2 = newEnemyTf.GetComponent<csUnit>();
            newUnitSc2.TkAnim.Play(newEnemyIndex + 1000 + csWords.ani);
            newUnitSc2.loc = i;
            // The row is read by a fixed column order 0–21, so a shorter row or a non-numeric
            // entry throws here.
            string[] enemyStat2 = csData.Inst.GetEnemyStat(newEnemyIndex);
            int hp2 = int.Parse(enemyStat2[0]);
            int atk2 = int.Parse(enemyStat2[1]);
            int def2 = int.Parse(enemyStat2[2]);
            int cri = int.Parse(enemyStat2[3]);
            int mp2 = int.Parse(enemyStat2[4]);
            int ms2 = int.Parse(enemyStat2[5]);
            int skMs = int.Parse(enemyStat2[6]);
            int range = int.Parse(enemyStat2[7]);
            float hpRegen = float.Parse(enemyStat2[8]);
            float mpRegen = float.Parse(enemyStat2[9]);
            float spdRate2 = float.Parse(enemyStat2[10]);
            float spdPerBlock2 = float.Parse(enemyStat2[11]);
            float atkRange2 = float.Parse(enemyStat2[12]);
            int blAtkk = int.Parse(enemyStat2[13]);
            int atkToSk1 = int.Parse(enemyStat2[14]);
            int atkToSk2 = int.Parse(enemyStat2[15]);
            int atkToSk3 = int.Parse(enemyStat2[16]);
            int defToSk4 = int.Parse(enemyStat2[17]);
            int criToSk1 = int.Parse(enemyStat2[18]);
            int criToSk2 = int.Parse(enemyStat2[19]);
            int hpToSk3 = int.Parse(enemyStat2[20]);
            int bonusExp = int.Parse(enemyStat2[21]);
            csStat enemyStatSc = newUnitSc2.GetStatSc();
            enemyStatSc.SetStat(hp2, atk2, def2, cri, mp2, ms2, skMs, range, hpRegen,
                mpRegen, spdRate2, spdPerBlock2, atkRange2, blAtkk, atkToSk1, atkToSk2, atkToSk3,
                defToSk4, criToSk1, criToSk2, hpToSk3, bonusExp);
            newUnitSc2.UpdateHP();
            // Every spawned enemy, boss or normal, is counted in NumOfEnemy.
            csBattleStat.Inst.NumOfEnemy++;
        }
    }

    /// <summary>
    /// Requests the same action as the Escape key. The flag is consumed on the next Update, where
    /// it either pauses a fight or closes the shop.
    /// </summary>
    public void Quit()
    {
        quit = true;
    }
    bool quit = false;
    /// <summary>
    /// Routes input by game state. HELP waits for any click and then returns to the state saved by
    /// HelpBtn. OVER and TUTORIAL take no input here, and SHOP closes on Escape or Quit.
    /// </summary>
    void Update()
    {
        switch (csBattleStat.Inst.gState)
        {
            case csBattleStat.GAME_STATE.HELP:
                if (Input.GetMouseButtonDown(0))
                {
                    pauseBox.SetActive(true);
                    helpBox.SetActive(false);
                    csBattleStat.Inst.gState = casheState;
                }
                break;
            case csBattleStat.GAME_STATE.OVER:
                break;
            case csBattleStat.GAME_STATE.TUTORIAL:
                break;
            case csBattleStat.GAME_STATE.SHOP:
				if (Input.GetKeyDown(KeyCode.Escape) || quit)
                {
                    quit = false;
					ShopBtn();
                }
                break;
            default:
				if (Input.GetKeyDown(KeyCode.Escape) || quit)
                {
                    quit = false;
                    // Pausing sets timeScale to 0.001 rather than 0. While it stays below 0.5,
                    // taps are skipped, and ResumeBtn or BackBtn set it back to 1.
                    Time.timeScale = 0.001f;
                    pauseBox.SetActive(true);
                }
                if (Time.timeScale < 0.5f)
                {
                    break;
                }
                TouchBlock();
                break;
        }
    }

    void TouchBlock()
    {
        // No tap counts while units are moving between waves.
        if (csBattleStat.Inst.gState == csBattleStat.GAME_STATE.MOVE)
        {
            return;
        }
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                // Only touches that begin this frame count, so a held finger never repeats.
                if (touch.phase == TouchPhase.Began)
                {
                    Vector2 vp = Camera.main.ScreenToViewportPoint(touch.position);
                    // The top 30% of the screen is not a tap area. A touch there returns from the
                    // whole method, so any remaining touches this frame are skipped.
                    if (vp.y > 0.7f)
                    {
                        return; 
                    }
                    if (vp.x < 0.5f)
                    {
                        ExecuteBlock(csPanel.BLOCKLOC.LEFT);
                    }
                    else
                    {
                        ExecuteBlock(csPanel.BLOCKLOC.RIGHT);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts a fight. Empty queue slots get new panels while filled ones are kept, player
    /// animations stop, the gauge timer starts and the map halts. Then the wave counter and its
    /// "n/6" label advance.
    /// </summary>
    public void ReadyToBattle()
    {
        if (isReady)
        {
            return;
        }
        isReady = true;
        for (int i = 0; i < panelScs.Length; i++)
        {
            // Unity's object truth test skips slots that already hold a panel.
            if (panelScs[i])
            {
                continue;
            }
            else
            {
                csBattleStat.Inst.TurnUpdate();
                csPanel csp;
                CreatePanel(i, out csp);
                panelScs[i] = csp;
            }
        }
        for (int i = 0; i < 6; i++)
        {
            if (!csGrid.Inst.GridUnits[i])
            {
                continue;
            }
            csGrid.Inst.GridUnits[i].TkAnim.Stop();
        }
        csGaugeManager.Inst.StartCoroutine("TimeCal");
        csMapManager.Inst.StopCoroutine("MapMove");
        csBattleStat.Inst.gState = csBattleStat.GAME_STATE.FIGHT;
        wave++;
        waveLbl.text = wave.ToString() + "/6";
    }

    /// <summary>
    /// Ends a fight. The state becomes MOVE so taps and attacks stop, unused memory and assets are
    /// released, and after the frame ends the shop appears at wave 3 if this stage has one.
    /// </summary>
    IEnumerator MoveForward()
    {
        csBattleStat.Inst.gState = csBattleStat.GAME_STATE.MOVE;
        GC.Collect();
        Resources.UnloadUnusedAssets();
        yield return new WaitForEndOfFrame();
        if (wave == 3 && csShop.Inst.isShopHere)
        {
            csShop.Inst.isMeetShop = true;
            csShop.Inst.StartCoroutine("ShopMove");
            shopBtn.SetActive(true);
        }
        MoveForward2();
    }

    void MoveForward2()
    {
        // Drops this wave's treasure, then either finishes the stage after the sixth wave or sets
        // up the next one.
        csTreasureManager.Inst.CreateTreasure(wave);
        if (wave >= 6)
        {
            // Clear progress is stored as Chapter*10+Stage+2 and is only ever raised; for example,
            // chapter 1 stage 3 gives 15. After stage 6 the value would be Chapter*10+8, so
            // Chapter*10+11 is stored instead (chapter 1 gives 21). That equals
            // (Chapter+1)*10+0+1, the stage-plus-one form of stage 0 in the next chapter, matching
            // how StartBtn wraps stage 6.
            int clearStageId = csData.Inst.Chapter * 10 + csData.Inst.Stage + 2;
            int checkClrStageId = csData.Inst.GetInt(csWords.CLEAR_STAGE);
            if (clearStageId > checkClrStageId)
            {
                if (clearStageId - csData.Inst.Chapter * 10 == 8)
                {
                    csData.Inst.Set(csWords.CLEAR_STAGE, csData.Inst.Chapter * 10 + 11);
                }
                else
                {
                    csData.Inst.Set(csWords.CLEAR_STAGE, clearStageId);
                }
            }
            csBattleStat.Inst.ShowResult("Victory");
        }
        else
        {
            // Restarts the walk animations stopped in ReadyToBattle, resumes scrolling and stops
            // the gauge timer before the next enemies are deployed. Clearing isReady lets
            // ReadyToBattle run again.
            for (int i = 0; i < 6; i++)
            {
                if (!csGrid.Inst.GridUnits[i])
                {
                    continue;
                }
                csGrid.Inst.GridUnits[i].TkAnim.Play();
            }
            csMapManager.Inst.StartCoroutine("MapMove");
            csGaugeManager.Inst.StopCoroutine("TimeCal");
            Inst.DeployEnemy();
            isReady = false;
        }
    }

    /// <summary>
    /// Takes a panel from pool 0, parents it under the panel holder and places it at queue index i
    /// in the current layout.
    /// </summary>
    void CreatePanel(int i, out csPanel csp)
    {
        Transform newPanel = csObjectPool.Inst.GetObj(0);
        newPanel.parent = csPanelHolder.Inst.GetPanelHolderTf();
        newPanel.localPosition = csData.Inst.IsDownward ?
            downwardPanelVecs[i] : panelVecs[i];
        // Setting transform.parent keeps the world scale, so the local scale is reset to one
        // afterwards.
        newPanel.localScale = Vector3.one;
        newPanel.gameObject.SetActive(true);
        csp = newPanel.GetComponent<csPanel>();
    }

    void ExecuteBlock(csPanel.BLOCKLOC blockLoc)
    {
        // Turn counts every tap, hit or miss.
        csBattleStat.Inst.Turn++;
        csPanel csp = panelScs[0];
        if (blockLoc == csp.blockLoc)
        {
            // A hit raises the combo (Highest) and refreshes its label, counts a successful tap,
            // turns the highlight green and refills the time limit.
            csBattleStat.Inst.Highest++;
            csBattleStat.Inst.TurnUpdate();
            csBattleStat.Inst.SccssTap++;
            csSoundManager.Inst.PlaySound(0);
            if (tappedPanel.color != Color.green)
            {
                tappedPanel.color = Color.green;
            }

            csGaugeManager.Inst.LimitTime = csData.Inst.MaxLimitTime;
            float gauge;
            csGaugeManager.Inst.SkillGaugeUpdate(out gauge);
            // A full gauge (1.0 or more) fires the skill attack and resets the gauge within the
            // same tap.
            if (gauge >= 1.0f)
            {
                skAtkSc.StartCoroutine("SkillAttack");
                csGaugeManager.Inst.SkillGaugeInit();
            }
            // Only the players on the matched panel attack.
            StartCoroutine("PlayerAttack", csp);
        }
        else
        {
            // A miss resets the skill gauge, lets csGaugeManager settle the combo, turns the
            // highlight red and lets every enemy attack.
            csSoundManager.Inst.PlaySound(1);
            csGaugeManager.Inst.SkillGaugeInit();
            csGaugeManager.Inst.CalculateHighest(); 
            if (tappedPanel.color != Color.red)
            {
                tappedPanel.color = Color.red;
            }
            StartCoroutine("EnemyAttack");
        }
        // The front panel is hidden first. BlockArrange must then run before CreatePanel: it
        // shifts indices 1–4 down to 0–3 and leaves index 4 still pointing at the old panel, which
        // the new one replaces.
        csp.gameObject.SetActive(false);
        BlockArrange();
        csPanel csp2;
        CreatePanel(panelScs.Length - 1, out csp2);
        panelScs[panelScs.Length - 1] = csp2;
    }

    /// <summary>
    /// pore is the side whose unit attacks. No attack happens during MOVE or when GetTarget finds
    /// no occupied target slot (-1).
    /// </summary>
    void Attack(int pore, csUnit cu)
    {
        if (csBattleStat.Inst.gState == csBattleStat.GAME_STATE.MOVE)
        {
            return;
        }
        int trgtUnit = csBattleStat.Inst.GetTarget(pore);
        if (trgtUnit == -1)
        {
            return;
        }
        cu.Attack(trgtUnit);
    }

    /// <summary>
    /// Waits for the end of the frame, then lets each occupied enemy slot attack a player, one per
    /// frame. Yielding an int simply waits a frame.
    /// </summary>
    IEnumerator EnemyAttack()
    {
        yield return new WaitForEndOfFrame();
        for (int i = 6; i < 12; i++)
        {
            if (!csGrid.Inst.GridUnits[i])
            {
                continue;
            }
            Attack((int)csUnit.POSITION.ENEMY, csGrid.Inst.GridUnits[i]);
            yield return 2;
        }
    }

    /// <summary>
    /// Follows the same pattern for the matched panel's players, each attacking an enemy target,
    /// one per frame.
    /// </summary>
    IEnumerator PlayerAttack(csPanel panelSc)
    {
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < panelSc.playerScs.size; i++)
        {
            Attack((int)csUnit.POSITION.PLAYER, panelSc.playerScs[i]);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Moves each panel one slot toward the front and places it at that slot's position. Index 4 is
    /// left holding the same panel as index 3 until the caller overwrites it.
    /// </summary>
    void BlockArrange()
    {
        for (int i = 1; i < panelScs.Length; i++)
        {
            csPanel newPanelSc = panelScs[i];
            panelScs[i - 1] = newPanelSc;
            newPanelSc.panelTf.localPosition = csData.Inst.IsDownward ?
                downwardPanelVecs[i - 1] : panelVecs[i - 1];
        }
    }

    public void BackBtn()
    {
        // Both buttons restore normal time after a pause; BackBtn then leaves for the setting
        // scene.
        Time.timeScale = 1.0f;
        csBattleStat.Inst.GoSetting();
    }

    public void ResumeBtn()
    {
        Time.timeScale = 1.0f;
        pauseBox.SetActive(false);
    }

    /// <summary>
    /// Advances to the next stage, with stage 6 wrapping to stage 0 of the next chapter. The
    /// highest chapter allowed depends on the saved SPECIAL_CLEAR value: 0 allows 8, 1 allows 17, 2
    /// allows 26 and anything else allows 32. Past that limit, the chapter is rolled back and the
    /// setting scene opens instead.
    /// </summary>
    public void StartBtn()
    {
        GC.Collect();
        Resources.UnloadUnusedAssets();
        csData.Inst.Stage++;
        if (csData.Inst.Stage > 6)
        {
            csData.Inst.Stage = 0;
            csData.Inst.Chapter++;
        }
        int isSpcClr = csData.Inst.GetInt(csWords.SPECIAL_CLEAR);
        switch (isSpcClr)
        {
            case 0:
                if (csData.Inst.Chapter > 8)
                {
                    csData.Inst.Chapter -= 1;
                    Application.LoadLevel("setting");
                    return;
                }
                break;
            case 1:
                if (csData.Inst.Chapter > 17)
                {
                    csData.Inst.Chapter -= 1;
                    Application.LoadLevel("setting");
                    return;
                }
                break;
            case 2:
                if (csData.Inst.Chapter > 26)
                {
                    csData.Inst.Chapter -= 1;
                    Application.LoadLevel("setting");
                    return;
                }
                break;
            default:
                if (csData.Inst.Chapter > 32)
                {
                    csData.Inst.Chapter -= 1;
                    Application.LoadLevel("setting");
                    return;
                }
                break;
        }
        // On stage 0 of a chapter whose number equals the saved EVENT value, the event scene opens
        // without setting sceneName. Otherwise sceneName is set to battle before the load scene
        // opens.
        if (csData.Inst.Stage == 0)
        {
            if (csData.Inst.GetInt(csWords.EVENT) == csData.Inst.Chapter)
            {
                Application.LoadLevel("event");
            }
            else
            {
                csData.Inst.sceneName = "battle";
                Application.LoadLevel("load");
            }
        }
        else
        {
            csData.Inst.sceneName = "battle";
            Application.LoadLevel("load");
        }
    }

    /// <summary>
    /// Reloads the current scene at normal time after releasing unused memory and assets.
    /// </summary>
    public void ReplayBtn()
    {
        Time.timeScale = 1.0f;
        GC.Collect();
        Resources.UnloadUnusedAssets();
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// Toggles the shop. Only from OVER does it open the shop and start Arrange. From any other
    /// state it sets OVER and hides the box, which is how Escape closes it from SHOP.
    /// </summary>
    public void ShopBtn()
    {
        if (csBattleStat.Inst.gState == csBattleStat.GAME_STATE.OVER)
        {
            csBattleStat.Inst.gState = csBattleStat.GAME_STATE.SHOP;
            csShop.Inst.StartCoroutine("Arrange");
            shopBox.SetActive(true);
        }
        else
        {
            csBattleStat.Inst.gState = csBattleStat.GAME_STATE.OVER;
            shopBox.SetActive(false);
        }
    }

    /// <summary>
    /// The state saved by HelpBtn, which Update restores when the help box is dismissed by a click.
    /// </summary>
    csBattleStat.GAME_STATE casheState;
    public void HelpBtn()
    {
        casheState = csBattleStat.Inst.gState;
        csBattleStat.Inst.gState = csBattleStat.GAME_STATE.HELP;
        pauseBox.SetActive(false);
        helpBox.SetActive(true);
    }
}
