using UnityEngine;

/// <summary>The "battle" scene. Common builds the parts that a special stage shares with it.</summary>
public static class Battle
{
    public static void Build()
    {
        csBattleManager bm = Kit.Add<csBattleManager>("BattleManager");
        Transform ui = Common(bm, Kit.Add<csTreasureManager>("TreasureManager"));
        Transform result = ui.FindChild("ResultBox");
        Kit.Wire(result.FindChild("NextBtn").gameObject, bm, "StartBtn");
        GameObject shopBtn = Kit.Button("ShopBtn", result, bm, "ShopBtn");
        shopBtn.SetActive(false);
        Kit.Set(bm, "shopBtn", shopBtn);
        Kit.Button("HelpBtn", ui.FindChild("PauseBox"), bm, "HelpBtn");
        Kit.Set(bm, "helpBox", Kit.Obj("HelpBox", ui, false));

        // csShop on an object of its own, so that Inst finds it while its box is shut.
        csShop shop = Kit.Add<csShop>("Shop", ui);
        GameObject box = Kit.Obj("ShopBox", ui, false);
        Kit.Set(bm, "shopBox", box);
        UIPanel panel = Kit.Add<UIPanel>("ShopPanel", box.transform);
        panel.baseClipRegion = new Vector4(0, 0, 370, 300);
        Kit.Set(shop, "shopDplBox", Kit.Obj("ShopDplBox", panel.transform).transform);
        foreach (string f in new[] { "explainLabel", "sellLabel", "shopGoldLbl", "redgemLbl", "infoLbl" })
            Kit.Set(shop, f, Kit.Label(f, box.transform));
        Kit.Set(shop, "highLightTf", Kit.Obj("HighLight", box.transform, false).transform);
        Kit.Button("SellBtn", box.transform, shop, "Sell");
        Kit.Button("CloseBtn", box.transform, bm, "ShopBtn");

        GameObject tutorial = Kit.Obj("BattleTutorial", ui);
        tutorial.tag = "Tutorial";
        csBattleTutorial bt = tutorial.AddComponent<csBattleTutorial>();
        Kit.Set(bt, "tutorLbl", Kit.Label("TutorLbl", tutorial.transform));
        Kit.Button("ContinueBtn", tutorial.transform, bt, "Continue");
    }

    /// <summary>
    /// What a battle and a special stage share. ctl (csBattleManager or csSpecial) gets csSkillAttack,
    /// its pauseBox (with ResumeBtn and BackBtn), tappedPanel and waveLbl, QuitBtn (its Quit) and the
    /// result box's ReplayBtn and BackBtn; loot (csTreasureManager or csSpecial) gets the result box's
    /// six treasureSprs and treasureLbls. Also csBattleStat (its ResultBox holds a blank NextBtn),
    /// the object tagged Destroy, csGaugeManager, csGrid, csMapManager with Map and Background,
    /// csPanelHolder, csObjectPool (0 panels, 1 hit numbers, 2 coins, 3 and 7 enemies (Unit/b), 4 item
    /// cards, the skill effect), csHUDManager, csCoinDestination, csMusic and csSoundManager.
    /// Returns the UI root.
    /// </summary>
    public static Transform Common(MonoBehaviour ctl, MonoBehaviour loot)
    {
        Prefabs.Register();
        ctl.gameObject.AddComponent<csSkillAttack>();
        Transform ui = Kit.Obj("UI").transform;
        GameObject pause = Kit.Obj("PauseBox", ui, false);
        Kit.Set(ctl, "pauseBox", pause);
        Kit.Set(ctl, "tappedPanel", Kit.Add<UISprite>("TappedPanel", ui));
        Kit.Set(ctl, "waveLbl", Kit.Label("WaveLbl", ui));
        Kit.Button("ResumeBtn", pause.transform, ctl, "ResumeBtn");
        Kit.Button("BackBtn", pause.transform, ctl, "BackBtn");
        Kit.Button("QuitBtn", ui, ctl, "Quit");

        csBattleStat stat = Kit.Add<csBattleStat>("BattleStat");
        GameObject result = Kit.Obj("ResultBox", ui, false);
        Kit.Set(stat, "resultBox", result);
        Kit.Set(stat, "nextBtn", Kit.Obj("NextBtn", result.transform));
        Kit.Button("ReplayBtn", result.transform, ctl, "ReplayBtn");
        Kit.Button("BackBtn", result.transform, ctl, "BackBtn");
        foreach (string f in new[] { "goldLabel", "turnLabel", "victoryLbl", "awardLbl" })
            Kit.Set(stat, f, Kit.Label(f, ui));
        ui.FindChild("victoryLbl").gameObject.SetActive(false);
        ui.FindChild("awardLbl").gameObject.SetActive(false);
        Kit.Set(stat, "resultGDLabel", Kit.Label("resultGDLabel", result.transform));
        UISprite[] sprs = Kit.Many(6, i => Kit.Add<UISprite>("Treasure" + i, result.transform));
        Kit.Set(loot, "treasureSprs", sprs);
        Kit.Set(loot, "treasureLbls", Kit.Many(6, i => Kit.Label("TreasureLbl" + i, sprs[i].transform)));
        Kit.Obj("Destroy", ui).tag = "Destroy";

        csGaugeManager gauge = Kit.Add<csGaugeManager>("GaugeManager");
        gauge.timeGauge = Kit.Add<UISprite>("TimeGauge", ui);
        gauge.skillGauge = Kit.Add<UISprite>("SkillGauge", ui);
        Kit.Add<csGrid>("Grid");
        Kit.Add<csMapManager>("MapManager");
        Kit.Obj("Map").tag = "Map";
        Kit.Obj("Background").tag = "Background";
        Kit.Add<csPanelHolder>("PanelHolder", ui);
        GameObject enemy = (GameObject)Resources.Load("Unit/b");
        csObjectPool pool = Kit.Add<csObjectPool>("ObjectPool");
        pool.poolList = new[] { Kit.Pool(Prefabs.Panel(), 0), Kit.Pool(Prefabs.Hud(), 10), Kit.Pool(Prefabs.Coin(), 0), Kit.Pool(enemy, 0),
            Kit.Pool(Prefabs.ItemCard("Item"), 0), Kit.Pool(null, 0), Kit.Pool(null, 0), Kit.Pool(enemy, 6) };
        pool.skill = Kit.Pool(EngineHost.Prefab("Skill"), 0);
        Kit.Add<csHUDManager>("HUDManager");
        Kit.Add<csCoinDestination>("CoinDestination", ui).transform.localPosition = new Vector3(-300, 600, 0);
        Kit.Audio<csMusic>("Music", 1, 1);
        Kit.Audio<csSoundManager>("SoundManager", 4, 11);
        return ui;
    }
}
