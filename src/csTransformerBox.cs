/*
 * Serializable holder for one GameObject; SetActive shows or hides it.
 */
using UnityEngine;

[System.Serializable]
public class csTransformerBox
{
    [SerializeField] GameObject box;

    public GameObject Box { get { return box; } }

    public void SetActive(bool value)
    {
        box.SetActive(value);
    }
}
