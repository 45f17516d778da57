/*
 * Checks how the game reacts to Tapjoy, in-app billing, Google Play games, Twitter and the package
 * check. It steers those services with their test switches (SetBalance, FailNextBalanceRequest,
 * SucceedNextPurchase, FailNextPost). It then reads the lines they print to EngineHost.Log, along
 * with the resulting gems, labels and save values. Play.Printed only tells whether a line
 * appeared, while Count tallies them, so a repeated or missing call can be pinned down. Each case
 * starts its own save and ends by requiring Play.Errors to be empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Gems, purchases, offers, Google Play, Twitter and the package check, through their stand-ins.</summary>
public class ServiceTests
{
    static csLobbyManager Lobby { get { return Play.Find<csLobbyManager>(); } }

    static int Count(string text)
    {
        // The match is by substring, so a short text such as "UnlockAchievement" counts every line
        // that contains it.
        return EngineHost.Log.Count(l => l.Contains(text));
    }

    static void Post()
    {
        // The wait lets the post's callback run before the test reads the save.
        SA_Singleton<AndroidTwitterManager>.Instance.Post("Highest combo!");
        Play.Do("wait 0.1");
    }

    [Fact]
    public void EachTapjoyAnswerSetsTheGemsAndTheLobbyLabel()
    {
        Play.StartCompleted();
        Assert.True(Play.Printed("[Tapjoy] Connect -> connected"));
        Assert.Equal(2, Count("[Tapjoy] GetCurrencyBalance -> balance 0"));
        TapjoyUnity.Tapjoy.SetBalance(250);
        csTapjoy tapjoy = Play.Find<csTapjoy>();
        tapjoy.GetCurrencyBalance();
        // A balance answer sets the game's gems and the lobby label together.
        Assert.Equal((250, "250"), (csData.Inst.Gem, Lobby.redgemLbl.text));
        Assert.True(Play.Printed("[Toast] You earned 250 gems!"));
        Assert.Equal(2, Count("[Tapjoy] GetCurrencyBalance -> balance 250"));
        tapjoy.SpendCurrency(50);
        Assert.Equal((200, "200"), (csData.Inst.Gem, Lobby.redgemLbl.text));
        tapjoy.AwardCurrency(30);
        Assert.Equal((230, "230"), (csData.Inst.Gem, Lobby.redgemLbl.text));
        Assert.True(Play.Printed("[Toast] You earned 30 gems!"));
        // A failed balance answer sets isConnect to -1 but leaves the last known gems at 230.
        TapjoyUnity.Tapjoy.FailNextBalanceRequest();
        tapjoy.GetCurrencyBalance();
        Assert.Equal((-1, 230), (tapjoy.isConnect, csData.Inst.Gem));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void SellswordsPageRoundAndAGemHireSpendsThePriceOnAFreeSlot()
    {
        Play.StartCompleted();
        Play.Do("tap SellswordBtn");
        csSellsword s = Play.Find<csSellsword>();
        Assert.Equal(("Mercenary", "ch_-3", "180 gem", "HP 165", "w_1", "ring30", "neck30"),
            (s.classLbl.text, s.charaSpr.spriteName, s.priceLbl.text, s.chHpLbl.text, s.wpnSpr.spriteName, s.ringSpr.spriteName, s.neckSpr.spriteName));
        // The pages wrap around, so the first page's left neighbour is the last sellsword, ch_-7.
        Assert.Equal(("ch_-7", "ch_-4"), (s.leftSpr.spriteName, s.rightSpr.spriteName));
        Play.Do("tap Left");
        Assert.Equal(("ch_-7", "ch_-6", "ch_-3"), (s.charaSpr.spriteName, s.leftSpr.spriteName, s.rightSpr.spriteName));
        // The ch_-7 page has no gem price; it offers sharing on Twitter instead.
        Assert.Equal((false, true, "Share your Statistics on Twitter"), (s.priceLbl.gameObject.activeSelf, s.shareLbl.gameObject.activeSelf, s.shareLbl.text));
        Play.Do("tap Right");
        Assert.Equal("ch_-3", s.charaSpr.spriteName);
        // Once round: the Mercenary's necklace has no ability, whatever the last class's had.
        Play.Do("tap Right", "tap Right", "tap Right", "tap Right", "tap Right");
        Assert.Equal(("ch_-3", ""), (s.charaSpr.spriteName, s.neckAbilLbl.text));

        Play.Do("tap GemHire");
        Assert.True(Play.Printed("[Preloader] show: Checking your gems..."));
        // The preloader shows while the gems are checked and is hidden again after the answer. A
        // balance of 0 leaves slot 5 empty.
        Assert.False(AndroidNativeUtility.PreloaderShown);
        Assert.Equal("Not enough gems", Lobby.infoLbl.text);
        Assert.Equal(0, csData.Inst.GetInt(csWords.TRUE_ID + 5));

        TapjoyUnity.Tapjoy.SetBalance(200);
        Play.Do("tap GemHire");
        Assert.True(Play.Printed("[Tapjoy] SpendCurrency 180 -> balance 20"));
        Assert.Equal((20, "20", "hired"), (csData.Inst.Gem, Lobby.redgemLbl.text, s.hiredLbl.text));
        csData d = csData.Inst;
        // The hire writes the Mercenary into slot 5, the first free one after the four starting
        // knights. It also spends 180 of 200 gems.
        Assert.Equal((1, -3, 1, 165f, 1, 31, 31), (d.GetInt(csWords.TRUE_ID + 5), d.GetInt(csWords.CLASS + 5), d.GetInt(csWords.LEVEL + 5),
            d.GetFloat(csWords.HP + 5), d.GetInt(csWords.WEAPON_SPRITE + 5), d.GetInt(csWords.RING + 5), d.GetInt(csWords.NECKLACE + 5)));
        // Reopening the box rebuilds the page from the save, which still marks it hired and shows
        // no price.
        Play.Do("tap SellswordBtn", "tap SellswordBtn");
        Assert.Equal(("hired", false), (s.hiredLbl.text, s.priceLbl.gameObject.activeSelf));

        TapjoyUnity.Tapjoy.FailNextBalanceRequest();
        Play.Do("tap Right", "tap GemHire");
        Assert.True(Play.Printed("[Message] : Could not check your gems. Please try again."));
        // After a failed check, no gems are spent and the next free slot, 6, stays empty.
        Assert.Equal((20, 0), (csData.Inst.Gem, csData.Inst.GetInt(csWords.TRUE_ID + 6)));
        Assert.False(AndroidNativeUtility.PreloaderShown);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void GemShopFailsUnpaidAndAPaidPurchaseAwardsItsGemsAndRemovesTheAds()
    {
        Play.StartCompleted();
        Play.Do("tap RedgemBtn");
        // Billing is not initialised here, so PayInfo leaves the price labels exactly as they
        // were.
        Assert.False(csPay.Inst.isInited);
        Lobby.payLbls[0].text = "price";
        Lobby.PayInfo();
        Assert.Equal("price", Lobby.payLbls[0].text);

        Play.Do("tap 0");
        Assert.True(Play.Printed("[Billing] Purchase android.gem.1000 -> failed, unpaid"));
        Assert.True(Play.Printed("[Message] ERROR: Product Purchase Failed"));
        Assert.Equal((0, false), (csData.Inst.Gem, csData.Inst.GetBool(csWords.AD_BANNER_REMOVED)));

        // Only the next purchase is paid. It awards its gems through Tapjoy, consumes the product
        // so it is no longer owned, and removes both kinds of ads.
        AndroidInAppPurchaseManager.SucceedNextPurchase();
        Play.Do("tap 1");
        Assert.True(Play.Printed("[Tapjoy] AwardCurrency 1100 -> balance 1100"));
        Assert.Equal((1100, "1100"), (csData.Inst.Gem, Lobby.redgemLbl.text));
        Assert.True(Play.Printed("[Billing] Consume android.gem.5000"));
        Assert.False(SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.IsProductPurchased("android.gem.5000"));
        Assert.True(csData.Inst.GetBool(csWords.AD_BANNER_REMOVED) && csData.Inst.GetBool(csWords.AD_POPUP_REMOVED));

        // The next purchase is unpaid again; the next start has no banner, the back key no exit ad.
        Play.Do("tap 2");
        Assert.Equal(1100, csData.Inst.Gem);
        Play.Start(keepSave: true);
        // After the restart, neither the start nor the back key prints any ads line.
        Play.Do("key escape", "wait 0.2");
        Assert.False(Play.Printed("[Ads]"));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void OfferWallAndRewardedVideoHaveNothingReady()
    {
        Play.StartCompleted();
        Play.Do("tap ShowOfferWall", "tap ShowAd");
        // Both buttons show the same toast, and no content is requested from Tapjoy.
        Assert.Equal(2, Count("[Toast] No video is ready yet. Please try again later."));
        Assert.False(Play.Printed("[Tapjoy] ShowContent"));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void FirstSignInUnlocksTheReachedMedalsOnceAndSubmitsTheBestCombo()
    {
        Play.StartCompleted();
        csData.Inst.Set(csWords.HIGHEST, 250);
        csData.Inst.Set(csWords.KILL, 600);
        csData.Inst.Set(csWords.DEATH, 60);
        // Setting GOOGLEPLAY to 0 makes the next start run the first sign-in path.
        csData.Inst.Set("GOOGLEPLAY", 0);
        Play.Start(keepSave: true);
        // Keeps the text after the last underscore of each unlock line.
        string[] unlocked = EngineHost.Log.Where(l => l.StartsWith("[GooglePlay] UnlockAchievement")).Select(l => l.Split('_').Last()).ToArray();
        Assert.Equal(new[] { "100", "200", "100", "500", "10", "50" }, unlocked);
        Assert.Equal(new[] { 1, 2, 11, 12, 19, 20 }, Enumerable.Range(1, 24).Where(i => csData.Inst.GetInt(csWords.MEDA_QUANT + i) == 1));
        Assert.True(Play.Printed("[GooglePlay] SubmitScore YOUR_LEADERBOARD_ID 250"));
        Assert.Equal(1, csData.Inst.GetInt("GOOGLEPLAY"));

        // A used medal is not given again, nor an unlocked achievement sent again.
        csData.Inst.Set(csWords.MEDA_QUANT + 1, 0);
        csData.Inst.DiscoverMedal();
        Assert.Equal((0, 6), (csData.Inst.GetInt(csWords.MEDA_QUANT + 1), Count("UnlockAchievement")));
        Play.Do("tap Acheivement", "tap Leaderboard");
        Assert.True(Play.Printed("[GooglePlay] ShowAchievementsUI"));
        Assert.True(Play.Printed("[GooglePlay] ShowLeaderBoard YOUR_LEADERBOARD_ID"));

        // A later start submits the best combo again but unlocks nothing.
        Play.Start(keepSave: true);
        Assert.True(Play.Printed("[GooglePlay] SubmitScore YOUR_LEADERBOARD_ID 250"));
        Assert.False(Play.Printed("UnlockAchievement"));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void ATweetHiresSellswordSevenOnceAndAFailedOneToasts()
    {
        Play.StartCompleted();
        Play.Do("tap SellswordBtn");
        Post();
        // A tweet fills the first free slot, 5, with class -7 and weapon sprite 6. A second tweet
        // leaves slot 6 empty.
        Assert.Equal((1, -7, 6), (csData.Inst.GetInt(csWords.TRUE_ID + 5), csData.Inst.GetInt(csWords.CLASS + 5), csData.Inst.GetInt(csWords.WEAPON_SPRITE + 5)));
        Post();
        Assert.Equal(0, csData.Inst.GetInt(csWords.TRUE_ID + 6));
        Play.Do("tap Left");
        Assert.Equal("hired", Play.Find<csSellsword>().hiredLbl.text);

        AndroidTwitterManager.FailNextPost();
        Post();
        Assert.True(Play.Printed("[Toast] Oops, post failed, something was wrong"));
        // The Korean start shows the failure toast in that language.
        Play.Start("ko-KR");
        AndroidTwitterManager.FailNextPost();
        Post();
        Assert.True(Play.Printed("[Toast] 트윗하지 못 했습니다."));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void PackageCheckFlagsTheHostsOwnPackageName()
    {
        // The flag is cleared first so the check must set it again during this start.
        csGajja.isGajja = false;
        Play.Start();
        Assert.NotEqual(csInfo.Inst.PKGName, SA_Singleton<AndroidAppInfoLoader>.Instance.PacakgeInfo.packageName);
        Assert.True(csGajja.isGajja);
        Assert.Equal(1, csGajja.currentCode);
        Assert.Empty(Play.Errors);
    }

    // Rules and faults the jobs rest on.

    [Fact]
    public void SellswordSevenIsNotSoldForGemsAndOneInTheLastSlotCountsAsHired()
    {
        Play.StartCompleted();
        TapjoyUnity.Tapjoy.SetBalance(100000);
        // Left from the first page reaches ch_-7. Even with 100000 gems, its gem hire is refused
        // and nothing is spent.
        Play.Do("tap SellswordBtn", "tap Left", "tap GemHire");
        Assert.Equal(("Not enough gems", 100000), (Lobby.infoLbl.text, csData.Inst.Gem));

        // Slots 1 to 14 taken: the tweet's hire lands in slot 15, the last, and is seen there.
        for (int i = 5; i < 15; i++)
            csData.Inst.Set(csWords.TRUE_ID + i, 1);
        // Slots 1 to 14 are taken, so the hire lands in slot 15. A second tweet writes nothing,
        // not even slot 0.
        Post();
        Assert.Equal(-7, csData.Inst.GetInt(csWords.CLASS + 15));
        Post();
        Assert.Equal(0, csData.Inst.GetInt(csWords.TRUE_ID + 0));
        // Moving away and back redraws the page, which counts the last slot's knight as hired.
        Play.Do("tap Right", "tap Left");
        Assert.Equal("hired", Play.Find<csSellsword>().hiredLbl.text);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void GooglePlayScreensSignInFirstWhenNotSignedIn()
    {
        // Builds a bare start with no Play.Start, so Google Play has not signed in yet.
        EngineHost.Reset();
        Scenes.Register();
        Application.LoadLevel(0);
        EngineHost.Frame();
        // Asking for achievements first connects and signs in. It does not open the achievements
        // screen on that call.
        Play.Find<csGooglePlay>().ShowAchievement();
        Assert.True(Play.Printed("[GooglePlay] Connect -> signed in"));
        Assert.False(Play.Printed("[GooglePlay] ShowAchievementsUI"));
        Assert.Empty(Play.Errors);
    }
}
