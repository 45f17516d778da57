using UnityEngine;
using System.Collections;

public class csUpdate : MonoBehaviour
{
    IEnumerator UnlockAch()
    {
        yield break;
    }
}
