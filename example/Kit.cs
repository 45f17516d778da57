using System;
using UnityEngine;

/// <summary>What the scene builders use to make a scene's objects in code.</summary>
public static class Kit
{
    /// <summary>A new object at its parent's origin.</summary>
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;
        }
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    public static UILabel Label(string name, Transform parent, string text = "")
    {
        UILabel lbl = Add<UILabel>(name, parent);
        lbl.text = text;
        return lbl;
    }

    /// <summary>A button whose onClick calls target.method, handing it param (the button itself by default)
    /// when the method takes one.</summary>
    public static GameObject Button(string name, Transform parent, MonoBehaviour target, string method, UnityEngine.Object param = null)
    {
        GameObject go = Obj(name, parent);
        EventDelegate ev = new EventDelegate(target, method);
        if (ev.parameters.Length > 0)
            ev.parameters[0].obj = param ?? go;
        EventDelegate.Add(go.AddComponent<UIButton>().onClick, ev);
        return go;
    }

    public static void Set(object target, string field, object value)
    {
        EngineHost.SetField(target, field, value);
    }

    public static T[] Many<T>(int count, Func<int, T> make)
    {
        T[] items = new T[count];
        for (int i = 0; i < count; i++)
            items[i] = make(i);
        return items;
    }
}
