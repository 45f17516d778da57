/*
 * Each time it is enabled, waits until the game is running, tweens the unit to its grid cell over
 * two seconds, then puts it on the grid and tells whichever battle manager exists that it is
 * ready.
 */
using UnityEngine;
using System.Collections;

public class csMove : MonoBehaviour
{
    private csUnit unitSc;

    void Awake()
    {
        unitSc = GetComponent<csUnit>();
    }

    void OnEnable()
    {
        StartCoroutine("Move");
    }
    IEnumerator Move()
    {
        yield return new WaitForEndOfFrame(); //<- 2frame 늦게 실행됨. Time.TimeScale == 0일 때 Time.TimeScale임시방편.
        // Holds the move while time is paused or slowed below half speed.
        while (Time.timeScale < .5f)
            yield return null;
        LeanTween.move(gameObject, csGrid.Inst.GridVecs[unitSc.loc], 2f)
            .setUseEstimatedTime(false)
            .setEase(csBattleStat.Inst.easeMoveType)
            .setOnComplete(ReadyToBattle);
    }
    void ReadyToBattle()
    {
        csGrid.Inst.GridUnits[unitSc.loc] = unitSc;
        if (csBattleManager.Inst)
            csBattleManager.Inst.ReadyToBattle();
        else if (csSpecial.Inst)
            csSpecial.Inst.ReadyToBattle();
    }
}
