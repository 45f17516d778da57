// Stand-in for the Android native plug-in's app-info loader: answers this host's own package name (its entry assembly) and version code 1.
using System;
using System.Reflection;
using UnityEngine;

public class PackageAppInfo
{
    public string versionCode;
    public string packageName;
}

public class AndroidAppInfoLoader : SA_Singleton<AndroidAppInfoLoader>
{
    public static event Action<PackageAppInfo> ActionPacakgeInfoLoaded;

    public PackageAppInfo PacakgeInfo;

    public void LoadPackageInfo()
    {
        Assembly host = Assembly.GetEntryAssembly();
        PacakgeInfo = new PackageAppInfo { packageName = host != null ? host.GetName().Name : "host", versionCode = "1" };
        Debug.Log("[AppInfo] LoadPackageInfo -> " + PacakgeInfo.packageName + " " + PacakgeInfo.versionCode);
        ActionPacakgeInfoLoaded?.Invoke(PacakgeInfo);
    }
}
