/*
 * Builds the lobby scene in code. It makes a UI root, the lobby's manager components and object
 * pools, and then one box per menu, each handed to csLobbyManager or to the manager that fills it.
 * Fields and handlers are named by strings passed to Kit, so each string has to match a member of
 * the component it is given to. Build does all of this in one call. The helpers below make the
 * pooled card templates, the seven-stage rows, the clipped grids and the five-star rows that
 * several boxes reuse.
 */
using UnityEngine;

/// <summary>Scene 1, "setting": the lobby, its managers and the boxes its buttons open.</summary>
public static class Lobby
{
    /// <summary>Chapter tab t lists chapters first[t] to first[t + 1] - 1 (those SPECIAL_CLEAR t lets the
    /// battle go on to), then its special stage s(t + 1); the last tab holds s4 to s7.</summary>
    static readonly int[] firstChapter = { 0, 9, 18, 27, 33 };

    /// <summary>
    /// The managers and the pool are made first because the boxes below hand them labels, buttons
    /// and grids. Everything visible hangs under the UI root transform ui.
    /// </summary>
    public static void Build()
    {
        GameObject root = Kit.Obj("UI Root");
        root.AddComponent<UIRoot>();
        root.AddComponent<csUIRootModifier>();
        Transform ui = root.transform;

        GameObject managers = Kit.Obj("LobbyManager");
        csLobbyManager lm = managers.AddComponent<csLobbyManager>();
        csSkillManager skills = managers.AddComponent<csSkillManager>();
        csDeployBoxManager deploy = Kit.Add<csDeployBoxManager>("DeployBoxManager");
        csMercManager mercs = Kit.Add<csMercManager>("MercManager");
        csItemManager items = Kit.Add<csItemManager>("ItemManager");
        csObjectPool pool = Kit.Add<csObjectPool>("ObjectPool");
        // A card's place in this array is the pool number that the DeployCard and MercCard
        // summaries use, so the order must stay deploy, merc, item.
        pool.poolList = new[] { Kit.Pool(DeployCard(), 0), Kit.Pool(MercCard(), 15), Kit.Pool(Prefabs.ItemCard("ItemCard"), 0) };
        // csSkillManager takes its rows from this pool through csObjectPool.Inst.GetSkill. It then
        // looks up the lvLbl, nameLbl and explaLbl children that SkillRow creates.
        pool.skill = Kit.Pool(SkillRow(), 0);
        Kit.Audio<csMusic>("BGM", 1, 1);
        Kit.Audio<csSoundManager>("SoundManager", 4, 4);

        // Each box is made under the UI root and also given to the lobby manager under the same
        // name. So every string passed here must be a field of csLobbyManager, such as chapterBox
        // or quitBox.
        GameObject Box(string field)
        {
            GameObject box = Kit.Obj(field, ui, false);
            Kit.Set(lm, field, box);
            return box;
        }

        // The lobby itself: title, gold and gems, the buttons.
        Kit.Obj("TitlePanel-1", ui);
        Transform info = Kit.Add<UIPanel>("InfoPanel10", ui).transform;
        Transform buttons = Kit.Add<UIPanel>("ButtonPanel-1", ui).transform;
        lm.goldLbl = Kit.Label("goldLbl", info);
        lm.redgemLbl = Kit.Label("redgemLbl", info);
        lm.awardLbl = Kit.Label("awardLbl", info);
        // The award label is moved far above the view and hidden. awardSpr is its child, so the
        // sprite moves and hides with it.
        lm.awardLbl.transform.localPosition = Vector3.up * 1000;
        lm.awardLbl.gameObject.SetActive(false);
        lm.awardSpr = Kit.Add<UISprite>("awardSpr", lm.awardLbl.transform);
        lm.infoLbl = Kit.Label("infoLbl", ui);
        lm.infoLbl.gameObject.SetActive(false);
        // Each string is both the button's name and the csLobbyManager method it calls. These must
        // match the method names letter for letter, with spellings such as Acheivement kept as
        // they are.
        foreach (string method in new[] { "MercBtn", "ItemBtn", "SkillBtn", "SoundBtn", "StatisticBtn", "RedgemBtn", "SellswordBtn",
            "DungeonChapterBtn", "ShowOfferWall", "ShowAd", "Acheivement", "Leaderboard", "Quit" })
            Kit.Button(method, buttons, lm, method);
        // Unlike the buttons above, ReadyBtn has a different name from its handler, ChapterBtn.
        Kit.Button("ReadyBtn", buttons, lm, "ChapterBtn");
        // The endless-mode button s8 shares SpecialBtn with the special stages on the chapter
        // pages. It starts hidden and is kept by the lobby manager as infiniteBtn.
        GameObject infinite = Kit.Button("s8", buttons, lm, "SpecialBtn");
        infinite.SetActive(false);
        Kit.Set(lm, "infiniteBtn", infinite);
        // KingsLoad calls the deploy manager, yet it is the lobby manager that receives it,
        // hidden, as kingsload.
        GameObject kingsload = Kit.Button("KingsLoad", buttons, deploy, "KingsLoad");
        kingsload.SetActive(false);
        Kit.Set(lm, "kingsload", kingsload);

        // Chapters and stages. locks: 0-6 the stages of a chapter, 7-12 the special stages s2-s7 (the endless
        // mode's s8 shows once the ending is seen).
        GameObject[] locks = new GameObject[13];
        GameObject chapterBox = Box("chapterBox");
        lm.newStagePointers = Kit.Many(2, i => Kit.Obj("NewStagePointer" + i, chapterBox.transform));
        // Each tab's UIToggledObjects has only its own page in the activate list. chapterTfs keeps
        // the tab transforms in order, 0 to 3.
        lm.chapterTfs = Kit.Many(4, t =>
        {
            GameObject page = Kit.Obj("Page" + t, chapterBox.transform, false);
            for (int c = firstChapter[t]; c < firstChapter[t + 1]; c++)
                Kit.Button(c.ToString(), page.transform, lm, "SelectStage");
            // For tabs 0-2 the bound equals the start, so each tab gets one special stage: s1, s2
            // or s3. Tab 3 runs s from 4 to 7.
            for (int s = t + 1; s <= (t < 3 ? t + 1 : 7); s++)
            {
                GameObject special = Kit.Button("s" + s, page.transform, lm, "SpecialBtn");
                // s1 never gets a lock. Special stage s goes to index 5 + s, so s2 lands at 7 and
                // s7 at 12, just past the stage locks 0-6.
                if (s > 1)
                    locks[5 + s] = Kit.Obj("Lock", special.transform);
            }
            GameObject tab = Kit.Obj("Tab" + t, chapterBox.transform);
            UIToggledObjects toggled = tab.AddComponent<UIToggledObjects>();
            toggled.activate.Add(page);
            return Kit.Wire(tab, toggled, "OnClick").transform;
        });
        // Stages fills locks 0-6, which the chapter pages never touch. So the two steps can run in
        // either order before the array is handed over.
        Stages(Box("stageBox"), "Stage", lm, locks);
        Kit.Set(lm, "locks", locks);

        GameObject dungeonBox = Box("dungeonChapterBox");
        Kit.Fill(dungeonBox.AddComponent<csDungeon>());
        Transform scroll = Kit.Obj("ScrollViewPanel1", dungeonBox.transform).transform;
        for (int c = 0; c < 10; c++)
            Kit.Button(c.ToString(), scroll, lm, "SelectDungeon");
        GameObject[] dungeonLocks = new GameObject[7];
        // The dungeon stage row has its own seven-entry array, which Stages fills entirely.
        Stages(Box("dungeonStageBox"), "DungeonStage", lm, dungeonLocks);
        Kit.Set(lm, "dungeonLocks", dungeonLocks);

        // Deploy: the knights' cards (pool 0) in a clipped grid, six slots l0-l5.
        GameObject deployBox = Box("deployBox");
        Kit.Set(deploy, "charaInDplBx", Grid(deployBox.transform));
        Kit.Set(deploy, "highlightBox", Kit.Obj("highlightBox", deployBox.transform, false));
        // The slot buttons l0-l5 all call SelectLoc. Their sprites go into iconSprs in the same
        // order, so slot i's icon is iconSprs[i].
        deploy.iconSprs = Kit.Many(6, i => Kit.Button("l" + i, deployBox.transform, deploy, "SelectLoc").AddComponent<UISprite>());
        Kit.Button("StartBtn", deployBox.transform, deploy, "StartBtn");
        Kit.Label("deployHint", deployBox.transform).gameObject.AddComponent<csLocalize>().id = StringUID.INFO_DEPLOY;

        // The boxes that csMercManager, csItemManager and csSkillManager fill.
        GameObject mercBox = Box("mercBox");
        lm.addUnitGoldLbl = Kit.Label("addUnitGoldLbl", mercBox.transform);
        GameObject charaInfo = Kit.Obj("charaInfoBox", mercBox.transform, false);
        Kit.Button("StanceChangeBtn", charaInfo.transform, mercs, "StanceChangeBtn");
        // csTransformerBox is a plain serializable class, not a component. So it is made with new,
        // its private box field is filled by name, and the whole object then goes to the merc
        // manager.
        csTransformerBox transformer = new csTransformerBox();
        Kit.Set(transformer, "box", Kit.Obj("transformerBox", mercBox.transform, false));
        Kit.Set(mercs, "charaInfoBox", charaInfo);
        GameObject kingBox = Kit.Obj("kingBox", mercBox.transform, false);
        Kit.Set(mercs, "kingBox", kingBox);
        Kit.Button("KingBtn", charaInfo.transform, mercs, "KingBtn");
        Kit.Button("KingConfirmBtn", kingBox.transform, mercs, "KingConfirmBtn");
        Kit.Set(mercs, "transformerBox", transformer);
        Kit.Set(mercs, "charaInMrcBx", Grid(mercBox.transform));
        // The open knight: its view (level up, equipment slots 0-4) and its weapon's view.
        GameObject knight = Kit.Obj("charaView", charaInfo.transform);
        GameObject weapon = Kit.Obj("weaponView", charaInfo.transform, false);
        Kit.Set(mercs, "charaView", knight);
        Kit.Set(mercs, "weaponView", weapon);
        Kit.Set(mercs, "classSpr", Kit.Add<UISprite>("classSpr", knight.transform));
        Kit.Set(mercs, "stars", Stars(knight));
        foreach (string f in new[] { "classLbl", "lvLbl", "hpLbl", "atkLbl", "defLbl", "lckLbl", "unitCostLbl", "traitLbl" })
            Kit.Set(mercs, f, Kit.Label(f, knight.transform));
        Kit.Button("LevelUpBtn", knight.transform, mercs, "Promote");
        // Five equipment buttons named 0 to 4 sit on the knight view, but they call EquipmentBtn
        // on the item manager, not on the merc manager.
        for (int slot = 0; slot < 5; slot++)
            Kit.Button(slot.ToString(), knight.transform, items, "EquipmentBtn");
        Kit.Set(mercs, "weaponSpr", Kit.Add<UISprite>("weaponSpr", weapon.transform));
        foreach (string f in new[] { "wpLvLbl", "wpStarLbl", "wpAtkLbl", "wpDefLbl", "weaponCostLbl" })
            Kit.Set(mercs, f, Kit.Label(f, weapon.transform));
        Kit.Set(mercs, "resultLbls", Kit.Many(4, i =>
        {
            UILabel result = Kit.Label("resultLbl" + i, charaInfo.transform);
            result.gameObject.SetActive(false);
            return result;
        }));

        Transform itemBox = Box("itemBox").transform;
        Kit.Set(items, "itemDplBox", Grid(itemBox));
        Kit.Set(items, "highLightTf", Kit.Obj("highlight", itemBox, false).transform);
        Kit.Set(items, "explainLbl", Kit.Label("explainLbl", itemBox));
        // SellBtn is created first so that sellLbl can be its child. The item manager gets the
        // label, not the button.
        Kit.Set(items, "sellLbl", Kit.Label("sellLbl", Kit.Button("SellBtn", itemBox, items, "Sell").transform));
        Transform skillBox = Box("skillBox").transform;
        Kit.Set(skills, "transformerBox", Kit.Obj("transformerBox", skillBox, false));
        Kit.Set(skills, "skillDplBox", Kit.Obj("skillList", skillBox).transform);

        // Options: sound, music, block direction, credits, links.
        Transform soundBox = Box("soundBox").transform;
        lm.sfxSpr = Kit.Button("SFXBtn", soundBox, lm, "SFXSpeaker").AddComponent<UISprite>();
        lm.mscSpr = Kit.Button("MusicBtn", soundBox, lm, "MusicSpeaker").AddComponent<UISprite>();
        lm.blockDirSpr = Kit.Button("BlockDirBtn", soundBox, lm, "BlockDirection").AddComponent<UISprite>();
        foreach (string method in new[] { "CreditBtn", "Homepage", "Instagram", "Twitter", "Facebook", "GooglePlayStore",
            "PlayFunHomepage", "PlayFunFacebook", "PlayFunTwitter" })
            Kit.Button(method, soundBox, lm, method);
        Kit.Label("Label", Box("creditBox").transform, "Credits").transform.localPosition = new Vector3(0, -800, 0);

        Transform quitBox = Box("quitBox").transform;
        GameObject warningBox = Kit.Obj("warningBox", quitBox);
        Kit.Set(lm, "warningBox", warningBox);
        UIToggle never = Kit.Add<UIToggle>("NeverShowAgain", warningBox.transform);
        // The delegate's first parameter is bound to the toggle's value field. NGUI reads that
        // field each time onChange fires and passes the current value to OnNeverShowAgain.
        EventDelegate onChange = new EventDelegate(lm, "OnNeverShowAgain");
        onChange.parameters[0].obj = never;
        onChange.parameters[0].field = "value";
        EventDelegate.Add(never.onChange, onChange);
        Kit.Wire(never.gameObject, never, "OnClick");
        Kit.Button("QuitYes", quitBox, lm, "QuitYes");
        // QuitNo calls the same Quit handler as the lobby's own Quit button.
        Kit.Button("QuitNo", quitBox, lm, "Quit");

        // Statistics: eight labels, 46 collection sprites dark until found, the Google+ button.
        GameObject statBox = Box("statBox");
        csStatistic stat = statBox.AddComponent<csStatistic>();
        Kit.Set(stat, "lbls", Kit.Many(8, i => Kit.Label("stat" + i, statBox.transform)));
        // Black is the not-yet-found look. csStatistic receives the sprites in order, chara0 to
        // chara45.
        stat.charaSprs = Kit.Many(46, i =>
        {
            UISprite spr = Kit.Add<UISprite>("chara" + i, statBox.transform);
            spr.color = new Color(0, 0, 0);
            return spr;
        });
        statBox.AddComponent<csGooglePlusButton>();

        Transform redgemBox = Box("redgemBox").transform;
        // Six buttons named 0 to 5 all call BuyGem. Each holds a label named payLbl, and payLbls
        // keeps these labels in button order.
        lm.payLbls = Kit.Many(6, i => Kit.Label("payLbl", Kit.Button(i.ToString(), redgemBox, lm, "BuyGem").transform));

        GameObject sellswordBox = Box("sellswordBox");
        csSellsword sellsword = sellswordBox.AddComponent<csSellsword>();
        Kit.Fill(sellsword);
        foreach (string method in new[] { "Left", "Right", "GemHire" })
            Kit.Button(method, sellswordBox.transform, sellsword, method);

        // The lobby tutorial: the lobby manager destroys it once the tutorial is complete.
        GameObject tutorialGo = Kit.Obj("Tutorial", ui);
        // Unity throws when assigning a tag that is not defined in the project's tag list.
        tutorialGo.tag = "Tutorial";
        csTutorial tutorial = tutorialGo.AddComponent<csTutorial>();
        tutorial.taptocon = Kit.Button("taptocon", tutorialGo.transform, tutorial, "Continue");
        tutorial.finger = Kit.Button("finger", tutorialGo.transform, tutorial, "TutorBtn").transform;
        tutorial.backBtn = Kit.Button("backBtn", tutorialGo.transform, tutorial, "Quit");
        tutorial.comment = Kit.Obj("comment", tutorialGo.transform, false);
        tutorial.tutorLbl = Kit.Label("tutorLbl", tutorial.comment.transform);
        Kit.Set(tutorial, "develSprite", Kit.Add<UISprite>("develSprite", tutorial.comment.transform));
        tutorial.finger.gameObject.SetActive(false);
        tutorial.backBtn.SetActive(false);
    }

