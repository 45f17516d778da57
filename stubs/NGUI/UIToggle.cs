// Stand-in for NGUI's UIToggle: a click flips its value, then its onChange delegates run.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public bool value;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    void OnClick()
    {
        value = !value;
        EventDelegate.Execute(onChange);
    }
}
