using UnityEngine;

/// <summary>
/// The script of the "specialevent" scene, which Engage loads on a special stage's first start:
/// marks the stage's event as seen, so the next start goes straight to battle and the next stage's
/// event follows in order, then goes on to the special battle through the load scene.
/// </summary>
public class csSpecialEvent : MonoBehaviour
{
    void Start()
    {
        csData.Inst.Set(csWords.SPECIAL_EVENT, csData.Inst.Special);
        csData.Inst.sceneName = "special";
        Application.LoadLevel("load");
    }
}