    /// <summary>Seven stage buttons whose labels read 1-7 (SelectStage2 parses them), each with its lock.</summary>
    static void Stages(GameObject box, string name, csLobbyManager lm, GameObject[] locks)
    {
        for (int i = 0; i < 7; i++)
        {
            GameObject button = Kit.Obj(name + (i + 1), box.transform);
            Kit.Wire(button, lm, "SelectStage2", Kit.Label("Label", button.transform, (i + 1).ToString()));
            locks[i] = Kit.Obj("Lock", button.transform);
        }
    }

    /// <summary>Pool 0: a knight's card; csDeployBoxManager wires its button.</summary>
    static GameObject DeployCard()
    {
        GameObject card = EngineHost.Prefab("DeployCard");
        csDeployTemplate template = card.AddComponent<csDeployTemplate>();
        card.AddComponent<UIButton>();
        Kit.Fill(template);
        template.highlightGo.SetActive(false);
        Kit.Set(template, "starGos", Stars(card));
        return card;
    }

    /// <summary>Pool 1: a knight's card in the merc box; csMercManager wires its button.</summary>
    static GameObject MercCard()
    {
        GameObject card = EngineHost.Prefab("MercCard");
        csMercTemplate template = card.AddComponent<csMercTemplate>();
        card.AddComponent<UIButton>();
        Kit.Fill(template);
        Kit.Set(template, "stars", Stars(card));
        return card;
    }

    /// <summary>The skill pool: a learned skill's row.</summary>
    static GameObject SkillRow()
    {
        GameObject row = EngineHost.Prefab("SkillRow");
        // These names are exactly the ones csSkillManager.Label looks up with FindChild.
        foreach (string name in new[] { "lvLbl", "nameLbl", "explaLbl" })
            Kit.Label(name, row.transform);
        return row;
    }

    /// <summary>A clipped scroll view of four cards a row and the grid the cards go in.</summary>
    static Transform Grid(Transform box)
    {
        UIPanel view = Kit.Add<UIPanel>("ScrollView", box);
        // In NGUI the clip region is centre x, centre y, width, height, which makes a 380 by 296
        // window centred on the panel.
        view.baseClipRegion = new Vector4(0, 0, 380, 296);
        return Kit.Obj("Grid", view.transform).transform;
    }

    static GameObject[] Stars(GameObject card)
    {
        return Kit.Many(5, i => Kit.Obj("star" + i, card.transform));
    }
}
