using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>The host's typed commands: wait, tap, touch, key, show. Each reaches only what the screen offers.</summary>
public static class Commands
{
    /// <summary>Runs one command; a script's exception is logged and the game goes on, as in the engine.</summary>
    public static void Run(string line)
    {
        try
        {
            Dispatch(line);
        }
        catch (TargetInvocationException e)
        {
            EngineHost.Errors.Add(e.InnerException);
            Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
        }
    }

    static void Dispatch(string line)
    {
        string[] w = line.Trim().Split(' ', 3, System.StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return;
        switch (w[0])
        {
            case "wait":
                EngineHost.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
                break;
            case "tap":
                Tap(w[1], w.Length > 2 ? int.Parse(w[2]) : 1);
                EngineHost.Frame();
                break;
            case "touch":
                EngineHost.Touch(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture));
                EngineHost.Frame();
                break;
            case "key":
                EngineHost.PressKey(w[1]);
                EngineHost.Frame();
                break;
            case "show":
                Show();
                break;
            default:
                Debug.Log("unknown command: " + line);
                break;
        }
    }

    /// <summary>Every visible label's text, sprite's name and toggle's state, from the top of the screen down.</summary>
    static void Show()
    {
        foreach (Component c in Object.FindObjectsOfType<Component>().OrderBy(c => -c.transform.position.y))
        {
            if (c is UILabel lbl)
                Debug.Log(lbl.name + ": " + lbl.text);
            else if (c is UISprite spr && !string.IsNullOrEmpty(spr.spriteName))
                Debug.Log(spr.name + ": [" + spr.spriteName + "]");
            else if (c is UIToggle toggle)
                Debug.Log(toggle.name + ": " + (toggle.value ? "[x]" : "[ ]"));
        }
    }

    /// <summary>Clicks the n-th active object of that name: its UIButton's onClick, unless an active Lock
    /// lies over it or the tutorial's panel covers the screen and it is not one of the tutorial's own.</summary>
    static void Tap(string name, int n)
    {
        GameObject go = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name).Skip(n - 1).FirstOrDefault();
        UIButton button = go == null ? null : go.GetComponent<UIButton>();
        Transform lockTf = go == null ? null : go.transform.FindChild("Lock");
        GameObject tutorial = GameObject.FindWithTag("Tutorial");
        if (button == null)
            Debug.Log("nothing to tap: " + name);
        else if (lockTf != null && lockTf.gameObject.activeSelf)
            Debug.Log(name + " is locked");
        else if (tutorial != null && !Within(go.transform, tutorial.transform))
            Debug.Log(name + " is under the tutorial");
        else
            EventDelegate.Execute(button.onClick);
    }

    static bool Within(Transform t, Transform root)
    {
        return t != null && (t == root || Within(t.parent, root));
    }
}
