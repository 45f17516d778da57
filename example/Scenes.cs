/*
 * Registers each scene name with EngineHost along with the method that builds it. The scenes map0
 * to map4 all use Special.BuildMap, and each one is bound to its own map number.
 */
using UnityEngine;

/// <summary>The scenes in build order, each made in code by its builder.</summary>
public static class Scenes
{
    public static void Register()
    {
        EngineHost.RegisterScene("boot", Boot.Build);
        EngineHost.RegisterScene("setting", Lobby.Build);
        EngineHost.RegisterScene("load", Boot.BuildLoad);
        EngineHost.RegisterScene("battle", Battle.Build);
        EngineHost.RegisterScene("special", Special.Build);
        EngineHost.RegisterScene("event", Special.BuildEvent);
        EngineHost.RegisterScene("specialevent", Special.BuildSpecialEvent);
        EngineHost.RegisterScene("invite", Special.BuildInvite);
        for (int i = 0; i < 5; i++)
        {
            // A C# for loop shares one variable across all its iterations, so this copy is what
            // gives each lambda its own number; without it, every map scene would build map 5.
            int map = i;
            EngineHost.RegisterScene("map" + map, () => Special.BuildMap(map));
        }
    }
}
