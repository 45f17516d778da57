using UnityEngine;
using System.Collections;

/// <summary>
/// Sits beside csGooglePlay, which starts UnlockAch on the first successful sign-in.
/// </summary>
public class csUpdate : MonoBehaviour
{
    /// <summary>
    /// Unlocks the achievements and medals that the player reached before signing in.
    /// </summary>
    IEnumerator UnlockAch()
    {
        csData.Inst.DiscoverMedal();
        yield break;
    }
}
