using UnityEngine;

/// <summary>The prefabs of the battle scenes: those the scripts load from Resources, and the pools'.</summary>
public static class Prefabs
{
    /// <summary>Unit/p (a knight), Unit/b (a boss, walking in), Unit/shopkeeper and Weapon/w_1 to
    /// w_100 (the weapon sprites csData.GetWeaponStar rates), once after each engine reset.</summary>
    public static void Register()
    {
        if (Resources.Load("Unit/p") != null)
            return;
        EngineHost.RegisterResource("Unit/p", Unit("p", false));
        EngineHost.RegisterResource("Unit/b", Unit("b", true));
        EngineHost.RegisterResource("Unit/shopkeeper", EngineHost.Prefab("shopkeeper"));
        for (int i = 1; i <= 100; i++)
        {
            GameObject w = EngineHost.Prefab(csWords.wpnStr + i);
            w.AddComponent<tk2dSprite>().SetSprite(csWords.wpnStr + i);
            EngineHost.RegisterResource("Weapon/" + w.name, w);
        }
    }

    /// <summary>A unit: csUnit, csStat, its sprite and animator, the hand the weapon hangs on and the
    /// HP bar; one that walks in (a boss, an enemy) has csMove.</summary>
    static GameObject Unit(string name, bool walks)
    {
        GameObject u = EngineHost.Prefab(name);
        Kit.Obj("RightHand", u.transform);
        Kit.Obj("HP", u.transform);
        u.AddComponent<tk2dSprite>();
        u.AddComponent<tk2dSpriteAnimator>();
        u.AddComponent<csStat>();
        u.AddComponent<csUnit>();
        if (walks)
            u.AddComponent<csMove>();
        return u;
    }

    /// <summary>A block panel with its four knight icons: csPanel draws icons 0 and 1 for its left side, 2 and 3 for its right.</summary>
    public static GameObject Panel()
    {
        GameObject p = EngineHost.Prefab("Panel");
        UISprite[] icons = Kit.Many(4, i => Kit.Add<UISprite>((i < 2 ? "Left" : "Right") + (i % 2 + 1), p.transform));
        p.AddComponent<csPanel>().unitIcons = icons;
        return p;
    }

    /// <summary>A hit number.</summary>
    public static GameObject Hud()
    {
        GameObject h = EngineHost.Prefab("HUD");
        h.AddComponent<tk2dTextMesh>();
        h.AddComponent<csHUD>();
        return h;
    }

    public static GameObject Coin()
    {
        GameObject c = EngineHost.Prefab("Coin");
        c.AddComponent<csCoin>().anim = c.AddComponent<tk2dSpriteAnimator>();
        return c;
    }

    /// <summary>An item card (the lobby's and the shop's pools): its icon, its quantity and its button.</summary>
    public static GameObject ItemCard(string name)
    {
        GameObject card = EngineHost.Prefab(name);
        UISprite icon = Kit.Add<UISprite>("Icon", card.transform);
        UILabel quant = Kit.Label("Quant", card.transform);
        card.AddComponent<UIButton>();
        csItemTemplate it = card.AddComponent<csItemTemplate>();
        Kit.Set(it, "iconSpr", icon);
        Kit.Set(it, "quantLbl", quant);
        return card;
    }
}
