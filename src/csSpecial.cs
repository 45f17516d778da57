/*
 * Runs one special battle in a Unity scene, chosen by csData.Inst.Special: values of 8 and up
 * bring waves of six pooled monsters, and lower values bring a single boss in grid slot 8. Start
 * places enemies and players. ReadyToBattle fills a queue of five tap panels and starts the gauge
 * timer. Each tap on the left or right half of the screen is checked against the front panel: a
 * match makes that panel's players attack, a miss makes the enemies attack, and the queue then
 * shifts up by one. MoveForward decides after each cleared wave whether to redeploy, respawn the
 * boss, or end with loot that is rolled, shown and saved. State is shared through the csData,
 * csBattleStat, csGrid, csGaugeManager and csObjectPool singletons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class csSpecial : MonoBehaviour
{
    /// <summary>
    /// Guards ReadyToBattle so that the panel fill and the timer start run once per wave.
    /// MoveForward clears it again for specials 8 and up before the next wave is deployed.
    /// </summary>
    public bool isReady;
    /// <summary>
    /// Set only by MoveForward2. BackBtn reads it to decide whether a won special 6 leads to the
    /// "invite" scene.
    /// </summary>
    bool victory;
    /// <summary>
    /// Count of cleared waves, raised at the start of MoveForward. It picks the boss respawn
    /// branch, the wave label (vicNum + 1) and the endless loot tier in CreateTreasure.
    /// </summary>
    [SerializeField] int vicNum;
    /// <summary>
    /// Running count of monsters deployed in specials 8 and up. Each enemy adds one, so each wave
    /// of six is six steps stronger than the last. Its value drives both enemy stats and the
    /// monster id.
    /// </summary>
    [SerializeField] int monsterNum;
    /// <summary>
    /// The boss unit from pool 3. DeployEnemy sets it and RespawnEnemy reuses it, so it is only
    /// meaningful for specials below 8.
    /// </summary>
    csUnit bossSc;
    /// <summary>
    /// Slots for the loot display. DisplayTreasure fills them in order, one per loot entry, so
    /// there must be as many slots as entries can reach.
    /// </summary>
    [SerializeField] UISprite[] treasureSprs;
    [SerializeField] UILabel[] treasureLbls;
    [SerializeField] UILabel waveLbl;
    [SerializeField] GameObject pauseBox;
    /// <summary>
    /// Tinted green after a matching tap and red after a miss. It is moved to the bottom in the
    /// downward layout.
    /// </summary>
    [SerializeField] UISprite tappedPanel;
    csSkillAttack skAtkSc;
    static csSpecial inst;
    /// <summary>
    /// Placeholder list: each gold drop adds -1 here. Only its size is read, and that size is used
    /// to walk goldQuant.
    /// </summary>
    BetterList<int> golds=new BetterList<int>();
    BetterList<int> rings=new BetterList<int>();
    BetterList<int> necks=new BetterList<int>();
    BetterList<int> potis=new BetterList<int>();
    BetterList<int> jewels=new BetterList<int>();
    BetterList<int> runes=new BetterList<int>();
    /// <summary>
    /// Index-aligned with golds: entry k is the amount of gold drop k.
    /// </summary>
    BetterList<int> goldQuant=new BetterList<int>();
    /// <summary>
    /// Index-aligned with runes: entry j is how many of rune type runes[j] were dropped.
    /// </summary>
    BetterList<int> runeQuant=new BetterList<int>();
    /// <summary>
    /// Queue of the five active panels, with index 0 as the front panel that a tap is judged
    /// against. ReadyToBattle fills it and ExecuteBlock shifts it by one on every tap.
    /// </summary>
    [HideInInspector]public csPanel[] panelScs=new csPanel[5];
    /// <summary>
    /// Panel positions for slots 0 to 4, 72 units apart, front slot at the top.
    /// </summary>
    readonly Vector2[] panelVecs=
    {
        new Vector2(0,36),
        new Vector2(0,-36),
        new Vector2(0,-108),
        new Vector2(0,-180),
        new Vector2(0,-252)
    };
    /// <summary>
    /// The same five positions in reverse order, so in the downward layout the front slot sits at
    /// the bottom (y = -252) and later slots rise toward the top.
    /// </summary>
    readonly Vector2[] downwardPanelVecs=
    {
        new Vector2(0,-252),new Vector2(0,-180),new Vector2(0,-108),new Vector2(0,-36),new Vector2(0,36)
    };

    /// <summary>
    /// Player units created by DeployPlayer, in the order they were placed. The setter lets other
    /// code replace the list wholesale.
    /// </summary>
    BetterList<csUnit> players=new BetterList<csUnit>();
    #region 프로퍼티
    public int VicNum { get { return vicNum; } }
    public BetterList<csUnit> Players
    {
        get { return players; }
        set { players = value; }
    }
    /// <summary>
    /// Lazily looks up the scene's csSpecial the first time it is read and caches it in inst.
    /// </summary>
    public static csSpecial Inst
    {
        get
        {
            if (inst == null)
            {
                inst = FindObjectOfType(typeof(csSpecial)) as csSpecial;
            }

            return inst;
        }
    }
    #endregion

    /// <summary>
    /// Prefills object pool 7, which DeployEnemy draws monsters from, but only for specials 8 and
    /// 9. It creates pooledAmount inactive instances.
    /// </summary>
    void Awake()
    {
        skAtkSc = GetComponent<csSkillAttack>();
        switch (csData.Inst.Special)
        {
            case 8:
                // pooledObjects[i] refers to the object just added only while the list starts out
                // empty.
                for (int i = 0; i < csObjectPool.Inst.poolList[7].pooledAmount; i++)
                {
                    GameObject obj = Instantiate(csObjectPool.Inst.poolList[7].pooledObject) as GameObject;
                    csObjectPool.Inst.poolList[7].pooledObjects.Add(obj.transform);
                    csObjectPool.Inst.poolList[7].pooledObjects[i].gameObject.SetActive(false);
                }
                break;
            case 9:
                for (int i = 0; i < csObjectPool.Inst.poolList[7].pooledAmount; i++)
                {
                    GameObject obj = Instantiate(csObjectPool.Inst.poolList[7].pooledObject) as GameObject;
                    csObjectPool.Inst.poolList[7].pooledObjects.Add(obj.transform);
                    csObjectPool.Inst.poolList[7].pooledObjects[i].gameObject.SetActive(false);
                }
                break;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Enemies are deployed before players. For bosses this also starts the two-second entry
        // tween whose completion calls ReadyToBattle.
        DeployEnemy();
        DeployPlayer();

        csBattleStat.Inst.GoldUpdate();

        // The map keeps scrolling until ReadyToBattle stops MapMove when the fight begins.
        csMapManager.Inst.StartCoroutine("MapMove");

        if (csData.Inst.IsSFXMute)
        {
            csSoundManager.Inst.StopSound();
        }
        // Only the indicator needs moving here. Panels take their downward positions in
        // CreatePanel and BlockArrange.
        if (csData.Inst.IsDownward)
        {
            // The downward layout moves the tap indicator to the bottom slot, matching
            // downwardPanelVecs[0].
            tappedPanel.transform.localPosition = Vector3.up * -252;
        }
        
        System.GC.Collect();
    }

    /// <summary>
    /// Creates player units from saved data. Each unit gets its class animation, a weapon prefab in
    /// its right hand and stats loaded by character number. The unit's attack is added to
    /// csBattleStat's totalAtkOfChara, and NumOfPlayer is raised once per unit.
    /// </summary>
    void DeployPlayer()
    {
        // Endless special 9 fields one character only. It scans character numbers 1 to MaxChar,
        // takes the first one whose TRUE_ID value is 1 and whose CLASS value is -1, and puts it at
        // grid slot 4.
        if (csData.Inst.Special == 9)
        {
            for (int i = 1; i <= csData.Inst.MaxChar; i++)
            {
                int id = csData.Inst.GetInt(csWords.TRUE_ID + i);
                if (id == 1)
                {
                    int job = csData.Inst.GetInt(csWords.CLASS + i);
                    if (job == -1)
                    {
                        csBattleStat.Inst.NumOfPlayer++;

                        int weaponSprite = csData.Inst.GetInt(csWords.WEAPON_SPRITE + i);

                        GameObject playerObj = Instantiate(Resources.Load("Unit/p")) as GameObject;
                        Transform playerTf = playerObj.transform;
                        playerTf.localPosition = csGrid.Inst.GridVecs[4];

                        csUnit playerSc = playerTf.GetComponent<csUnit>();
                        players.Add(playerSc);

                        csGrid.Inst.GridUnits[4] = playerSc;

                        playerSc.TkAnim.Play(job + csWords.ani);
                        playerSc.loc = 4;

                        GameObject weaponObj = Instantiate(Resources.Load("Weapon/w_" + weaponSprite)) as GameObject;
                        Transform weaponTf = weaponObj.transform;
                        weaponTf.parent = playerSc.GetRightHand();
                        weaponTf.localPosition = Vector3.zero;

                        playerSc.classID = job;
                        playerSc.GetStatSc().SetStat(i);

                        csBattleStat.Inst.totalAtkOfChara += playerSc.GetStatSc().ATK;
                        // The break stops the scan after the first match, so at most one player is
                        // placed in special 9.
                        break;
                    }
                }
            }
        }
        else
        {
            // Each location index i doubles as a grid slot, and the LOCATION value stored for it
            // is a character number, with 0 or less meaning empty. For example, if LOCATION+2
            // holds 3, character 3 is placed at grid slot 2 and loads stats for character 3.
            for (int i = 0; i < csData.Inst.Locs.Length; i++)
            {
                int player = csData.Inst.GetInt(csWords.LOCATION + i);
                if (player > 0)
                {
                    csBattleStat.Inst.NumOfPlayer++;
                    int job = csData.Inst.GetInt(csWords.CLASS + player);
                    int weaponSprite = csData.Inst.GetInt(csWords.WEAPON_SPRITE + player);

                    GameObject playerObj = Instantiate(Resources.Load("Unit/p")) as GameObject;
                    Transform playerTf = playerObj.transform;
                    playerTf.localPosition = csGrid.Inst.GridVecs[i];

                    csUnit playerSc = playerTf.GetComponent<csUnit>();
                    players.Add(playerSc);
                    csGrid.Inst.GridUnits[i] = playerSc;

                    playerSc.TkAnim.Play(job + csWords.ani);
                    playerSc.loc = i;

                    GameObject weaponObj = Instantiate(Resources.Load("Weapon/w_" + weaponSprite)) as GameObject;
                    Transform weaponTf = weaponObj.transform;
                    weaponTf.parent = playerSc.GetRightHand();
                    weaponTf.localPosition = Vector3.zero;

                    playerSc.classID = job;
                    playerSc.GetStatSc().SetStat(player);

                    csBattleStat.Inst.totalAtkOfChara += playerSc.GetStatSc().ATK;
                }
            }
        }
    }

    /// <summary>
    /// Spawns the enemies for the current wave and registers each with NumOfEnemy. For specials 8
    /// and up it adds six monsters; otherwise it adds one boss, tweens it into place and then calls
    /// ReadyToBattle.
    /// </summary>
    public void DeployEnemy()
    {
        if (csData.Inst.Special >= 8)
        {
            // Enemies take the six grid slots right after the player slots. When Locs has six
            // entries these are slots 6 to 11, the range EnemyAttack scans.
            for (int i = csData.Inst.Locs.Length; i < (csData.Inst.Locs.Length + 6); i++)
            {
                Transform enemyTf = csObjectPool.Inst.GetObj(7);
                // Each monster starts 10 units right of its slot. No tween is started here.
                enemyTf.localPosition = csGrid.Inst.GridVecs[i] + Vector3.right * 10F;
                enemyTf.gameObject.SetActive(true);
                // The sprite and status row wrap every 330 monsters, while monsterNum itself keeps
                // growing. For example, monsterNum 335 gives id 5 and animation "1005" plus
                // csWords.ani.
                int monsterId = monsterNum % 330;
                csUnit enemySc = enemyTf.GetComponent<csUnit>();
                enemySc.TkAnim.Play((monsterId + 1000) + csWords.ani);
                enemySc.loc = i;
                // Base numbers come from enemy row 0 and grow with monsterNum: +30 hp, +2 atk, +1
                // def and +1 gold per step. Status effects come from the wrapped row. For example,
                // monsterNum 12 gives hp = base + 360 and atk = base + 24.
                string[] enemyStat = csData.Inst.GetEnemyStat(0);
                string[] eachEnemyStat = csData.Inst.GetEnemyStat(monsterId);
                int hp = int.Parse(enemyStat[0]) + monsterNum * 30;
                int atk = int.Parse(enemyStat[1]) + monsterNum * 2;
                int def = int.Parse(enemyStat[2]) + monsterNum;
                int lck = int.Parse(enemyStat[3]);
                int gold = int.Parse(enemyStat[4]) + monsterNum;

                int sleep = int.Parse(eachEnemyStat[5]);
                int paral = int.Parse(eachEnemyStat[6]);
                int berser = int.Parse(eachEnemyStat[7]);
                float addDmg = float.Parse(eachEnemyStat[8]);
                float cri = float.Parse(eachEnemyStat[9]);
                float heal = float.Parse(eachEnemyStat[10]);
                float poison = float.Parse(eachEnemyStat[11]);
                float bleed = float.Parse(eachEnemyStat[12]);
                int douAtk = int.Parse(eachEnemyStat[13]);
                int rowAtk = int.Parse(eachEnemyStat[14]);
                int colAtk = int.Parse(eachEnemyStat[15]);
                int ignoreAtk = int.Parse(eachEnemyStat[16]);
                int cloak = int.Parse(eachEnemyStat[17]);
                int armorBreak = int.Parse(eachEnemyStat[18]);
                int weaken = int.Parse(eachEnemyStat[19]);
                int pierce = int.Parse(eachEnemyStat[20]);
                int silence = int.Parse(eachEnemyStat[21]);

                csStat enemyStatSc = enemySc.GetStatSc();
                enemyStatSc.SetStat(
                    hp, atk, def, lck, gold,
                    sleep, paral, berser, addDmg,
                    cri, heal, poison, bleed, douAtk,
                    rowAtk, colAtk, ignoreAtk,
                    cloak, armorBreak, weaken, pierce, silence);

                enemySc.UpdateHP();
                csBattleStat.Inst.NumOfEnemy++;
                // Bumping the counter inside the loop gives each of the six monsters in a wave its
                // own id and scaling.
                monsterNum++;
            }
        }
        else
        {
            // The boss comes from pool 3, starts 10 units right of slot 8 and is placed in
            // GridUnits[8] before its stats are set.
            Transform boss = csObjectPool.Inst.GetObj(3);
            boss.localPosition = csGrid.Inst.GridVecs[8] + Vector3.right * 10F;
            boss.gameObject.SetActive(true);
            bossSc = boss.GetComponent<csUnit>();
            // Special 5 opens on its "_0" frame set, which RespawnEnemy alternates with "_1".
            // Special 6 uses its own set with the sprite drawn at double scale. Any other special
            // plays 3000 + Special.
            if (csData.Inst.Special == 5)
            {
                bossSc.TkAnim.Play("3005_0" + csWords.ani);
            }
            else if (csData.Inst.Special == 6)
            {
                bossSc.TkAnim.Play((csData.Inst.Special + 3000) + csWords.ani);
                tk2dSprite spr = boss.GetComponentInChildren<tk2dSprite>();
                spr.scale = Vector3.one * 2;
            }
            else
            {
                bossSc.TkAnim.Play((csData.Inst.Special + 3000) + csWords.ani);
            }
            csGrid.Inst.GridUnits[8] = bossSc;
            bossSc.loc = 8;


            // Special boss stats are indexed from 0, so special N reads row N - 1.
            string[] eachStats = csData.Inst.GetSpecialBossStat(csData.Inst.Special - 1);
            int hp = int.Parse(eachStats[0]);
            int atk = int.Parse(eachStats[1]);
            int def = int.Parse(eachStats[2]);
            int lck = int.Parse(eachStats[3]);
            int gold = int.Parse(eachStats[4]);

            int sleep = int.Parse(eachStats[5]);
            int paral = int.Parse(eachStats[6]);
            int berser = int.Parse(eachStats[7]);
            float addDmg = float.Parse(eachStats[8]);
            float cri = float.Parse(eachStats[9]);
            float heal = float.Parse(eachStats[10]);
            float poison = float.Parse(eachStats[11]);
            float bleed = float.Parse(eachStats[12]);
            int douAtk = int.Parse(eachStats[13]);
            int rowAtk = int.Parse(eachStats[14]);
            int colAtk = int.Parse(eachStats[15]);
            int ignoreAtk = int.Parse(eachStats[16]);

            csStat enemyStatSc = bossSc.GetStatSc();
            enemyStatSc.SetStat(
                hp, atk, def, gold, lck,
                sleep, paral, berser, addDmg,
                cri, heal, poison, bleed, douAtk,
                rowAtk, colAtk, ignoreAtk);

            bossSc.UpdateHP();
            csBattleStat.Inst.NumOfEnemy++;
            // ReadyToBattle runs when the two-second move onto slot 8 completes, so panels and the
            // timer only start once the boss has arrived.
            LeanTween.move(boss.gameObject, csGrid.Inst.GridVecs[8], 2F).setEase(csBattleStat.Inst.easeMoveType).
                setOnComplete(ReadyToBattle);
        }
    }

    /// <summary>
    /// Brings the boss back for another phase after a win. It reactivates the object, flickers
    /// between two frame sets over 1.2 seconds of scaled time, puts it back in slot 8 and sets
    /// boosted stats. Afterwards it raises NumOfEnemy, returns to FIGHT and restarts TimeCal, which
    /// MoveForward stopped.
    /// </summary>
    IEnumerator RespawnEnemy()
    {
        switch (csData.Inst.Special)
        {
            case 5:
                bossSc.gameObject.SetActive(true);
                yield return new WaitForSeconds(0.5F);

                bossSc.TkAnim.Play("3005_1" + csWords.ani);
                yield return new WaitForSeconds(0.3F);
                bossSc.TkAnim.Play("3005_0" + csWords.ani);
                yield return new WaitForSeconds(0.2F);
                bossSc.TkAnim.Play("3005_1" + csWords.ani);
                yield return new WaitForSeconds(0.1F);
                bossSc.TkAnim.Play("3005_0" + csWords.ani);
                yield return new WaitForSeconds(0.1F);
                bossSc.TkAnim.Play("3005_1" + csWords.ani);

                csGrid.Inst.GridUnits[8] = bossSc;

                string[] eachStats = csData.Inst.GetSpecialBossStat(csData.Inst.Special - 1);
                // The second phase of special 5 has triple the base hp and triple the gold. All
                // other stats match the first phase.
                int hp = int.Parse(eachStats[0]) * 3;
                int atk = int.Parse(eachStats[1]);
                int def = int.Parse(eachStats[2]);
                int lck = int.Parse(eachStats[3]);
                int gold = int.Parse(eachStats[4]) * 3;

                int sleep = int.Parse(eachStats[5]);
                int paral = int.Parse(eachStats[6]);
                int berser = int.Parse(eachStats[7]);
                float addDmg = float.Parse(eachStats[8]);
                float cri = float.Parse(eachStats[9]);
                float heal = float.Parse(eachStats[10]);
                float poison = float.Parse(eachStats[11]);
                float bleed = float.Parse(eachStats[12]);
                int douAtk = int.Parse(eachStats[13]);
                int rowAtk = int.Parse(eachStats[14]);
                int colAtk = int.Parse(eachStats[15]);
                int ignoreAtk = int.Parse(eachStats[16]);

                csStat enemyStatSc = bossSc.GetStatSc();
                enemyStatSc.SetStat(
                    hp, atk, def, gold, lck,
                    sleep, paral, berser, addDmg,
                    cri, heal, poison, bleed, douAtk,
                    rowAtk, colAtk, ignoreAtk);
                break;
            // Special 6 has two extra phases. At vicNum 1 it uses the "3006" frames with double hp
            // and gold; otherwise, meaning vicNum 2 given MoveForward's check, it uses "3006_1"
            // with triple hp and gold. The locals declared under case 5 are reused here, because
            // all switch sections share one scope.
            case 6:
                if (vicNum == 1)
                {
                    bossSc.gameObject.SetActive(true);
                    yield return new WaitForSeconds(0.5F);
                    
                    bossSc.TkAnim.Play("3006_0" + csWords.ani);
                    yield return new WaitForSeconds(0.3F);
                    bossSc.TkAnim.Play("3006" + csWords.ani);
                    yield return new WaitForSeconds(0.2F);
                    bossSc.TkAnim.Play("3006_0" + csWords.ani);
                    yield return new WaitForSeconds(0.1F);
                    bossSc.TkAnim.Play("3006" + csWords.ani);
                    yield return new WaitForSeconds(0.1F);
                    bossSc.TkAnim.Play("3006_0" + csWords.ani);
                    
                    csGrid.Inst.GridUnits[8] = bossSc;

                    eachStats = csData.Inst.GetSpecialBossStat(csData.Inst.Special - 1);
                    hp = int.Parse(eachStats[0]) *2;
                    gold = int.Parse(eachStats[4]) *2;
                }
                else
                {
                    bossSc.gameObject.SetActive(true);
                    yield return new WaitForSeconds(0.5F);
                    
                    bossSc.TkAnim.Play("3006_1" + csWords.ani);
                    yield return new WaitForSeconds(0.3F);
                    bossSc.TkAnim.Play("3006_0" + csWords.ani);
                    yield return new WaitForSeconds(0.2F);
                    bossSc.TkAnim.Play("3006_1" + csWords.ani);
                    yield return new WaitForSeconds(0.1F);
                    bossSc.TkAnim.Play("3006_0" + csWords.ani);
                    yield return new WaitForSeconds(0.1F);
                    bossSc.TkAnim.Play("3006_1" + csWords.ani);

                    csGrid.Inst.GridUnits[8] = bossSc;

                    eachStats = csData.Inst.GetSpecialBossStat(csData.Inst.Special - 1);
                    hp = int.Parse(eachStats[0]) * 3;
                    gold = int.Parse(eachStats[4]) * 3;
                }
                atk = int.Parse(eachStats[1]);
                def = int.Parse(eachStats[2]);
                lck = int.Parse(eachStats[3]);

                sleep = int.Parse(eachStats[5]);
                paral = int.Parse(eachStats[6]);
                berser = int.Parse(eachStats[7]);
                addDmg = float.Parse(eachStats[8]);
                cri = float.Parse(eachStats[9]);
                heal = float.Parse(eachStats[10]);
                poison = float.Parse(eachStats[11]);
                bleed = float.Parse(eachStats[12]);
                douAtk = int.Parse(eachStats[13]);
                rowAtk = int.Parse(eachStats[14]);
                colAtk = int.Parse(eachStats[15]);
                ignoreAtk = int.Parse(eachStats[16]);

                enemyStatSc = bossSc.GetStatSc();
                enemyStatSc.SetStat(
                    hp, atk, def, gold, lck,
                    sleep, paral, berser, addDmg,
                    cri, heal, poison, bleed, douAtk,
                    rowAtk, colAtk, ignoreAtk);
                break;
        }
        bossSc.UpdateHP();
        csBattleStat.Inst.NumOfEnemy++;
        csBattleStat.Inst.gState = csBattleStat.GAME_STATE.FIGHT;
        csGaugeManager.Inst.StartCoroutine("TimeCal");
    }

    /// <summary>
    /// Set by Quit and read in the next Update, so a pause can be requested from a button as well
    /// as from the escape key.
    /// </summary>
    bool quit;

    public void Quit()
    {
        quit = true;
    }

    /// <summary>
    /// Once the game state is OVER, input and pause handling stop. Every other state falls through
    /// to the pause check and then to touch handling.
    /// </summary>
    void Update()
    {
        switch (csBattleStat.Inst.gState)
        {
            case csBattleStat.GAME_STATE.BEFORE: break;
            case csBattleStat.GAME_STATE.FIGHT: break;
            case csBattleStat.GAME_STATE.WIN: break;
            case csBattleStat.GAME_STATE.DRAW: break;
            case csBattleStat.GAME_STATE.OVER: return;
            case csBattleStat.GAME_STATE.MOVE: break;
        }
        if (Input.GetKeyDown("escape") || quit)
        {
            quit = false;
            // Pausing sets timeScale near zero, not to zero. The check below then skips touch
            // input, and the WaitForSeconds coroutines stall until ResumeBtn or another button
            // puts it back to 1.
            Time.timeScale = 0.000000001F;

            pauseBox.SetActive(true);
        }
        if (Time.timeScale < 0.5F)
        {
            return;
        }
        TouchBlock();
    }

    /// <summary>
    /// Turns the first touch of a frame into a block choice. Touches while moving between waves,
    /// touches after the first finger, and touches that are not new are ignored.
    /// </summary>
    void TouchBlock()
    {
        if (csBattleStat.Inst.gState == csBattleStat.GAME_STATE.MOVE)
        {
            return;
        }
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Vector2 vp = Camera.main.ScreenToViewportPoint(Input.GetTouch(0).position);
                // The top 30 percent of the screen is left for other controls. Below it, the left
                // half means LEFT and the right half means RIGHT. For example, a touch at viewport
                // (0.3, 0.5) becomes LEFT.
                if (vp.y > 0.7F)
                    return;
                if (vp.x < 0.5F)
                    ExecuteBlock(csPanel.BLOCKLOC.LEFT);
                else
                    ExecuteBlock(csPanel.BLOCKLOC.RIGHT);
            }
        }
    }

    /// <summary>
    /// Starts the fight for a wave. It fills any empty panel slots, freezes the animations of units
    /// in grid slots 0 to 5, starts the gauge timer, stops the map scroll and switches to FIGHT.
    /// The isReady check makes a second call do nothing until the flag is cleared.
    /// </summary>
    public void ReadyToBattle()
    {
        if (isReady) return;
        isReady = true;

        for (int i = 0; i < panelScs.Length; i++)
        {
            if (!panelScs[i])
            {
                // TurnUpdate is called once for each panel created here, before it is created.
                csBattleStat.Inst.TurnUpdate();
                csPanel csp;
                CreatePanel(i, out csp);
                panelScs[i] = csp;
            }
        }
        for (int i = 0; i < 6; i++)
        {
            if (csGrid.Inst.GridUnits[i])
            {
                csGrid.Inst.GridUnits[i].TkAnim.Stop();
            }
        }
        csGaugeManager.Inst.StartCoroutine("TimeCal");
        csMapManager.Inst.StopCoroutine("MapMove");
        csBattleStat.Inst.gState = csBattleStat.GAME_STATE.FIGHT;
    }

    /// <summary>
    /// Advances after a wave is cleared. It raises vicNum, shows the next wave number, switches to
    /// MOVE so taps and attacks are ignored, frees memory, and after the frame ends picks the next
    /// step.
    /// </summary>
    IEnumerator MoveForward()
    {
        vicNum++;
        waveLbl.text = (vicNum + 1).ToString();
        csBattleStat.Inst.gState = csBattleStat.GAME_STATE.MOVE;

        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        
        yield return new WaitForEndOfFrame();
        // Specials 8 and up redeploy six new monsters and clear isReady, so they never reach
        // MoveForward2 from here. Special 5 respawns once, at vicNum 1. Special 6 respawns at
        // vicNum 1 and 2, so its third win (vicNum 3) ends the run. Every other special ends after
        // its first win.
        if (csData.Inst.Special >= 8)
        {
            csGaugeManager.Inst.StopCoroutine("TimeCal");
            DeployEnemy();
            isReady = false;
        }
        else if (csData.Inst.Special == 5 && vicNum == 1)
        {
            csGaugeManager.Inst.StopCoroutine("TimeCal");
            StartCoroutine("RespawnEnemy");
        }
        else if (csData.Inst.Special == 6 && vicNum < 3)
        {
            csGaugeManager.Inst.StopCoroutine("TimeCal");
            StartCoroutine("RespawnEnemy");
        }
        else
        {
            MoveForward2();
        }
    }
    /// <summary>
    /// Ends the run as a victory: it rolls loot, shows it and credits it to saved data. It also
    /// raises SPECIAL_CLEAR to this special's number, but only if the stored value is lower, so the
    /// highest special cleared is kept.
    /// </summary>
    void MoveForward2()
    {
        victory = true;
        csBattleStat.Inst.ShowResult("Victory");
        CreateTreasure();
        DisplayTreasure();

        if (csData.Inst.GetInt(csWords.SPECIAL_CLEAR) < csData.Inst.Special)
        {
            csData.Inst.Set(csWords.SPECIAL_CLEAR, csData.Inst.Special);
        }
    }

    /// <summary>
    /// Writes every loot entry into the display slots with one shared index, in the order gold,
    /// runes, jewels, rings, necklaces and potions, and adds each entry to saved data. For example,
    /// 2 gold drops and 1 rune use slots 0, 1 and 2.
    /// </summary>
    public void DisplayTreasure()
    {
        int i = 0;
        for (int k = 0; k < golds.size; k++)
        {
            treasureSprs[i].spriteName = "gold";
            treasureLbls[i].text = goldQuant[k].ToString();
            // Gold goes into csData.Inst.Gold right away, but is only written to the GOLD key
            // after every list has been walked.
            csData.Inst.Gold += goldQuant[k];
            i++;
        }
        
        for (int j = 0; j < runes.size; j++)
        {
            treasureSprs[i].spriteName = "misc" + runes[j];
            treasureLbls[i].text = runeQuant[j].ToString();
            // Runes (types 0 to 8) and jewels (ids 9 to 18) share the MISC_QUANT key space. A rune
            // adds its rolled quantity and a jewel adds one.
            int miscQuant = csData.Inst.GetInt(csWords.MISC_QUANT + runes[j]);
            miscQuant += runeQuant[j];
            csData.Inst.Set(csWords.MISC_QUANT + runes[j], miscQuant);
            
            i++;
        }

        for (int j = 0; j < jewels.size; j++)
        {
            treasureSprs[i].spriteName = "misc" + jewels[j];
            treasureLbls[i].text = "1";
            int miscQuant = csData.Inst.GetInt(csWords.MISC_QUANT + jewels[j]);
            miscQuant += 1;
            csData.Inst.Set(csWords.MISC_QUANT + jewels[j], miscQuant);
            
            i++;
        }

        for (int j = 0; j < rings.size; j++)
        {
            // Sprite names use the item id minus one, while the saved count uses the id itself.
            // For example, ring id 4 shows sprite "ring3" and raises RING_QUANT+4. Necklaces and
            // potions follow the same rule.
            treasureSprs[i].spriteName = "ring" + (rings[j]-1);
            treasureLbls[i].text = "1";
            int ringQuant = csData.Inst.GetInt(csWords.RING_QUANT + rings[j]);
            ringQuant += 1;
            csData.Inst.Set(csWords.RING_QUANT + rings[j], ringQuant);
            
            i++;
        }
        
        for (int j = 0; j < necks.size; j++)
        {
            treasureSprs[i].spriteName = "neck" + (necks[j]-1);
            treasureLbls[i].text = "1";
            int neckQuant=csData.Inst.GetInt(csWords.NECK_QUANT+necks[j]);
            neckQuant+=1;
            csData.Inst.Set(csWords.NECK_QUANT + necks[j], neckQuant);

            i++;
        }
        
        for (int j = 0; j < potis.size; j++)
        {
            treasureSprs[i].spriteName = "poti" + (potis[j]-1);
            treasureLbls[i].text = "1";
            int potiQuant=csData.Inst.GetInt(csWords.POTI_QUANT+potis[j]);
            potiQuant+=1;
            csData.Inst.Set(csWords.POTI_QUANT+potis[j],potiQuant);
            
            i++;
        }
        csData.Inst.Set(csWords.GOLD, csData.Inst.Gold);
    }

    /// <summary>
    /// Adds one equipment id to the given list: 90 percent from tier EQUIP0 and 10 percent from
    /// tier EQUIP1. The integer Random.Range excludes its upper bound, so an id lies from EQUIPn[0]
    /// to EQUIPn[1] - 1.
    /// </summary>
    void Drop2EquipItem(ref BetterList<int> intList)
    {
        float f = UnityEngine.Random.Range(0F, 1F);
        if (f < 0.9)
        {
            intList.Add(
                UnityEngine.Random.Range(csData.Inst.EQUIP0[0], csData.Inst.EQUIP0[1]));
        }
        else
        {
            intList.Add(
                UnityEngine.Random.Range(csData.Inst.EQUIP1[0], csData.Inst.EQUIP1[1]));
        }
    }
    /// <summary>
    /// Three tiers: 70 percent EQUIP0, 20 percent EQUIP1 and 10 percent EQUIP2.
    /// </summary>
    void Drop3EquipItem(ref BetterList<int> intList)
    {
        float f = UnityEngine.Random.Range(0F, 1F);
        if (f < 0.7)
        {
            intList.Add(
                UnityEngine.Random.Range(csData.Inst.EQUIP0[0], csData.Inst.EQUIP0[1]));
        }
        else if (f < 0.9)
        {
            intList.Add(
                UnityEngine.Random.Range(csData.Inst.EQUIP1[0], csData.Inst.EQUIP1[1]));
        }
        else
        {
            intList.Add(
                UnityEngine.Random.Range(csData.Inst.EQUIP2[0], csData.Inst.EQUIP2[1]));
        }
    }
    /// <summary>
    /// Four tiers from cumulative cuts: 45.1 percent EQUIP0, 31.6 percent EQUIP1, 18.3 percent
    /// EQUIP2 and 5 percent EQUIP3.
    /// </summary>
    void Drop4EquipItem(ref BetterList<int> intList)
    {
        float f = UnityEngine.Random.Range(0F, 1F);
        if (f < 0.451)
        {
            intList.Add(
                UnityEngine.Random.Range(csData.Inst.EQUIP0[0], csData.Inst.EQUIP0[1]));
        }
        else if (f < 0.767)
        {
            intList.Add(
                UnityEngine.Random.Range(csData.Inst.EQUIP1[0], csData.Inst.EQUIP1[1]));
        }
        else if (f < 0.95)
        {
            intList.Add(
                UnityEngine.Random.Range(csData.Inst.EQUIP2[0], csData.Inst.EQUIP2[1]));
        }
        else
        {
            intList.Add(
                UnityEngine.Random.Range(csData.Inst.EQUIP3[0], csData.Inst.EQUIP3[1]));
        }
    }
    /// <summary>
    /// Five tiers: 39 percent EQUIP0, 29.5 percent EQUIP1, 20 percent EQUIP2, 10.5 percent EQUIP3
    /// and 1 percent EQUIP4.
    /// </summary>
    void Drop5EquipItem(ref BetterList<int> intList)
    {
        float f = UnityEngine.Random.Range(0F, 1F);
        if (f < 0.39)
        {
            intList.Add(
                UnityEngine.Random.Range(csData.Inst.EQUIP0[0], csData.Inst.EQUIP0[1]));
        }
        else if (f < 0.685)
        {
            intList.Add(
                UnityEngine.Random.Range(csData.Inst.EQUIP1[0], csData.Inst.EQUIP1[1]));
        }
        else if (f < 0.885)
        {
            intList.Add(
                UnityEngine.Random.Range(csData.Inst.EQUIP2[0], csData.Inst.EQUIP2[1]));
        }
        else if (f < 0.99)
        {
            intList.Add(
                UnityEngine.Random.Range(csData.Inst.EQUIP3[0], csData.Inst.EQUIP3[1]));
        }
        else
        {
            intList.Add(
                UnityEngine.Random.Range(csData.Inst.EQUIP4[0], csData.Inst.EQUIP4[1]));
        }
    }
    /// <summary>
    /// Six tiers: 33 percent EQUIP0, 26 percent EQUIP1, 19.7 percent EQUIP2, 13.4 percent EQUIP3,
    /// 7.1 percent EQUIP4 and 0.8 percent EQUIP5.
    /// </summary>
    void Drop6EquipItem(ref BetterList<int> intList)
    {
        float f = UnityEngine.Random.Range(0F, 1F);
        if (f < 0.33)
        {
            intList.Add(
                UnityEngine.Random.Range(csData.Inst.EQUIP0[0], csData.Inst.EQUIP0[1]));
        }
        else if (f < 0.59)
        {
            intList.Add(
                UnityEngine.Random.Range(csData.Inst.EQUIP1[0], csData.Inst.EQUIP1[1]));
        }
        else if (f < 0.787)
        {
            intList.Add(
                UnityEngine.Random.Range(csData.Inst.EQUIP2[0], csData.Inst.EQUIP2[1]));
        }
        else if (f < 0.921)
        {
            intList.Add(
                UnityEngine.Random.Range(csData.Inst.EQUIP3[0], csData.Inst.EQUIP3[1]));
        }
        else if (f < 0.992)
        {
            intList.Add(
                UnityEngine.Random.Range(csData.Inst.EQUIP4[0], csData.Inst.EQUIP4[1]));
        }
        else
        {
            intList.Add(
                UnityEngine.Random.Range(csData.Inst.EQUIP5[0], csData.Inst.EQUIP5[1]));
        }
    }
    /// <summary>
    /// Adds six loot rolls to the lists. Each roll gives nothing 30 percent of the time, equipment
    /// 10 percent, gold 30 percent and runes 30 percent. Specials with no case here, such as 7 or
    /// 8, add nothing. The lists are never cleared here, so a second call adds to the first.
    /// </summary>
    public void CreateTreasure()
    {
        switch (csData.Inst.Special)
        {
            case 1:
                for (int i = 0; i < 6; i++)
                {
                    float f = UnityEngine.Random.Range(0F, 1F);
                    if (f < 0.3F)//no drop
                    {
                        continue;
                    }
                    else if (f < 0.4F)//equip drop
                    {
                        // In special 1, 5 percent of equipment rolls become a jewel instead.
                        // Otherwise the item is a ring (50 percent), necklace (25 percent) or
                        // potion (25 percent). For example, a ring comes from a roll 0.1 × 0.95 ×
                        // 0.5 = 4.75 percent of the time.
                        f = UnityEngine.Random.Range(0F, 1F);
                        if (f < 0.95F)
                        {
                            f = UnityEngine.Random.Range(0F, 1F);
                            if (f < 0.5F)
                            {
                                Drop2EquipItem(ref rings);
                            }
                            else if (f < 0.75F)
                            {
                                Drop2EquipItem(ref necks);
                            }
                            else
                            {
                                Drop2EquipItem(ref potis);
                            }
                        }
                        else
                        {
                            // The integer Random.Range excludes 19, so jewel ids run from 9 to 18.
                            int jewel = UnityEngine.Random.Range(9, 19);
                            jewels.Add(jewel);
                        }
                    }
                    else if (f < 0.7F)//gold
                    {
                        golds.Add(-1);
                        // Gold lies between 580 and 1169, since the upper bound is excluded.
                        goldQuant.Add(UnityEngine.Random.Range(580, 1170));
                    }
                    else//misc item drop
                    {
                        runes.Add(GetRuneType());
                        // Rune count is 3 more than GetItemQuant, giving 8, 9 or 10.
                        runeQuant.Add(GetItemQuant()+3);
                    }
                }
                break;
            case 2:
                for (int i = 0; i < 6; i++)
                {
                    float f = UnityEngine.Random.Range(0F, 1F);
                    if (f < 0.3F)//no drop
                    {
                        continue;
                    }
                    else if (f < 0.4F)//equip drop
                    {
                        // Special 2 raises the jewel share to 7 percent, uses the four-tier
                        // equipment table, pays 1080 to 2169 gold and gives 9 to 11 runes per rune
                        // drop.
                        f = UnityEngine.Random.Range(0F, 1F);
                        if (f < 0.93F)
                        {
                            f = UnityEngine.Random.Range(0F, 1F);
                            if (f < 0.5F)
                            {
                                Drop4EquipItem(ref rings);
                            }
                            else if (f < 0.75F)
                            {
                                Drop4EquipItem(ref necks);
                            }
                            else
                            {
                                Drop4EquipItem(ref potis);
                            }
                        }
                        else
                        {
                            int jewel = UnityEngine.Random.Range(9, 19);
                            jewels.Add(jewel);
                        }
                    }
                    else if (f < 0.7F)//gold
                    {
                        golds.Add(-1);
                        goldQuant.Add(UnityEngine.Random.Range(1080, 2170));
                    }
                    else//misc item drop
                    {
                        runes.Add(GetRuneType());
                        runeQuant.Add(GetItemQuant()+4);
                    }
                }
                break;
            case 3:
                for (int i = 0; i < 6; i++)
                {
                    float f = UnityEngine.Random.Range(0F, 1F);
                    if (f < 0.3F)//no drop
                    {
                        continue;
                    }
                    else if (f < 0.4F)//equip drop
                    {
                        // Special 3 gives jewels 9 percent of the time and uses the five-tier
                        // table, with 1530 to 3069 gold.
                        f = UnityEngine.Random.Range(0F, 1F);
                        if (f < 0.91F)
                        {
                            f = UnityEngine.Random.Range(0F, 1F);
                            if (f < 0.5F)
                            {
                                Drop5EquipItem(ref rings);
                            }
                            else if (f < 0.75F)
                            {
                                Drop5EquipItem(ref necks);
                            }
                            else
                            {
                                Drop5EquipItem(ref potis);
                            }
                        }
                        else
                        {
                            int jewel = UnityEngine.Random.Range(9, 19);
                            jewels.Add(jewel);
                        }
                    }
                    else if (f < 0.7F)//gold
                    {
                        golds.Add(-1);
                        goldQuant.Add(UnityEngine.Random.Range(1530, 3070));
                    }
                    else//misc item drop
                    {
                        runes.Add(GetRuneType());
                        runeQuant.Add(GetItemQuant()+3);
                    }
                }
                break;
            
            case 4:
                for (int i = 0; i < 6; i++)
                {
                    float f = UnityEngine.Random.Range(0F, 1F);
                    if (f < 0.3F)//no drop
                    {
                        continue;
                    }
                    else if (f < 0.4F)//equip drop
                    {
                        // Specials 4, 5 and 6 share the same table: 10 percent jewels, the
                        // five-tier equipment roll and 1780 to 3569 gold.
                        f = UnityEngine.Random.Range(0F, 1F);
                        if (f < 0.9F)
                        {
                            f = UnityEngine.Random.Range(0F, 1F);
                            if (f < 0.5F)
                            {
                                Drop5EquipItem(ref rings);
                            }
                            else if (f < 0.75F)
                            {
                                Drop5EquipItem(ref necks);
                            }
                            else
                            {
                                Drop5EquipItem(ref potis);
                            }
                        }
                        else
                        {
                            int jewel = UnityEngine.Random.Range(9, 19);
                            jewels.Add(jewel);
                        }
                    }
                    else if (f < 0.7F)//gold
                    {
                        golds.Add(-1);
                        goldQuant.Add(UnityEngine.Random.Range(1780, 3570));
                    }
                    else//misc item drop
                    {
                        runes.Add(GetRuneType());
                        runeQuant.Add(GetItemQuant()+3);
                    }
                }
                break;
            
            case 5:
                for (int i = 0; i < 6; i++)
                {
                    float f = UnityEngine.Random.Range(0F, 1F);
                    if (f < 0.3F)//no drop
                    {
                        continue;
                    }
                    else if (f < 0.4F)//equip drop
                    {
                        f = UnityEngine.Random.Range(0F, 1F);
                        if (f < 0.9F)
                        {
                            f = UnityEngine.Random.Range(0F, 1F);
                            if (f < 0.5F)
                            {
                                Drop5EquipItem(ref rings);
                            }
                            else if (f < 0.75F)
                            {
                                Drop5EquipItem(ref necks);
                            }
                            else
                            {
                                Drop5EquipItem(ref potis);
                            }
                        }
                        else
                        {
                            int jewel = UnityEngine.Random.Range(9, 19);
                            jewels.Add(jewel);
                        }
                    }
                    else if (f < 0.7F)//gold
                    {
                        golds.Add(-1);
                        goldQuant.Add(UnityEngine.Random.Range(1780, 3570));
                    }
                    else//misc item drop
                    {
                        runes.Add(GetRuneType());
                        runeQuant.Add(GetItemQuant()+3);
                    }
                }
                break;
            case 6:
                for (int i = 0; i < 6; i++)
                {
                    float f = UnityEngine.Random.Range(0F, 1F);
                    if (f < 0.3F)//no drop
                    {
                        continue;
                    }
                    else if (f < 0.4F)//equip drop
                    {
                        f = UnityEngine.Random.Range(0F, 1F);
                        if (f < 0.9F)
                        {
                            f = UnityEngine.Random.Range(0F, 1F);
                            if (f < 0.5F)
                            {
                                Drop5EquipItem(ref rings);
                            }
                            else if (f < 0.75F)
                            {
                                Drop5EquipItem(ref necks);
                            }
                            else
                            {
                                Drop5EquipItem(ref potis);
                            }
                        }
                        else
                        {
                            int jewel = UnityEngine.Random.Range(9, 19);
                            jewels.Add(jewel);
                        }
                    }
                    else if (f < 0.7F)//gold
                    {
                        golds.Add(-1);
                        goldQuant.Add(UnityEngine.Random.Range(1780, 3570));
                    }
                    else//misc item drop
                    {
                        runes.Add(GetRuneType());
                        runeQuant.Add(GetItemQuant()+3);
                    }
                }
                break;
            // Endless loot depends on vicNum. Below 10 it uses the two-tier roll, below 15 the
            // three-tier, below 20 the four-tier, below 25 the five-tier, and from 25 on the
            // six-tier. No jewels drop, and runes come in 5 to 7.
            case 9://endless
                if (vicNum < 5)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        float f = UnityEngine.Random.Range(0F, 1F);
                        if (f < 0.3F)//no drop
                        {
                            continue;
                        }
                        else if (f < 0.4F)//equip drop
                        {
                            f = UnityEngine.Random.Range(0F, 1F);
                            if (f < 0.5F)
                            {
                                Drop2EquipItem(ref rings);
                            }
                            else if (f < 0.75F)
                            {
                                Drop2EquipItem(ref necks);
                            }
                            else
                            {
                                Drop2EquipItem(ref potis);
                            }
                        }
                        else if (f < 0.7F)//gold
                        {
                            golds.Add(-1);
                            // Gold scales with vicNum, from 50 × vicNum up to 100 × (vicNum + 1) -
                            // 1. For example, vicNum 12 gives 600 to 1299.
                            goldQuant.Add(UnityEngine.Random.Range(50 * vicNum, 100 * (vicNum + 1)));
                        }
                        else//misc item drop
                        {
                            runes.Add(GetRuneType());
                            runeQuant.Add(GetItemQuant());
                        }
                    }
                }
                else if (vicNum < 10)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        float f = UnityEngine.Random.Range(0F, 1F);
                        if (f < 0.3F)//no drop
                        {
                            continue;
                        }
                        else if (f < 0.4F)//equip drop
                        {
                            f = UnityEngine.Random.Range(0F, 1F);
                            if (f < 0.5F)
                            {
                                Drop2EquipItem(ref rings);
                            }
                            else if (f < 0.75F)
                            {
                                Drop2EquipItem(ref necks);
                            }
                            else
                            {
                                Drop2EquipItem(ref potis);
                            }
                        }
                        else if (f < 0.7F)//gold
                        {
                            golds.Add(-1);
                            goldQuant.Add(UnityEngine.Random.Range(50 * vicNum, 100 * (vicNum + 1)));
                        }
                        else//misc item drop
                        {
                            runes.Add(GetRuneType());
                            runeQuant.Add(GetItemQuant());
                        }
                    }
                }
                else if (vicNum < 15)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        float f = UnityEngine.Random.Range(0F, 1F);
                        if (f < 0.3F)//no drop
                        {
                            continue;
                        }
                        else if (f < 0.4F)//equip drop
                        {
                            f = UnityEngine.Random.Range(0F, 1F);
                            if (f < 0.5F)
                            {
                                Drop3EquipItem(ref rings);
                            }
                            else if (f < 0.75F)
                            {
                                Drop3EquipItem(ref necks);
                            }
                            else
                            {
                                Drop3EquipItem(ref potis);
                            }
                        }
                        else if (f < 0.7F)//gold
                        {
                            golds.Add(-1);
                            goldQuant.Add(UnityEngine.Random.Range(50 * vicNum, 100 * (vicNum + 1)));
                        }
                        else//misc item drop
                        {
                            runes.Add(GetRuneType());
                            runeQuant.Add(GetItemQuant());
                        }
                    }
                }
                else if (vicNum < 20)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        float f = UnityEngine.Random.Range(0F, 1F);
                        if (f < 0.3F)//no drop
                        {
                            continue;
                        }
                        else if (f < 0.4F)//equip drop
                        {
                            f = UnityEngine.Random.Range(0F, 1F);
                            if (f < 0.5F)
                            {
                                Drop4EquipItem(ref rings);
                            }
                            else if (f < 0.75F)
                            {
                                Drop4EquipItem(ref necks);
                            }
                            else
                            {
                                Drop4EquipItem(ref potis);
                            }
                        }
                        else if (f < 0.7F)//gold
                        {
                            golds.Add(-1);
                            goldQuant.Add(UnityEngine.Random.Range(50 * vicNum, 100 * (vicNum + 1)));
                        }
                        else//misc item drop
                        {
                            runes.Add(GetRuneType());
                            runeQuant.Add(GetItemQuant());
                        }
                    }
                }
                else if (vicNum < 25)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        float f = UnityEngine.Random.Range(0F, 1F);
                        if (f < 0.3F)//no drop
                        {
                            continue;
                        }
                        else if (f < 0.4F)//equip drop
                        {
                            f = UnityEngine.Random.Range(0F, 1F);
                            if (f < 0.5F)
                            {
                                Drop5EquipItem(ref rings);
                            }
                            else if (f < 0.75F)
                            {
                                Drop5EquipItem(ref necks);
                            }
                            else
                            {
                                Drop5EquipItem(ref potis);
                            }
                        }
                        else if (f < 0.7F)//gold
                        {
                            golds.Add(-1);
                            goldQuant.Add(UnityEngine.Random.Range(50 * vicNum, 100 * (vicNum + 1)));
                        }
                        else//misc item drop
                        {
                            runes.Add(GetRuneType());
                            runeQuant.Add(GetItemQuant());
                        }
                    }
                }
                else if (vicNum >= 25)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        float f = UnityEngine.Random.Range(0F, 1F);
                        if (f < 0.3F)//no drop
                        {
                            continue;
                        }
                        else if (f < 0.4F)//equip drop
                        {
                            f = UnityEngine.Random.Range(0F, 1F);
                            if (f < 0.5F)
                            {
                                Drop6EquipItem(ref rings);
                            }
                            else if (f < 0.75F)
                            {
                                Drop6EquipItem(ref necks);
                            }
                            else
                            {
                                Drop6EquipItem(ref potis);
                            }
                        }
                        else if (f < 0.7F)//gold
                        {
                            golds.Add(-1);
                            goldQuant.Add(UnityEngine.Random.Range(50 * vicNum, 100 * (vicNum + 1)));
                        }
                        else//misc item drop
                        {
                            runes.Add(GetRuneType());
                            runeQuant.Add(GetItemQuant());
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Takes a panel from pool 0, puts it under the panel holder at slot i's position for the
    /// current layout, and returns its csPanel through csp.
    /// </summary>
    void CreatePanel(int i, out csPanel csp)
    {
        Transform panelTf = csObjectPool.Inst.GetObj(0);
        panelTf.parent=csPanelHolder.Inst.GetPanelHolderTf();
        panelTf.localPosition = csData.Inst.IsDownward ? downwardPanelVecs[i] : panelVecs[i];
        // Changing the parent keeps the world scale, so the local scale is set back to one
        // afterwards.
        panelTf.localScale = Vector3.one;
        panelTf.gameObject.SetActive(true);
        csp = panelTf.GetComponent<csPanel>();
    }

    /// <summary>
    /// Handles one tap. The turn counter rises whatever the result. The tap is compared with the
    /// front panel, player or enemy attacks start, and the queue moves on by one. This relies on
    /// panelScs already being filled by ReadyToBattle.
    /// </summary>
    void ExecuteBlock(csPanel.BLOCKLOC blockLoc)
    {
        csBattleStat.Inst.Turn++;

        csPanel csp = panelScs[0];
        if (blockLoc == csp.blockLoc)
        {
            // On a match, the streak, the turn display and the successful-tap count rise, and the
            // time limit refills to MaxLimitTime.
            csBattleStat.Inst.Highest++;
            csBattleStat.Inst.TurnUpdate();

            csBattleStat.Inst.SccssTap++;

            csSoundManager.Inst.PlaySound(0, false, 1);
            if (tappedPanel.color != Color.green)
            {
                tappedPanel.color = Color.green;
            }

            csGaugeManager.Inst.LimitTime = csData.Inst.MaxLimitTime;
            float gauge = 0;
            // The gauge update reports the new fill. At 1 or more, a skill attack fires and the
            // gauge starts again from zero.
            csGaugeManager.Inst.SkillGaugeUpdate(out gauge);
            if (gauge >= 1F)
            {
                skAtkSc.StartCoroutine("SkillAttack");
                csGaugeManager.Inst.SkillGaugeInit();
            }
            StartCoroutine("PlayerAttack", csp);
        }
        else
        {
            // On a miss, the skill gauge is reset and CalculateHighest runs before the enemies
            // strike.
            csSoundManager.Inst.PlaySound(1, false, 1);
            csGaugeManager.Inst.SkillGaugeInit();
            csGaugeManager.Inst.CalculateHighest();

            if (tappedPanel.color != Color.red)
            {
                tappedPanel.color = Color.red;
            }
            StartCoroutine("EnemyAttack");
        }
        // The judged panel goes back to the pool and the rest move up. For example, [A, B, C, D,
        // E] becomes [B, C, D, E, new], with the new panel created at the last slot.
        csp.gameObject.SetActive(false);
        BlockArrange();
        csPanel csp2;
        CreatePanel(panelScs.Length - 1, out csp2);
        panelScs[panelScs.Length - 1] = csp2;
    }
    
    /// <summary>
    /// Makes one unit attack the target that csBattleStat picks for its side. It does nothing while
    /// moving between waves, or when GetTarget returns -1 because no target is available.
    /// </summary>
    void Attack(int pore, csUnit cu)
    {
        if (csBattleStat.Inst.gState == csBattleStat.GAME_STATE.MOVE)
        {
            return;
        }
        int target = csBattleStat.Inst.GetTarget(pore);
        if (target==-1)
        {
            return;
        }
        cu.Attack(target);
    }

    /// <summary>
    /// Bosses attack alone from slot 8. Monster waves attack from slots 6 to 11 in order, skipping
    /// empty ones. Yielding an int makes Unity wait one frame, so the attacks are spread over
    /// frames.
    /// </summary>
    IEnumerator EnemyAttack()
    {
        yield return new WaitForEndOfFrame();
        if (csData.Inst.Special < 8)
        {
            if (csGrid.Inst.GridUnits[8])
            {
                Attack((int)csUnit.POSITION.ENEMY, csGrid.Inst.GridUnits[8]);
                yield return 2;
            }
        }
        else
        {
            for (int i = 6; i < 12; i++)
            {
                if (csGrid.Inst.GridUnits[i])
                {
                    Attack((int)csUnit.POSITION.ENEMY, csGrid.Inst.GridUnits[i]);
                    yield return 2;
                }
            }
        }
    }

    /// <summary>
    /// Each player listed on the judged panel attacks in turn, one per frame.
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
    /// Moves panels 1 to 4 down one index and to that index's position for the current layout. The
    /// last index still holds the panel now at index 3 until ExecuteBlock puts a new panel there.
    /// </summary>
    void BlockArrange()
    {
        for (int i = 1; i < panelScs.Length; i++)
        {
            csPanel csp = panelScs[i];
            panelScs[i - 1] = csp;
            csp.panelTf.localPosition = csData.Inst.IsDownward ? downwardPanelVecs[i - 1] : panelVecs[i - 1];

        }
    }

    /// <summary>
    /// Picks a rune type from 0 to 8 by cumulative cuts: 22.8, 19.1, 16.4, 13.7, 11, 8.3, 5.6, 2.9
    /// and 0.2 percent. For example, f = 0.6 falls between 0.583 and 0.720 and gives type 3.
    /// </summary>
    int GetRuneType()
    {
        float f = UnityEngine.Random.Range(0F, 1F);
        if (f < 0.228)
        {
            return 0;
        }
        if (f < 0.419)
        {
            return 1;
        }
        if (f < 0.583)
        {
            return 2;
        }
        if (f < 0.720)
        {
            return 3;
        }
        if (f < 0.830)
        {
            return 4;
        }
        if (f < 0.913)
        {
            return 5;
        }
        if (f < 0.969)
        {
            return 6;
        }
        if (f < 0.998)
        {
            return 7;
        }
        return 8;
    }

    /// <summary>
    /// Returns a base quantity of 5 (60 percent), 6 (30 percent) or 7 (10 percent).
    /// </summary>
    int GetItemQuant()
    {
        float f = UnityEngine.Random.Range(0F, 1F);
        if (f < 0.6F)
        {
            return 5;
        }
        if (f < 0.9F)
        {
            return 6;
        }
        return 7;
    }

    /// <summary>
    /// Leaves the battle with normal time restored. A won special 6 goes to the "invite" scene
    /// while SAVE_QUEEN is still false. Every other exit clears Special to 0 and returns through
    /// GoSetting.
    /// </summary>
    public void BackBtn()
    {
        Time.timeScale = 1;
        if (csData.Inst.Special == 6 && !csData.Inst.GetBool(csWords.SAVE_QUEEN) && victory)
        {
            Application.LoadLevel("invite");
        }
        else
        {
            csData.Inst.Special = 0;
            csBattleStat.Inst.GoSetting();
        }
    }
    /// <summary>
    /// Undoes the pause from Update: time runs again, so Update resumes touch handling, and the
    /// pause box closes.
    /// </summary>
    public void ResumeBtn()
    {
        Time.timeScale = 1F;
        pauseBox.SetActive(false);
    }
    /// <summary>
    /// Restores normal time, since pausing left timeScale near zero, and reloads the current scene.
    /// Loot lists and wave counters start over, since the component is recreated.
    /// </summary>
    public void ReplayBtn()
    {
        Time.timeScale = 1;
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        Application.LoadLevel(Application.loadedLevel);
    }
}
