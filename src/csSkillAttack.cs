using UnityEngine;
using System.Collections;

public class csSkillAttack : MonoBehaviour
{
    IEnumerator SkillAttack()
    {
        yield break;
    }
}
