// Stand-in for the LeanTween package (not the real package): linear tweens that advance each frame by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Starts and cancels tweens; a tween ends when done, cancelled, or its GameObject is destroyed.</summary>
public class LeanTween
{
    internal static readonly List<LTDescr> tweens = new List<LTDescr>();

    /// <summary>
    /// An empty body here, whereas the real LeanTween.init allocates its pool of tweens; this stub
    /// needs no setup because tweens is a list that grows as tweens are added.
    /// </summary>
    public static void init() { }

    public static void cancel(GameObject gameObject)
    {
        foreach (LTDescr t in tweens) if (ReferenceEquals(t.gameObject, gameObject)) t.done = true;
        tweens.RemoveAll(t => t.done);
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Add(gameObject, time, r => callOnUpdate(from + (to - from) * r));
    }

    public static LTDescr value(GameObject gameObject, Action<Color> callOnUpdate, Color from, Color to, float time)
    {
        return Add(gameObject, time, r => callOnUpdate(Color.Lerp(from, to, r)));
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Transform tr = gameObject.transform;
        float from = tr.localPosition.y;
        return Add(gameObject, time, r => { Vector3 p = tr.localPosition; p.y = from + (to - from) * r; tr.localPosition = p; });
    }

    static LTDescr Add(GameObject gameObject, float time, Action<float> apply)
    {
        LTDescr t = new LTDescr { gameObject = gameObject, time = time, apply = apply };
        tweens.Add(t);
        return t;
    }

    internal static void Update()
    {
        foreach (LTDescr t in tweens.ToArray())
        {
            if (t.done) continue;
            if (t.gameObject == null) { t.done = true; tweens.Remove(t); continue; }
            t.passed += Time.deltaTime;
            float r = t.time > 0f ? Mathf.Clamp01(t.passed / t.time) : 1f;
            t.apply(r);
            if (r >= 1f && !t.done)
            {
                t.done = true;
                tweens.Remove(t);
                if (t.onComplete != null) t.onComplete();
            }
        }
    }
}

/// <summary>One running tween.</summary>
public class LTDescr
{
    internal GameObject gameObject;
    internal float time, passed;
    internal Action<float> apply;
    internal Action onComplete;
    internal bool done;

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }
}
