/*
 * Plays the lobby scene as a new user would, through Play. Play.Start opens a fresh save; a
 * culture name switches the language and keepSave reuses the last save. StartCompleted opens a
 * save with the tutorial done. Play.Do feeds the scene taps, key presses, touches and waits, and
 * the assertions read labels, sprites, csData and lines printed to EngineHost.Log. Lobby is found
 * on every use, so it follows whichever manager the latest start produced.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The lobby's jobs, played through the host as a new user would.</summary>
public class LobbyTests
{
    static csLobbyManager Lobby { get { return Play.Find<csLobbyManager>(); } }

    static void OpenDeploy(int stage)
    {
        Play.Do("tap ReadyBtn", "tap 0", "wait 0.1", "tap Stage" + stage, "wait 0.1");
    }

    static bool[] Locks(GameObject box, string stage)
    {
        // Stages 1 to 7 each have a Lock child; FindChild reaches it whether shown or not, and
        // activeSelf tells whether that stage is locked.
        return Enumerable.Range(1, 7).Select(i => box.transform.FindChild(stage + i + "/Lock").gameObject.activeSelf).ToArray();
    }

    static bool Playing(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<AudioSource>().Any(a => a.gameObject.name == name && a.isPlaying);
    }

    [Fact]
    public void StartOpensTheLobbyOnANewSaveAndASecondStartKeepsACompletedOne()
    {
        Play.Start();
        csData data = csData.Inst;
        Assert.Equal("setting", Application.loadedLevelName);
        Assert.Equal(new[] { 1, 1, 1, 1, 0 }, Enumerable.Range(1, 5).Select(i => data.GetInt(csWords.TRUE_ID + i)));
        // A new save places units 3, 2 and 1 in slots 3, 4 and 5 and leaves slots 0 to 2 empty.
        Assert.Equal(new[] { 0, 0, 0, 3, 2, 1 }, Enumerable.Range(0, 6).Select(i => data.GetInt(csWords.LOCATION + i)));
        Assert.Equal(15, data.MaxChar);
        Assert.Equal(1, data.GetInt(csWords.CLEAR_STAGE));
        Assert.Equal(1, data.GetInt(csWords.RING_QUANT + 1));
        Assert.Equal(5, data.GetInt(csWords.MISC_QUANT + 18));
        Assert.Equal(LanguageUID.ENGLISH, Linguist.Inst.currentLanguage);
        Assert.Equal("0", Lobby.goldLbl.text);
        Assert.Equal("0", Lobby.redgemLbl.text);
        Play.Do("wait 1");
        // Compared to one decimal place.
        Assert.Equal(235, GameObject.Find("TitlePanel-1").transform.localPosition.y, 1);
        Assert.True(GameObject.Find("InfoPanel10").GetComponent<UIPanel>().alpha >= 1);
        Assert.Equal(csLobbyManager.UISTATE.TUTORIAL, Lobby.uiState);
        Assert.Equal("The Princess has been kidnapped by monsters", Play.Find<csTutorial>().tutorLbl.text);
        Assert.Empty(Play.Errors);

        Play.Start("ko-KR");
        Assert.Equal(LanguageUID.KOREAN, Linguist.Inst.currentLanguage);

        // The save survives a second start only once the tutorial is complete.
        Play.Start();
        csData.Inst.Set(csWords.GOLD, 777L);
        Play.Start(keepSave: true);
        Assert.Equal("0", Lobby.goldLbl.text);
        csData.Inst.Set(csWords.GOLD, 777L);
        csData.Inst.Set(csWords.TUTORIAL_COMPLETE, true);
        Play.Start(keepSave: true);
        Assert.Equal("777", Lobby.goldLbl.text);
        // No object tagged Tutorial exists, so the tutorial was skipped.
        Assert.Null(GameObject.FindWithTag("Tutorial"));
        Assert.Equal(csLobbyManager.UISTATE.LOBBY, Lobby.uiState);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void ATapReachesOnlyWhatTheScreenOffersAndRunsAFrame()
    {
        // A new save: the tutorial's panel covers the lobby; its own controls reach the game.
        Play.Start();
        Play.Do("tap ReadyBtn");
        // The tap lands on the tutorial's panel: the chapter box stays closed and the host prints
        // why.
        Assert.Equal((false, true), (Lobby.ChapterBox.activeSelf, Play.Printed("ReadyBtn is under the tutorial")));
        Play.Do("tap taptocon");
        Assert.NotEqual("The Princess has been kidnapped by monsters", Play.Find<csTutorial>().tutorLbl.text);

        // Active locks: a stage beyond the cleared one, a special stage not yet opened, a dungeon stage.
        Play.StartCompleted();
        Play.Do("tap ReadyBtn", "tap Tab1", "tap 9", "wait 0.1", "tap Stage1", "tap Tab3", "tap s5");
        // Neither the deploy box opened nor Special changed, so the locked stage and the unopened
        // special stage both refused the tap.
        Assert.Equal((null, 0), (GameObject.Find("deployBox"), csData.Inst.Special));
        Assert.True(Play.Printed("Stage1 is locked"));
        // Two back keys close the open boxes; show prints each label as name: text, which the next
        // line reads.
        Play.Do("key escape", "key escape", "tap DungeonChapterBtn", "show");
        Assert.Contains(EngineHost.Log, l => l.StartsWith("classLbl: ") && l.Length > "classLbl: ".Length);
        Play.Do("tap 0", "wait 0.1", "tap DungeonStage2");
        Assert.Equal(csLobbyManager.UISTATE.DUNGEONSTAGE, Lobby.uiState);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void SoundMusicAndBlockTogglesAreSavedAndReadBack()
    {
        Play.StartCompleted();
        // A completed save starts with the music on.
        Assert.True(Playing("BGM"));
        Play.Do("tap SoundBtn", "tap SFXBtn", "tap MusicBtn", "tap BlockDirBtn");
        // ClickSound is called directly to check that a click makes no sound while SFX is off.
        Lobby.ClickSound();
        string[] off = { "audioOff", "musicOff", "arrowDown" };
        Assert.Equal(off, new[] { Lobby.sfxSpr.spriteName, Lobby.mscSpr.spriteName, Lobby.blockDirSpr.spriteName });
        Play.Do("show");
        Assert.True(Play.Printed("SFXBtn: [audioOff]"));
        Assert.False(Playing("BGM"));
        Assert.False(Playing("SoundManager"));

        // Restarting on the kept save shows that all three choices were saved and read back.
        Play.Start(keepSave: true);
        Assert.Equal(off, new[] { Lobby.sfxSpr.spriteName, Lobby.mscSpr.spriteName, Lobby.blockDirSpr.spriteName });
        Assert.True(csData.Inst.IsDownward);
        Assert.False(Playing("BGM"));
        Lobby.ClickSound();
        Assert.False(Playing("SoundManager"));
        Play.Do("tap SoundBtn", "tap SFXBtn", "tap MusicBtn");
        Lobby.ClickSound();
        Assert.Equal("audioOn", Lobby.sfxSpr.spriteName);
        Assert.True(Playing("BGM"));
        Assert.True(Playing("SoundManager"));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void StatisticsShowTheSavedCountsAndSwapTheBannerForTheGooglePlusButton()
    {
        Play.StartCompleted();
        csData data = csData.Inst;
        data.Set(csWords.INFINITE_WAVE, 4);
        data.Set(csWords.TOTAL_TAP, 40);
        data.Set(csWords.SUCCESS_TAP, 30);
        data.Set(csWords.KILL, 12);
        data.Set(csWords.DEATH, 5);
        data.Set(csWords.CLASS_DISCV + (int)csWords.ClassName.M10, 1);
        Play.Do("tap StatisticBtn");
        Func<int, string> stat = i => GameObject.Find("stat" + i).GetComponent<UILabel>().text;
        Assert.EndsWith("5", stat(0));
        Assert.EndsWith("12", stat(5));
        // 2.40 is 12 / 5, the kills over the deaths set above, with two decimals.
        Assert.EndsWith("2.40", stat(7));
        UISprite[] charas = Play.Find<csStatistic>().charaSprs;
        // Only M10 was marked discovered, so the third sprite, M11's, is not drawn white.
        Assert.Equal(new[] { true, true, false }, charas.Take(3).Select(s => s.color == Color.white));
        Assert.Equal("ch_" + (int)csWords.ClassName.M11, charas[2].spriteName);
        // The banner is hidden while the statistics box is open and shown again once it closes.
        Assert.Equal("[Ads] banner hidden", EngineHost.Log.Last(l => l.StartsWith("[Ads]")));
        Assert.True(Play.Printed("[GooglePlus] button for https://market.android.com/details?id=" + csInfo.Inst.PKGName + ", shown"));

        Play.Do("tap StatisticBtn");
        Assert.Null(GameObject.Find("statBox"));
        Assert.Equal("[Ads] banner shown", EngineHost.Log.Last(l => l.StartsWith("[Ads]")));
        Assert.Equal("[GooglePlus] hide", EngineHost.Log.Last(l => l.StartsWith("[GooglePlus]")));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void CreditsRollUntilATap()
    {
        Play.StartCompleted();
        Play.Do("tap SoundBtn", "tap CreditBtn", "wait 1");
        Transform label = GameObject.Find("creditBox").transform.FindChild("Label");
        // After a second of rolling, the credits label has moved up from -800; the closing touch
        // puts it back there.
        Assert.True(label.localPosition.y > -800);
        Play.Do("touch .5 .5");
        Assert.Null(GameObject.Find("creditBox"));
        Assert.Equal(-800, label.localPosition.y);
        // Closing the credits returns to the SOUND state they were opened from.
        Assert.Equal(csLobbyManager.UISTATE.SOUND, Lobby.uiState);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void BackKeyOpensTheQuitBoxAndQuitYesQuitsAfterTheExitAd()
    {
        Play.StartCompleted();
        Play.Do("key escape");
        // The box does not open on the same frame: 0.2 s later the warning box is up and the exit
        // ad has been requested.
        Assert.Null(GameObject.Find("quitBox"));
        Play.Do("wait 0.2");
        Assert.NotNull(GameObject.Find("warningBox"));
        Assert.True(Play.Printed("[Ads] Show video"));

        // Back again closes it and forgets the exit ad, so QuitYes does nothing.
        Play.Do("key escape");
        Lobby.QuitYes();
        Assert.Null(GameObject.Find("quitBox"));
        Assert.False(EngineHost.QuitRequested);

        // The warning's "never show again" check, then the box again without it.
        Play.Do("key escape", "wait 0.2", "tap NeverShowAgain", "key escape", "key escape", "wait 0.2");
        Assert.NotNull(GameObject.Find("quitBox"));
        Assert.Null(GameObject.Find("warningBox"));
        Play.Do("tap QuitYes");
        Assert.True(EngineHost.QuitRequested);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void ChapterAndStageChoiceLockTheStagesBeyondTheClearedOne()
    {
        Play.StartCompleted();
        // 23 = 2 * 10 + 2 + 1, so the newest open stage is chapter 2's third: the pointers mark
        // Tab0 and chapter button 2, and only Stage1 to Stage3 are unlocked.
        csData.Inst.Set(csWords.CLEAR_STAGE, 23);
        Play.Do("tap ReadyBtn");
        csLobbyManager lobby = Lobby;
        Assert.True(lobby.ChapterBox.activeSelf);
        Assert.Equal("Tab0", lobby.newStagePointers[0].transform.parent.name);
        Assert.Equal("2", lobby.newStagePointers[1].transform.parent.name);
        Play.Do("tap 2", "wait 0.1");
        Assert.Equal(csLobbyManager.UISTATE.STAGE, lobby.uiState);
        Assert.Equal(new[] { false, false, false, true, true, true, true }, Locks(lobby.StageBox, "Stage"));
        // Stage buttons count from 1, so Stage3 stores Stage 2.
        Play.Do("tap Stage3");
        Assert.Equal(2, csData.Inst.Chapter);
        Assert.Equal(2, csData.Inst.Stage);
        Assert.False(lobby.ChapterBox.activeSelf);
        Assert.NotNull(GameObject.Find("deployBox"));

        // A special stage's gate has no chapter of its own: the pointer goes to that special stage.
        csData.Inst.Set(csWords.CLEAR_STAGE, 91);
        // 91 = 9 * 10 + 0 + 1, the count that opens s1 in SpecialButtonsWaitForTheirClearStage.
        Play.Do("key escape", "tap ReadyBtn");
        Assert.Equal("s1", lobby.newStagePointers[1].transform.parent.name);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void DeployPlacesKnightsSavesTheFormationAndStartsWithFour()
    {
        Play.StartCompleted();
        // Opens chapter 0's first two stages, so Stage2 can be chosen.
        csData.Inst.Set(csWords.CLEAR_STAGE, 2);
        OpenDeploy(2);
        csDeployBoxManager deploy = Play.Find<csDeployBoxManager>();
        // Four cards, one for each unit whose TRUE_ID is 1 on a new save.
        Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<csDeployTemplate>().Length);
        Assert.Equal(new[] { "empty", "empty", "empty", "ch_0", "ch_0", "ch_0" }, deploy.iconSprs.Select(s => s.spriteName));
        // With card 4 chosen, tapping l3, which holds unit 3, changes nothing.
        Play.Do("tap DeployCard(Clone) 4", "tap l3");
        Assert.Equal(new[] { 0, 0, 0, 3, 2, 1 }, csData.Inst.Locs);
        // l0 puts unit 4 in slot 0; l5 then empties slot 5, leaving three knights.
        Play.Do("tap l0", "tap l5");
        Assert.Equal(new[] { 4, 0, 0, 3, 2, 0 }, csData.Inst.Locs);
        Assert.Equal("empty", deploy.iconSprs[5].spriteName);
        Play.Do("tap StartBtn");
        // Three knights are one short, so StartBtn only shows the hint.
        Assert.Equal("Place at least 4 knights", Lobby.infoLbl.text);

        Play.Do("key escape");
        // Backing out of the box saves the formation to the LOCATION keys.
        Assert.Equal(new[] { 4, 0, 0, 3, 2, 0 }, Enumerable.Range(0, 6).Select(i => csData.Inst.GetInt(csWords.LOCATION + i)));
        OpenDeploy(2);
        Play.Do("tap DeployCard(Clone) 1", "tap l5", "tap StartBtn");
        Assert.Empty(Play.Errors);
        Play.Do("wait 0.2");
        // Starting passes through the load scene on its way to battle.
        Assert.True(Play.Printed("[scene] load"));
        Assert.True(Play.Printed("[scene] battle"));
    }

    [Fact]
    public void SpecialButtonsWaitForTheirClearStage()
    {
        Play.StartCompleted();
        Play.Do("tap ReadyBtn", "tap s1");
        // With CLEAR_STAGE still 1, the tap on s1 is ignored.
        Assert.Equal(0, csData.Inst.Special);
        Assert.Null(GameObject.Find("deployBox"));
        csData.Inst.Set(csWords.CLEAR_STAGE, 91);
        Play.Do("tap s1");
        Assert.Equal(1, csData.Inst.Special);
        Assert.NotNull(GameObject.Find("deployBox"));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void LinkButtonsOpenTheirAddresses()
    {
        Play.StartCompleted();
        Play.Do("tap SoundBtn");
        foreach (string link in new[] { "Homepage", "Instagram", "Twitter", "Facebook", "GooglePlayStore", "PlayFunHomepage", "PlayFunFacebook", "PlayFunTwitter" })
            Play.Do("tap " + link);
        // Each of the eight link buttons prints one OpenURL line.
        Assert.Equal(8, EngineHost.Log.Count(l => l.StartsWith("OpenURL http")));
        Assert.True(Play.Printed("OpenURL https://play.google.com/store/apps/details?id=" + csInfo.Inst.PKGName));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void DungeonShowsTheRewardOfTheDayAndOpensItsStages()
    {
        Play.StartCompleted();
        csData.Inst.Set(csWords.DUNGEON_CLEAR_STAGE, 23);
        Play.Do("tap DungeonChapterBtn", "wait 0.1");
        csDungeon dungeon = Play.Find<csDungeon>();
        int day = DateTime.Now.Day;
        // The reward follows the day's parity: an even day shows ch_-8, an odd one ch_-9.
        Assert.Equal(day % 2 == 0 ? "ch_-8" : "ch_-9", dungeon.iconSpr.spriteName);
        Kit.Set(dungeon, "day", day + 1);
        // Moving day on by one flips the parity; SendMessage reruns SetReward so the icon and
        // label follow.
        dungeon.SendMessage("SetReward", SendMessageOptions.DontRequireReceiver);
        int cls = day % 2 == 0 ? -9 : -8;
        Assert.Equal("ch_" + cls, dungeon.iconSpr.spriteName);
        Assert.Contains(csInfo.Inst.GetClassName(cls), dungeon.classLbl.text);

        csLobbyManager lobby = Lobby;
        Assert.Equal("2", lobby.newStagePointers[1].transform.parent.name);
        Play.Do("tap 2", "wait 0.1");
        Assert.Equal(csLobbyManager.UISTATE.DUNGEONSTAGE, lobby.uiState);
        Assert.True(csData.Inst.IsDungeon);
        Assert.Equal(2, csData.Inst.Chapter);
        // DUNGEON_CLEAR_STAGE 23 unlocks the dungeon's stages 1 to 3, as CLEAR_STAGE 23 does for
        // chapter 2.
        Assert.Equal(new[] { false, false, false, true, true, true, true }, Locks(GameObject.Find("dungeonStageBox"), "DungeonStage"));
        // The back key, then the on-screen one, close the stages and then the dungeon.
        Play.Do("key escape");
        // The back key closes only the stage box, leaving the chapter box open.
        Assert.Equal((false, true), (GameObject.Find("dungeonStageBox") != null, GameObject.Find("dungeonChapterBox") != null));
        Play.Do("tap Quit");
        Assert.Equal((null, csLobbyManager.UISTATE.LOBBY), (GameObject.Find("dungeonChapterBox"), lobby.uiState));
        Assert.Empty(Play.Errors);
    }
}
