using UnityEngine;

/// <summary>
/// A knight (grid slots 0-5) or an enemy (6-11): its animator, the hand its weapon hangs on, its
/// HP bar (the child "HP", as wide as the share of HP left) and its blows.
/// </summary>
public class csUnit : MonoBehaviour
{
    public enum POSITION
    {
        PLAYER = 0, ENEMY = 1
    }

    public int loc;
    public int classID;
    public bool IsBoss { set; get; }
    public tk2dSpriteAnimator TkAnim { get { return GetComponent<tk2dSpriteAnimator>(); } }

    public Transform GetRightHand()
    {
        return transform.FindChild("RightHand");
    }

    public csStat GetStatSc()
    {
        return GetComponent<csStat>();
    }

    public void UpdateHP()
    {
        csStat st = GetStatSc();
        transform.FindChild("HP").localScale = new Vector3((float)st.HP / st.MaxHP, 1, 1);
    }

    /// <summary>
    /// The unit on that slot takes ATK less its DEF (at least 1), doubled on a critical hit (LCK in
    /// percent). A fallen knight still on a panel strikes no more.
    /// </summary>
    public void Attack(int target)
    {
        csStat st = GetStatSc();
        if (st.HP <= 0)
        {
            return;
        }
        csUnit trgt = csGrid.Inst.GridUnits[target];
        int dmg = System.Math.Max(st.ATK - trgt.GetStatSc().DEF, 1);
        bool cri = Random.Range(0, 100) < st.LCK;
        trgt.Damage(cri ? dmg * 2 : dmg, cri ? Color.yellow : Color.white);
    }

    /// <summary>
    /// Shows the number and plays the hit; at 0 HP the unit leaves the grid. A fallen enemy pays
    /// its gold, counts a kill and drops a coin, and the last one sends the battle forward; when
    /// the last knight falls the battle is lost.
    /// </summary>
    public void Damage(int dmg, Color color)
    {
        csStat st = GetStatSc();
        st.HP = System.Math.Max(st.HP - dmg, 0);
        UpdateHP();
        csHUDManager.Inst.StartCoroutine(csHUDManager.Inst.HUDUpdate(transform, color, dmg.ToString()));
        csBattleStat bs = csBattleStat.Inst;
        bs.HitSound();
        if (st.HP > 0)
        {
            return;
        }
        csGrid.Inst.GridUnits[loc] = null;
        gameObject.SetActive(false);
        if (loc < 6)
        {
            bs.Death++;
            if (--bs.NumOfPlayer == 0)
            {
                bs.ShowResult("Loss");
            }
            return;
        }
        bs.gold += st.GOLD;
        bs.GoldUpdate();
        bs.Kill++;
        Transform coin = csObjectPool.Inst.GetObj(2);
        coin.position = transform.position;
        coin.gameObject.SetActive(true);
        if (--bs.NumOfEnemy == 0)
        {
            MonoBehaviour ctl = csBattleManager.Inst ? csBattleManager.Inst : csSpecial.Inst;
            ctl.StartCoroutine("MoveForward");
        }
    }
}
