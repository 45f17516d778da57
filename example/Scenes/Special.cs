using UnityEngine;

/// <summary>The special stages, the chapter's event, the special stage's event, the invitation, the event's maps.</summary>
public static class Special
{
    /// <summary>"special": csSpecial with the battle's parts (Battle.Common).</summary>
    public static void Build()
    {
        csSpecial sp = Kit.Add<csSpecial>("Special");
        Battle.Common(sp, sp);
    }

    /// <summary>"event": the knight and the queen (each with its emotion, shown from End1), two enemies;
    /// the queen and the enemies face away until End2 turns them.</summary>
    public static void BuildEvent()
    {
        csEvent ev = Kit.Add<csEvent>("Event");
        string[] who = { "player", "queen", "enemy1", "enemy2" };
        string[] tfs = { "playerTf", "queenTf", "e1Tf", "e2Tf" };
        for (int i = 0; i < 4; i++)
        {
            Transform tf = Kit.Obj(who[i], ev.transform).transform;
            Kit.Set(ev, tfs[i], tf);
            Kit.Set(ev, who[i] + "Ani", tf.gameObject.AddComponent<tk2dSpriteAnimator>());
            if (i > 0)
                tf.localEulerAngles = new Vector3(0, 180, 0);
            if (i < 2)
                Kit.Set(ev, who[i] + "Emo", Kit.Obj("Emo", tf, false).AddComponent<tk2dSprite>());
        }
    }

    /// <summary>"specialevent": its script alone.</summary>
    public static void BuildSpecialEvent()
    {
        Kit.Add<csSpecialEvent>("SpecialEvent");
    }

    /// <summary>"invite": the knight walking to the right, the figures it passes (each facing away until
    /// then) and the camera following it.</summary>
    public static void BuildInvite()
    {
        csInvite inv = Kit.Add<csInvite>("Invite");
        Transform chara = Kit.Obj("Chara", inv.transform).transform;
        Kit.Set(inv, "charaTf", chara);
        for (int i = 0; i < 3; i++)
        {
            csEnding fig = Kit.Add<csEnding>("Figure" + i, inv.transform);
            fig.transform.localPosition = new Vector3(3 + 3 * i, 0, 0);
            fig.transform.localEulerAngles = new Vector3(0, 180, 0);
            fig.chara = chara;
        }
        Kit.Add<csFollowCamera>("Main Camera").target = chara;
    }

    /// <summary>"map0"-"map4", loaded additively: the event's scenery.</summary>
    public static void BuildMap(int map)
    {
        Kit.Obj("Map" + map).tag = "Map";
        Kit.Obj("Background" + map).tag = "Background";
    }
}
