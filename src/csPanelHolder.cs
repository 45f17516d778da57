/*
 * Gives scene-wide access, found on first use, to the transform cached in Awake; GetPanelHolderTf
 * returns null before that Awake runs.
 */
using UnityEngine;

public class csPanelHolder : MonoBehaviour
{
    private Transform tf;
    private static csPanelHolder inst;
    public static csPanelHolder Inst
    {
        get
        {
            if (inst == null)
            {
                inst = FindObjectOfType(typeof(csPanelHolder)) as csPanelHolder;
            }
            return inst;
        }
    }
    void Awake()
    {
        tf = transform;
    }

    public Transform GetPanelHolderTf()
    {
        return tf;
    }
}
