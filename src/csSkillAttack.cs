using UnityEngine;
using System.Collections;

/// <summary>
/// The skill a full gauge fires: each learned skill strikes up to its SKILL_TARGET enemies for its
/// power at its level, ignoring defence, with its effect from the pool.
/// </summary>
public class csSkillAttack : MonoBehaviour
{
    IEnumerator SkillAttack()
    {
        for (int sk = 0; sk <= csData.Inst.KindOfSkill; sk++)
        {
            if (csData.Inst.GetInt(csWords.SKILL_DISCOV + sk) != 1)
            {
                continue;
            }
            int power = csData.Inst.GetSkillPower(sk, csData.Inst.GetInt(csWords.SKILL_LEVEL + sk));
            for (int i = 0; i < csData.Inst.GetInt(csWords.SKILL_TARGET + sk); i++)
            {
                int target = csBattleStat.Inst.GetTarget((int)csUnit.POSITION.PLAYER);
                if (target == -1)
                {
                    yield break;
                }
                csUnit unit = csGrid.Inst.GridUnits[target];
                Transform effect = csObjectPool.Inst.GetSkill();
                effect.position = unit.transform.position;
                effect.gameObject.SetActive(true);
                unit.Damage(power, Color.magenta);
                yield return new WaitForSeconds(0.3f);
                effect.gameObject.SetActive(false);
            }
        }
    }
}
