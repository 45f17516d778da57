/*
 * Reads the Android package info once at startup. It stores the version code, and whether the
 * package name differs from csInfo.Inst.PKGName, in static fields that other code can read.
 */
using UnityEngine;

public class csGajja : MonoBehaviour
{
	public static int currentCode;
	public static bool isGajja;

	void Start()
	{
		AndroidAppInfoLoader.ActionPacakgeInfoLoaded += OnPackageInfoLoaded;
		SA_Singleton<AndroidAppInfoLoader>.Instance.LoadPackageInfo();
	}

	void OnPackageInfoLoaded(PackageAppInfo packageInfo)
	{
		// Unsubscribes first, so a later package-info load doesn't run this handler again.
		AndroidAppInfoLoader.ActionPacakgeInfoLoaded -= OnPackageInfoLoaded;
		string str = SA_Singleton<AndroidAppInfoLoader>.Instance.PacakgeInfo.versionCode;
		// int.Parse throws if the version code is not a plain integer string.
		currentCode = int.Parse(str);
		
		str = SA_Singleton<AndroidAppInfoLoader>.Instance.PacakgeInfo.packageName;
		if (str != csInfo.Inst.PKGName)
		{
			isGajja = true;
		}
	}
}
