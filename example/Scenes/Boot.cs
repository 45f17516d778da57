/*
 * Builds the boot scene's objects in code: a PlayFun object with csPlayFun, and a Data object that
 * carries the save data, the language table and the service scripts. BuildLoad makes the "load"
 * scene's single csLoad object.
 */
using UnityEngine;

/// <summary>Scene 0 and the "load" scene.</summary>
public static class Boot
{
    /// <summary>csPlayFun, and the one object kept across loads: the data and the services.</summary>
    public static void Build()
    {
        new GameObject("PlayFun").AddComponent<csPlayFun>();
        // Singletons such as Linguist.Inst and csAdManager.Inst find their component by type with
        // FindObjectOfType, so the object's name does not matter to them.
        GameObject data = new GameObject("Data");
        data.AddComponent<csData>();
        data.AddComponent<Linguist>();
        data.AddComponent<csInfo>();
        data.AddComponent<csTapjoy>();
        data.AddComponent<csPay>();
        data.AddComponent<csGooglePlay>();
        data.AddComponent<csUpdate>();
        data.AddComponent<csAnalysis>();
        data.AddComponent<csGajja>();
        data.AddComponent<csApp42>();
        data.AddComponent<csTwitter>();
        data.AddComponent<csAdManager>();
        data.AddComponent<csFacebook>();
        data.AddComponent<csPush>();
    }

    public static void BuildLoad()
    {
        new GameObject("Load").AddComponent<csLoad>();
    }
}
