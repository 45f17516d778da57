using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>The host's typed commands: wait, call, tap, touch, key, show.</summary>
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
        string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return;
        switch (w[0])
        {
            case "wait":
                EngineHost.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
                break;
            case "call":
                Call(w[1], w.Length > 2 ? w[2] : null);
                break;
            case "tap":
                Tap(w[1], w.Length > 2 ? int.Parse(w[2]) : 1);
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
                foreach (UILabel lbl in UnityEngine.Object.FindObjectsOfType<UILabel>())
                    Debug.Log(lbl.name + ": " + lbl.text);
                break;
            default:
                Debug.Log("unknown command: " + line);
                break;
        }
    }

    /// <summary>What a button's onClick does: calls a public method of the live component, with a new
    /// object named arg for a GameObject parameter, a label showing arg for a UILabel one, else arg.</summary>
    static void Call(string target, string arg)
    {
        string[] tm = target.Split('.');
        Type type = typeof(csData).Assembly.GetType(tm[0]);
        UnityEngine.Object live = type == null ? null : UnityEngine.Object.FindObjectOfType(type);
        MethodInfo m = type?.GetMethods().FirstOrDefault(x => x.Name == tm[1] && x.GetParameters().Length == (arg == null ? 0 : 1));
        if (!live || m == null)
        {
            Debug.Log("nothing to call: " + target);
            return;
        }
        object[] args = m.GetParameters().Select(p => Argument(p.ParameterType, arg)).ToArray();
        m.Invoke(live, args);
    }

    static object Argument(Type type, string arg)
    {
        if (type == typeof(GameObject))
            return new GameObject(arg);
        if (type == typeof(UILabel))
        {
            UILabel lbl = new GameObject("Label").AddComponent<UILabel>();
            lbl.text = arg;
            return lbl;
        }
        return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    /// <summary>Clicks the n-th active object of that name: its UIButton's onClick.</summary>
    static void Tap(string name, int n)
    {
        GameObject go = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name).Skip(n - 1).FirstOrDefault();
        UIButton button = go == null ? null : go.GetComponent<UIButton>();
        if (button == null)
            Debug.Log("nothing to tap: " + name);
        else
            EventDelegate.Execute(button.onClick);
    }
}
