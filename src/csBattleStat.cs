/*
 * Holds the per-battle counters and the shared game state, plays short UI sounds and ends a
 * battle. The battle and gauge code read and write gState to gate input. Gold, kills, deaths, taps
 * and combo collect during play, and ShowResult merges them into the saved totals, sends an
 * analytics event and shows the result box. GetTarget picks a random occupied grid slot on the
 * opposing side for each attack.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class csBattleStat : MonoBehaviour {

    /// <summary>
    /// FIGHT : 턴제 진행 상태
    /// MOVE : 흘러나가는 상태
    /// </summary>
    public enum GAME_STATE
    {
        FIGHT, MOVE, OVER, SHOP, TUTORIAL, HELP, BEFORE, WIN, DRAW,
    }
    [HideInInspector]
    public GAME_STATE gState = GAME_STATE.MOVE;

    /// <summary>
    /// Rich-text prefix for the combo label: a yellow "combo" line above the number.
    /// </summary>
    const string comboStr = "[ffff00]combo[-]\r\n";

	/// <summary>
	/// Gold earned in this battle; ShowResult adds it to the saved total.
	/// </summary>
	public ObscuredInt gold;

    [SerializeField]
    GameObject resultBox;
    [SerializeField]
    GameObject nextBtn;

    private int turn;
    private int numOfPlayer = 0;
    public int NumOfPlayer
    {
        get
        {
            return numOfPlayer;
        }
        set
        {
            numOfPlayer = value;
        }
    }
    private int numOfEnemy = 0;
    public int NumOfEnemy
    {
        get
        {
            return numOfEnemy;
        }
        set
        {
            numOfEnemy = value;
        }
    }
    private int kill = 0;
    public int Kill
    {
        get
        {
            return kill;
        }
        set
        {
            kill = value;
        }
    }
    private int death = 0;
    public int Death
    {
        get
        {
            return death;
        }
        set
        {
            death = value;
        }
    }
    private int trgtUnit;
    /// <summary>
    /// Permutation of slot offsets 0–5 used by GetTarget. Each search reorders it, and that order
    /// carries over to the next call.
    /// </summary>
    int[] drawHolder = new int[] { 0, 1, 2, 3, 4, 5 };
    [SerializeField]
    UILabel goldLabel,
            resultGDLabel,
            turnLabel,
            victoryLbl,
            awardLbl;

    public int Turn
    {
        get
        {
            return turn;
        }
        set
        {
            turn = value;
        }
    }
    private int sccssTap = 0;
    public int SccssTap
    {
        get
        {
            return sccssTap;
        }
        set
        {
            sccssTap = value;
        }
    }
    private int highest = 0;
    public int Highest
    {
        get
        {
            return highest;
        }
        set
        {
            highest = value;
        }
    }
    [HideInInspector]
    public int totalAtkOfChara = 0;

    bool isHit = false;
    static csBattleStat inst;
    public static csBattleStat Inst
    {
        get
        {
            if (inst == null)
            {
                inst = FindObjectOfType<csBattleStat>();
            }
            return inst;
        }
    }
	public LeanTweenType easeMoveType = LeanTweenType.linear;
    void Awake()
    {
        // A Destroy-tagged object must exist in the scene, because FindWithTag returns null
        // otherwise and SetActive would throw.
        GameObject g = GameObject.FindWithTag("Destroy");
        g.SetActive(false);
    }

    void Start()
    {
        // Hides the banner during play; ShowResult brings a bottom banner back unless ads were
        // removed.
        csAdManager.Inst.BannerDestroy();
    }

    /// <summary>
    /// Plays at most one hit sound per frame, since isHit stays set until the end of the frame.
    /// </summary>
    public void HitSound()
    {
        if (isHit)
        {
            return;
        }
        isHit = true;
        csSoundManager.Inst.PlaySound(10);
        StartCoroutine("RestoreHit");
    }

    IEnumerator RestoreHit()
    {
        yield return new WaitForEndOfFrame();
        isHit = false;
    }

    public void ClickSound()
    {
        csSoundManager.Inst.PlaySound(6);
    }

    public void UnavailableSound()
    {
        csSoundManager.Inst.PlaySound(7);
    }

    public void EventSound()
    {
        csSoundManager.Inst.PlaySound(8);
    }

    public void BackSound()
    {
        csSoundManager.Inst.PlaySound(9);
    }

    /// <summary>
    /// Springs the award label to y 0 over one second and holds it one more second. It then springs
    /// the label to y 1000 and hides it a second later, with the Invoke delays following scaled
    /// time.
    /// </summary>
    public void DisplayAward(int num)
    {
        awardLbl.gameObject.SetActive(true);
        awardLbl.text = "+" + num.ToString();
        LeanTween.moveLocalY(awardLbl.gameObject, 0, 1.0f)
            .setEase(LeanTweenType.easeSpring).setOnComplete(GemEnd1);
    }

    void GemEnd1()
    {
        Invoke("GemEnd2", 1.0f);
    }

    void GemEnd2()
    {
        LeanTween.moveLocalY(awardLbl.gameObject, 1000, 1.0f)
            .setEase(LeanTweenType.easeSpring);
        Invoke("GemEnd3", 1.0f);
    }

    void GemEnd3()
    {
        awardLbl.gameObject.SetActive(false);
    }

    /// <summary>
    /// Set gold text label.
    /// </summary>
	public void GoldUpdate()
    {
        goldLabel.text = gold.ToString("0");
    }

    public void TurnUpdate()
    {
        if (gState == GAME_STATE.OVER)
        {
            return;
        }
        // Shows the combo (highest) rather than the turn count, and is ignored after the battle
        // ends so the final value stays on screen.
        turnLabel.text = comboStr + highest.ToString();
    }

    public void ShowResult(string str)
    {
        // The state becomes OVER first, so taps, combo label updates and the shop button all see a
        // finished battle.
        gState = GAME_STATE.OVER;

        // Saved gold is read before this battle's gold is added, so goldGained is exactly the
        // amount this battle contributed.
        long goldBefore = csData.Inst.Gold;

        csGaugeManager.Inst.StopCoroutine("TimeCal");
        csGaugeManager.Inst.CalculateHighest();
        csGaugeManager.Inst.UpdateHighest();

        // Session kills and deaths are added to the saved totals and the sums are stored, so from
        // here the fields hold lifetime totals.
        kill += csData.Inst.GetInt(csWords.KILL);
        csData.Inst.Set(csWords.KILL, kill);
        death += csData.Inst.GetInt(csWords.DEATH);
        csData.Inst.Set(csWords.DEATH, death);

        csData.Inst.DiscoverMedal();

        csData.Inst.Gold += gold;
        csData.Inst.Set(csWords.GOLD, csData.Inst.Gold);
        resultGDLabel.text = gold.ToString("0") + csInfo.Inst.GetGoldLetter();
        long goldGained = csData.Inst.Gold - goldBefore; 
        // csBattleManager.Inst is null outside a stage battle, which is how this and the analytics
        // step tell a stage battle from a special mode.
        if (csBattleManager.Inst)
        {
            csTreasureManager.Inst.TreasureResult();
            if (str != "Victory")
            {
                nextBtn.SetActive(false);
            }
        }
        else if (csSpecial.Inst && csData.Inst.Special == 9)
        {
            csSpecial.Inst.CreateTreasure();
            csSpecial.Inst.DisplayTreasure();
        }

        if (csBattleManager.Inst)
        {
            // Example event: category "2/3", action "Unit : 540" (summed ATK), label "Turn : 87",
            // then "Gold : n" and the result string as key and value.
            csAnalysis.Inst.SendEvent(csData.Inst.Chapter.ToString() + "/" + csData.Inst.Stage.ToString(),
            "Unit : " + totalAtkOfChara.ToString(), "Turn : " + csBattleStat.Inst.Turn.ToString(), "Gold : " + goldGained.ToString(), str);
        }
        else if (csSpecial.Inst)
        {
            csAnalysis.Inst.SendEvent("Special : " + csData.Inst.Special.ToString(),
            "Unit : " + totalAtkOfChara.ToString(), "Turn : " + csBattleStat.Inst.Turn.ToString(), "Gold : " + goldGained.ToString(), str);
        }

        // Turn and successful-tap counts are merged into the saved totals after the event is sent,
        // so the event reports this battle's turns only.
        Inst.Turn += csData.Inst.GetInt(csWords.TOTAL_TAP);
        csData.Inst.Set(csWords.TOTAL_TAP, Inst.Turn);
        sccssTap += csData.Inst.GetInt(csWords.SUCCESS_TAP);
        csData.Inst.Set(csWords.SUCCESS_TAP, sccssTap);

        // Only "Victory" and "Loss" change the label colour and play a sound; any other string is
        // shown as it is.
        switch(str)
        {
            case "Victory":
                victoryLbl.gradientTop = Color.yellow;
                csSoundManager.Inst.PlaySound(4, false, 1.0f);
                break;
            case "Loss":
                victoryLbl.gradientTop = Color.red;
                csSoundManager.Inst.PlaySound(5, false, 1.0f);
                break;
        }
        victoryLbl.text = str;
        victoryLbl.gameObject.SetActive(true);

        // In special modes 8 and 9, a VicNum above the saved best is stored and submitted to the
        // leaderboard as wv + 1.
        if (csData.Inst.Special == 8 || csData.Inst.Special == 9)
        {
            int wv = csData.Inst.GetInt(csWords.INFINITE_WAVE);
            if (csSpecial.Inst.VicNum > wv)
            {
                wv = csSpecial.Inst.VicNum;
                csData.Inst.Set(csWords.INFINITE_WAVE, wv);
                csGooglePlay.Inst.SubmitScores("YOUR_LEADERBOARD_ID", wv + 1);
            }
        }

        if (!csData.Inst.GetBool(csWords.AD_BANNER_REMOVED))
        {
            csAdManager.Inst.CreateBannerBottomCenter();
        }

        // The result box appears 1.75 seconds later, after the result label and sound.
        Invoke("Result", 1.75f);
    }

    void Result()
    {
        resultBox.SetActive(true);
    }

    public void GoSetting()
    {
        Application.LoadLevel("setting");
    }

    /// <summary>
    /// pORe is the attacker's side: PLAYER targets enemy slots 6–11, and anything else targets
    /// player slots 0–5. Offsets are drawn without repeats by swapping each miss to the end of
    /// drawHolder and shrinking the draw range. For example, from {0,1,2,3,4,5}, drawing 2 with
    /// slot 8 empty gives {0,1,5,3,4,2}, and the next draw comes from the first five. After six
    /// misses, a linear scan runs, returning -1 if that side is empty.
    /// </summary>
    public int GetTarget(int pORe)
    {
        int subtract = 0;
        int drawn;
        if (pORe == (int)csUnit.POSITION.PLAYER)
        {
            while (true)
            {
                drawn = UnityEngine.Random.Range(0, drawHolder.Length - subtract);
                trgtUnit = drawHolder[drawn];
                if (csGrid.Inst.GridUnits[(trgtUnit + 6)])
                {
                    return trgtUnit + 6;
                }
                else
                {
                    if (subtract == 6)
                    {
                        // drawHolder.Length * 2 is 12, so this scan covers enemy slots 6–11.
                        for (int i = 6; i < drawHolder.Length * 2; i++)
                        {
                            if (csGrid.Inst.GridUnits[i])
                            {
                                return i;
                            }
                        }
                        return -1;
                    }
                    else
                    {
                        subtract++;
                        int temp = drawHolder[drawHolder.Length - subtract];
                        drawHolder[drawHolder.Length - subtract] = drawHolder[drawn];
                        drawHolder[drawn] = temp;
                    }
                }
            }
        }
        else
        {
            while (true)
            {
                drawn = UnityEngine.Random.Range(0, drawHolder.Length - subtract);
                trgtUnit = drawHolder[drawn];
                if (csGrid.Inst.GridUnits[(trgtUnit)])
                {
                    return trgtUnit;
                }
                else
                {
                    if (subtract == 6)
                    {
                        for (int i = 0; i < drawHolder.Length; i++)
                        {
                            if (csGrid.Inst.GridUnits[i])
                            {
                                return i;
                            }
                        }
                        return -1;
                    }
                    else
                    {
                        subtract++;
                        int temp = drawHolder[drawHolder.Length - subtract];
                        drawHolder[drawHolder.Length - subtract] = drawHolder[drawn];
                        drawHolder[drawn] = temp;
                    }
                }
            }
        }
    }
}
