/*
 * Grants a reward character when an Android Twitter post succeeds. Start subscribes the posting
 * callback and initializes the Twitter manager. A successful post hires merc -7 unless it is
 * already hired or the roster is full; a failed post shows a localized toast.
 */
using UnityEngine;

public class csTwitter : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // The callback is subscribed before Init, so it is in place before any posting.
        SA_Singleton<AndroidTwitterManager>.Instance.OnPostingCompleteAction += OnPostingCompleteAction;
        SA_Singleton<AndroidTwitterManager>.Instance.Init();
    }

    private void OnTwitterInitedAction(TWResult result)
    {
        if (result.IsSucceeded)
            OnAuth();
    }

    private void OnAuthCompleteAction(TWResult result)
    {
        if (result.IsSucceeded)
            OnAuth();
    }

    private void OnAuth()
    {
    }

    void OnPostingCompleteAction(TWResult result)
    {
        if (result.IsSucceeded)
        {
            int mercID = -7;
            if (!csSellsword.Inst.GetHired(mercID))
            {
                // A full roster shows the max-unit message and plays the unavailable sound, then
                // returns without hiring.
                if (csMercManager.Inst.NoMoreRoom())
                {
                    csLobbyManager.Inst.SetInfoLabel(StringUID.MAXUNIT);
                    csLobbyManager.Inst.UnavailableSound();
                    return;
                }
                csSellsword.Inst.HireSellsword(mercID);
            }
        }
        else
        {
            if(Linguist.Inst.currentLanguage == LanguageUID.KOREAN)
                AndroidToast.ShowToastNotification("트윗하지 못 했습니다.", 1);
            else
                AndroidToast.ShowToastNotification("Oops, post failed, something was wrong", 1);
        }
    }
}
