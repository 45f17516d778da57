// Stand-in for 2D Toolkit's tk2dTextMesh: keeps its text and colour.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text { get; set; } = "";
    public Color color { get; set; } = Color.white;
}
