using System;
using System.Collections.Generic;
using System.Reflection;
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
        return Wire(Obj(name, parent), target, method, param);
    }

    /// <summary>Makes go a button as Button does.</summary>
    public static GameObject Wire(GameObject go, MonoBehaviour target, string method, UnityEngine.Object param = null)
    {
        EventDelegate ev = new EventDelegate(target, method);
        if (ev.parameters.Length > 0)
            ev.parameters[0].obj = param ?? go;
        EventDelegate.Add(go.AddComponent<UIButton>().onClick, ev);
        return go;
    }

    /// <summary>Fills each empty public or [SerializeField] GameObject, Transform or widget field of c
    /// with a new child named after the field.</summary>
    public static void Fill(MonoBehaviour c)
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            Type t = f.FieldType;
            if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.GetValue(c) != null
                || t != typeof(GameObject) && t != typeof(Transform) && !typeof(UIWidget).IsAssignableFrom(t))
                continue;
            GameObject go = Obj(f.Name, c.transform);
            f.SetValue(c, t == typeof(GameObject) ? go : t == typeof(Transform) ? go.transform
                : typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(go, null));
        }
    }

    /// <summary>A player of sounds (csMusic, csSoundManager) with its channels and silent clips of half a second.</summary>
    public static T Audio<T>(string name, int channels, int clips) where T : MonoBehaviour
    {
        T player = Add<T>(name);
        Set(player, "channelCount", channels);
        Set(player, "clips", Many(clips, i => AudioClip.Create("clip" + i, 22050, 1, 44100, false)));
        return player;
    }

    public static csObjectPool.Pool Pool(GameObject prefab, int amount)
    {
        return new csObjectPool.Pool { pooledObject = prefab, pooledAmount = amount, pooledObjects = new List<Transform>() };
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
