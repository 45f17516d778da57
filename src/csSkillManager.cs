/*
 * Fills the skill box with one pooled row per discovered skill, stacked downward.
 * ArrangeSkillInDplBox waits for the end of the frame and deactivates and forgets the previous
 * rows. Then, for each skill id whose SKILL_DISCOV flag is 1, it takes a row from csObjectPool and
 * writes the row's name, explanation and level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The skill box: a row (csObjectPool's skill pool) per learned skill, with its level, name and
/// explanation.
/// </summary>
public class csSkillManager : MonoBehaviour
{
    [SerializeField] GameObject transformerBox;
    [SerializeField] Transform skillDplBox;
    List<Transform> skillRows = new List<Transform>();

    public GameObject TransformerBox { get { return transformerBox; } }

    IEnumerator ArrangeSkillInDplBox()
    {
        yield return new WaitForEndOfFrame();
        foreach (Transform row in skillRows)
        {
            row.gameObject.SetActive(false);
        }
        skillRows.Clear();
        // Skill ids run from 0 to KindOfSkill (csData.DiscoverSkill's last one).
        for (int i = 0; i <= csData.Inst.KindOfSkill; ++i)
        {
            if (csData.Inst.GetInt(csWords.SKILL_DISCOV + i) != 1)
            {
                continue;
            }
            Transform tf = csObjectPool.Inst.GetSkill();
            tf.parent = skillDplBox;
            tf.localScale = Vector3.one;
            // Rows are placed by how many are already listed, not by skill id, so the third row
            // shown sits at y -148 even if skills were skipped.
            tf.localPosition = new Vector2(0, -74 * skillRows.Count);
            string expla;
            Label(tf, "nameLbl").text = csData.Inst.GetSkillString(i, out expla);
            Label(tf, "explaLbl").text = expla;
            Label(tf, "lvLbl").text = csWords.lvStr + csData.Inst.GetInt(csWords.SKILL_LEVEL + i);
            tf.gameObject.SetActive(true);
            skillRows.Add(tf);
        }
    }

    static UILabel Label(Transform row, string name)
    {
        // If the child is missing, FindChild returns null and GetComponent then throws.
        return row.FindChild(name).GetComponent<UILabel>();
    }
}
