// Stand-in for NGUI's UIToggledObjects with the toggle it sits beside: a click on the tab turns its objects on.
using System.Collections.Generic;
using UnityEngine;

public class UIToggledObjects : MonoBehaviour
{
    public List<GameObject> activate = new List<GameObject>();

    // Reached by SendMessage("OnClick") from the lobby and the tutorial.
    void OnClick()
    {
        foreach (GameObject go in activate)
        {
            go.SetActive(true);
        }
    }
}
