using UnityEngine;

/// <summary>
/// The script of the "load" scene: goes on to the scene that csData.sceneName names.
/// </summary>
public class csLoad : MonoBehaviour
{
    void Start()
    {
        Application.LoadLevel(csData.Inst.sceneName);
    }
}
