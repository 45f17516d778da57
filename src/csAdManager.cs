using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Ads: a bottom banner whose state is kept and printed, the rewarded video and the interstitial
/// through Unity Ads. The lobby's quit box waits for the interstitial before it may quit.
/// </summary>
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

    const string interstitialZone = "video";
    const string rewardZone = "rewardedVideo";

    [HideInInspector] public bool wantToExit;
    [HideInInspector] public bool isCloseReady;

    bool isBannerMade;

    public void CreateBannerBottomCenter()
    {
        isBannerMade = true;
        SetBanner("shown at the bottom centre");
    }

    /// <summary>
    /// Show and Hide act only on a banner that exists, so a save without banners never shows one.
    /// </summary>
    public void ShowBanner()
    {
        if (isBannerMade)
        {
            SetBanner("shown");
        }
    }

    public void HideBanner()
    {
        if (isBannerMade)
        {
            SetBanner("hidden");
        }
    }

    public void BannerDestroy()
    {
        isBannerMade = false;
        SetBanner("destroyed");
    }

    void SetBanner(string state)
    {
        Debug.Log("[Ads] banner " + state);
    }

    public bool GetReadyToRewardAD()
    {
        return Advertisement.IsReady(rewardZone);
    }

    public void ShowAd(string zone)
    {
        Advertisement.Show(zone, null);
    }

    /// <summary>
    /// Unity Ads answers Failed at once when no ad can be shown, so the exit is ready either way.
    /// </summary>
    public void ShowInterstitialAd()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = InterstitialClosed;
        Advertisement.Show(interstitialZone, options);
    }

    void InterstitialClosed(ShowResult result)
    {
        if (wantToExit)
        {
            isCloseReady = true;
        }
    }
}
