using UnityEngine;

public class csAdManager : MonoBehaviour
{
    static csAdManager inst;
    public static csAdManager Inst
    {
        get
        {
            if (inst == null)
            {
                inst = FindObjectOfType<csAdManager>();
            }
            return inst;
        }
    }

    [HideInInspector] public bool wantToExit;
    [HideInInspector] public bool isCloseReady;

    public void BannerDestroy() { }
    public void CreateBannerBottomCenter() { }
    public void ShowBanner() { }
    public void HideBanner() { }
    public void ShowInterstitialAd() { }
    public bool GetReadyToRewardAD() { return false; }
    public void ShowAd(string zone) { }
}
