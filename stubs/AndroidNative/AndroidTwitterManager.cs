// Stand-in for the Android native plug-in's Twitter: Init signs in; Post prints the text and answers success on the next frame (a test's FailNextPost() makes one fail).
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
    TWResult answer;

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
        answer = new TWResult(ok);
    }

    // The plug-in's answer comes back on a later frame, not inside the call.
    void Update()
    {
        TWResult result = answer;
        answer = null;
        if (result != null)
            OnPostingCompleteAction?.Invoke(result);
    }
}
