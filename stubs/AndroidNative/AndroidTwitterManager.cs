// Stand-in for the Android native plug-in's Twitter: Init signs in; Post prints the text and answers success (a test's FailNextPost() makes one fail).
using System;
using UnityEngine;

public class TWResult
{
    public bool IsSucceeded { get; private set; }

    public TWResult(bool isSucceeded)
    {
        IsSucceeded = isSucceeded;
    }
}

public class AndroidTwitterManager : SA_Singleton<AndroidTwitterManager>
{
    bool failNext;

    public event Action<TWResult> OnPostingCompleteAction;

    public bool IsAuthed { get; private set; }

    // Test hook: the next Post fails.
    public static void FailNextPost()
    {
        Instance.failNext = true;
    }

    public void Init()
    {
        IsAuthed = true;
        Debug.Log("[Twitter] Init -> signed in");
    }

    public void Post(string status)
    {
        bool ok = !failNext;
        failNext = false;
        Debug.Log("[Twitter] Post \"" + status + "\"" + (ok ? " -> posted" : " -> failed"));
        OnPostingCompleteAction?.Invoke(new TWResult(ok));
    }
}
