// Stand-in for LeanTween: each tween moves or turns its object over its time in the frame loop, eased, then calls its completion callback.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeSpring }

public class LTDescr
{
    internal GameObject obj;
    internal float time;
    internal Func<Transform, Vector3> get;
    internal Action<Transform, Vector3> set;
    internal Vector3 to;
    Vector3 from;
    float passed = -1f;
    LeanTweenType ease = LeanTweenType.linear;
    Action onComplete;
    bool estimated;

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setUseEstimatedTime(bool useEstimatedTime)
    {
        estimated = useEstimatedTime;
        return this;
    }

    // Advances one frame; true once finished (callback called) or once its object is gone.
    internal bool Step()
    {
        if (obj == null)
        {
            return true;
        }
        Transform tf = obj.transform;
        if (passed < 0f)
        {
            from = get(tf);
            passed = 0f;
        }
        passed += estimated ? Time.unscaledDeltaTime : Time.deltaTime;
        float t = time > 0f ? Math.Min(passed / time, 1f) : 1f;
        set(tf, from + (to - from) * Ease(t));
        if (t < 1f)
        {
            return false;
        }
        if (onComplete != null)
        {
            onComplete();
        }
        return true;
    }

    float Ease(float t)
    {
        if (ease == LeanTweenType.linear)
        {
            return t;
        }
        // Spring: a swing about the end that shrinks to nothing at t = 1, past it first.
        return 1f - (1f - t) * (1f - t) * (float)Math.Cos(3 * Math.PI * t);
    }
}

// Also the hidden "~LeanTween" object's component that runs every tween once a frame.
public class LeanTween : MonoBehaviour
{
    static LeanTween runner;
    readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject, to, time, tf => tf.position, (tf, v) => tf.position = v);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject, to, time, tf => tf.localPosition, (tf, v) => tf.localPosition = v);
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, new Vector3(to, 0, 0), time, tf => tf.localPosition,
            (tf, v) => tf.localPosition = new Vector3(v.x, tf.localPosition.y, tf.localPosition.z));
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, new Vector3(0, to, 0), time, tf => tf.localPosition,
            (tf, v) => tf.localPosition = new Vector3(tf.localPosition.x, v.y, tf.localPosition.z));
    }

    public static LTDescr rotateY(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, new Vector3(0, to, 0), time, tf => tf.localEulerAngles,
            (tf, v) => tf.localEulerAngles = new Vector3(tf.localEulerAngles.x, v.y, tf.localEulerAngles.z));
    }

    // The start value is read on the tween's first frame; only the axis it tweens is written.
    static LTDescr Add(GameObject go, Vector3 to, float time, Func<Transform, Vector3> get, Action<Transform, Vector3> set)
    {
        if (runner == null)
        {
            GameObject host = new GameObject("~LeanTween");
            DontDestroyOnLoad(host);
            runner = host.AddComponent<LeanTween>();
        }
        LTDescr d = new LTDescr { obj = go, to = to, time = time, get = get, set = set };
        runner.tweens.Add(d);
        return d;
    }

    void Update()
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.Step())
            {
                tweens.Remove(d);
            }
        }
    }
}
