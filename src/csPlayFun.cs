/*
 * After a half-second pause, loads the scene at build index 1.
 */
using UnityEngine;
using System.Collections;

public class csPlayFun : MonoBehaviour
{
    void Awake()
    {

    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.5f);
        Application.LoadLevel(1);
    }
}
