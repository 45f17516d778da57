/*
 * Each time the panel is enabled, it picks up to two units at random from the first half of the
 * grid. It shows their class icons on a randomly chosen left or right side and hides the other
 * side. The chosen units stay in playerScs.
 */
using UnityEngine;

//병력 색출 패널 담당

public class csPanel : MonoBehaviour
{
    public enum BLOCKLOC
    {
        LEFT,
        RIGHT
    };

    public BLOCKLOC blockLoc;
    public Transform panelTf;

    public UISprite[] unitIcons = new UISprite[4];

    public BetterList<csUnit> playerScs = new BetterList<csUnit>();
    
    void Awake()
    {
        panelTf = transform;
    }
    void OnEnable()
    {
        playerScs.Clear();
        // Random.Range with ints excludes the upper bound, so ranNum is 0 (LEFT, icons 0 and 1) or
        // 1 (RIGHT, icons 2 and 3).
        int ranNum = Random.Range(0, 2);
        blockLoc = (BLOCKLOC)ranNum;

        if (ranNum == 0) DrawUnit(0, 1);
        else DrawUnit(2, 3);
    }
    void DrawUnit(int a, int b)
    {
        BetterList<csUnit> tempUcs = new BetterList<csUnit>();
        // Only indices below half the grid length are scanned; e.g. a length of 9 gives indices 0
        // to 4.
        for (int i = 0; i < (csGrid.Inst.GridUnits.Length*.5f); i++)
            if (csGrid.Inst.GridUnits[i]) tempUcs.Add(csGrid.Inst.GridUnits[i]);

        // With no units, the icons keep whatever state they had.
        if (tempUcs.size == 0) return;

        if (tempUcs.size > 1)
        {
            GetPlayerBlocks(tempUcs);
            unitIcons[a].gameObject.SetActive(true);
            unitIcons[a].spriteName = "ch_" + playerScs[0].classID;
            unitIcons[b].gameObject.SetActive(true);
            unitIcons[b].spriteName = "ch_" + playerScs[1].classID;
            if (a < 1)
            {
                unitIcons[a + 2].gameObject.SetActive(false);
                unitIcons[b + 2].gameObject.SetActive(false);
            }
            else
            {
                unitIcons[a - 2].gameObject.SetActive(false);
                unitIcons[b - 2].gameObject.SetActive(false);
            }
        }
        else
        {
            // With one unit, playerScs becomes the scan list itself.
            playerScs = tempUcs;
            unitIcons[a].gameObject.SetActive(true);
            unitIcons[a].spriteName = "ch_" + playerScs[0].classID;
            unitIcons[b].gameObject.SetActive(false);
            if (a < 1)
            {
                unitIcons[a + 2].gameObject.SetActive(false);
                unitIcons[b + 2].gameObject.SetActive(false);
            }
            else
            {
                unitIcons[a - 2].gameObject.SetActive(false);
                unitIcons[b - 2].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Draws two different units: the first pick is swapped to the end of the index array and the
    /// second draw leaves out the last slot. E.g. with size 3 and a first pick of 1 the array
    /// becomes {0,2,1}, so the second pick is 0 or 2.
    /// </summary>
    void GetPlayerBlocks(BetterList<csUnit> ucList)
    {
        int[] ranNum=new int[ucList.size];
        for (int i = 0; i < ranNum.Length; i++)
            ranNum[i] = i;

        int ran;
        ran = ranNum[Random.Range(0, ranNum.Length)];
        playerScs.Add(ucList[ran]);
        int temp;
        temp = ranNum[ranNum.Length - 1];
        ranNum[ranNum.Length - 1] = ranNum[ran];
        ranNum[ran] = temp;
        ran = ranNum[Random.Range(0, ranNum.Length - 1)];
        playerScs.Add(ucList[ran]);
    }
}
