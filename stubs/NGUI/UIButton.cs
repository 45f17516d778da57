// Stand-in for NGUI's UIButton: holds the delegates a click runs (the host clicks with EventDelegate.Execute(onClick)).
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
}
