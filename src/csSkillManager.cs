using UnityEngine;
using System.Collections;

public class csSkillManager : MonoBehaviour
{
    [SerializeField] GameObject transformerBox;

    public GameObject TransformerBox { get { return transformerBox; } }

    IEnumerator ArrangeSkillInDplBox()
    {
        yield break;
    }
}
