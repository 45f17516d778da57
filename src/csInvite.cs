using UnityEngine;

/// <summary>
/// The script of the "invite" scene, after special 6 is first won: the knight walks past the
/// figures (csEnding) with the camera following (csFollowCamera); then the queen is saved, the
/// ending seen (the lobby shows the endless mode from then on) and the lobby comes back.
/// </summary>
public class csInvite : MonoBehaviour
{
    [SerializeField] Transform charaTf;

    void Start()
    {
        LeanTween.moveLocalX(charaTf.gameObject, 12f, 6f).setOnComplete(End);
    }

    void End()
    {
        csData.Inst.Set(csWords.SAVE_QUEEN, true);
        csData.Inst.Set(csWords.ENDING, 1);
        csData.Inst.Special = 0;
        Application.LoadLevel("setting");
    }
}
