// Stand-in for NGUI's UIPanel: keeps its alpha and its clip region (x, y centre; z, w size), which the scene sets.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public float alpha { get; set; } = 1f;
    public Vector4 baseClipRegion { get; set; }
}
