// Stand-in for the Android native plug-in's toast, message box and preloader: each prints one line (the preloader keeps whether it shows).
using UnityEngine;

public class AndroidToast
{
    public static void ShowToastNotification(string text, int duration)
    {
        Debug.Log("[Toast] " + text);
    }
}

public class AndroidMessage
{
    public static void Create(string title, string message)
    {
        Debug.Log("[Message] " + title + ": " + message);
    }
}

public class AndroidNativeUtility
{
    public static bool PreloaderShown { get; private set; }

    public static void ShowPreloader(string title, string message)
    {
        PreloaderShown = true;
        Debug.Log("[Preloader] show: " + message);
    }

    public static void HidePreloader()
    {
        PreloaderShown = false;
        Debug.Log("[Preloader] hide");
    }
}
