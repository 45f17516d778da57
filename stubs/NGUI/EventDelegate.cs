// Stand-in for NGUI's EventDelegate: a target's method, found by name, called with its parameters' objects (or a field of one).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public class Parameter
    {
        public UnityEngine.Object obj;
        public string field;
        public Type expectedType;

        internal object Value()
        {
            return field == null ? obj : obj.GetType().GetField(field).GetValue(obj);
        }
    }

    readonly MonoBehaviour target;
    readonly MethodInfo method;

    public Parameter[] parameters { get; private set; }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        parameters = Array.ConvertAll(method.GetParameters(), p => new Parameter());
    }

    public void Execute()
    {
        method.Invoke(target, Array.ConvertAll(parameters, p => p != null ? p.Value() : null));
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        list.Add(ev);
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate ev in list.ToArray())
        {
            ev.Execute();
        }
    }
}
