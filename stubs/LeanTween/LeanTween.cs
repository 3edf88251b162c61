// Stand-in for the LeanTween tweening library: the tweens the scripts start, advanced once per frame
// (after every Update) by UnityEngine.EngineHost.afterUpdate; scaled time unless told to ignore it.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInSine, easeInQuad, easeInCubic, easeOutCubic }

public class LTDescr
{
    internal GameObject go;
    internal float time, delay, passed;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal bool ignoreTimeScale, started, removed;
    internal Action begin;                  // reads the start value when the delay is over
    internal Action<LTDescr, float> apply;  // sets the value for an eased ratio; 1 gives the end value
    internal Action<float> onUpdateFloat;
    internal Action<Color> onUpdateColor;
    internal Action onComplete;

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { ignoreTimeScale = useUnScaledTime; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { onUpdateFloat = onUpdate; return this; }
    public LTDescr setOnUpdate(Action<Color> onUpdate) { onUpdateColor = onUpdate; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
}

public static class LeanTween
{
    /// <summary>
    /// The list has no limit; real LeanTween has a fixed number of tween slots, set by
    /// LeanTween.init, and logs an error when they run out.
    /// </summary>
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static bool hooked;

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(gameObject, time, null, (d, r) => { if (d.onUpdateFloat != null) d.onUpdateFloat(L(from, to, r)); });
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return value(gameObject, from, to, time).setOnUpdate(callOnUpdate);
    }

    public static LTDescr value(GameObject gameObject, Color from, Color to, float time)
    {
        return Add(gameObject, time, null, (d, r) =>
        {
            if (d.onUpdateColor != null)
                d.onUpdateColor(new Color(L(from.r, to.r, r), L(from.g, to.g, r), L(from.b, to.b, r), L(from.a, to.a, r)));
        });
    }

    /// <summary>Tweens the anchoredPosition of rectTrans.</summary>
    public static LTDescr move(RectTransform rectTrans, Vector2 to, float time)
    {
        Vector2 from = Vector2.zero;
        return Add(rectTrans.gameObject, time, () => from = rectTrans.anchoredPosition,
            (d, r) => rectTrans.anchoredPosition = new Vector2(L(from.x, to.x, r), L(from.y, to.y, r)));
    }

    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        float from = 0f;
        return Add(gameObject, time, () => from = gameObject.transform.position.x, (d, r) =>
        {
            Vector3 p = gameObject.transform.position;
            p.x = L(from, to, r);
            gameObject.transform.position = p;
        });
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        float from = 0f;
        return Add(gameObject, time, () => from = gameObject.transform.localPosition.y, (d, r) =>
        {
            Vector3 p = gameObject.transform.localPosition;
            p.y = L(from, to, r);
            gameObject.transform.localPosition = p;
        });
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = Vector3.zero;
        return Add(gameObject, time, () => from = gameObject.transform.localScale,
            (d, r) => gameObject.transform.localScale = new Vector3(L(from.x, to.x, r), L(from.y, to.y, r), L(from.z, to.z, r)));
    }

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        float from = 0f;
        return Add(canvasGroup.gameObject, time, () => from = canvasGroup.alpha, (d, r) => canvasGroup.alpha = L(from, to, r));
    }

    public static void cancel(GameObject gameObject)
    {
        cancel(gameObject, false);
    }

    /// <summary>Stops every tween started on gameObject; with callOnComplete their completions run now.</summary>
    public static void cancel(GameObject gameObject, bool callOnComplete)
    {
        List<LTDescr> gone = tweens.FindAll(d => ReferenceEquals(d.go, gameObject));
        foreach (LTDescr d in gone)
            Remove(d);
        if (callOnComplete)
            foreach (LTDescr d in gone)
                if (d.onComplete != null) d.onComplete();
    }

    static LTDescr Add(GameObject gameObject, float time, Action begin, Action<LTDescr, float> apply)
    {
        if (!hooked)
        {
            hooked = true;
            EngineHost.afterUpdate += Update;
        }
        LTDescr d = new LTDescr { go = gameObject, time = time, begin = begin, apply = apply };
        tweens.Add(d);
        return d;
    }

    static void Remove(LTDescr d)
    {
        d.removed = true;
        tweens.Remove(d);
    }

    // Runs over a snapshot: completions may start or cancel tweens; new ones first move next frame.
    static void Update()
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.removed)
                continue;
            if (d.go == null)
            {
                Remove(d);
                continue;
            }
            float dt = d.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            if (d.delay > 0f)
            {
                d.delay -= dt;
                if (d.delay > 0f)
                    continue;
                dt = -d.delay;
            }
            if (!d.started)
            {
                d.started = true;
                if (d.begin != null) d.begin();
            }
            d.passed += dt;
            if (d.passed < d.time)
            {
                d.apply(d, Ease(d.ease, d.passed / d.time));
                continue;
            }
            Remove(d);
            d.apply(d, 1f);
            if (d.onComplete != null) d.onComplete();
        }
    }

    static float L(float from, float to, float r)
    {
        return r >= 1f ? to : from + (to - from) * r;
    }

    /// <summary>
    /// Only these five curves exist here. The real library has many more ease types, and types not
    /// listed fall back to linear.
    /// </summary>
    static float Ease(LeanTweenType type, float t)
    {
        switch (type)
        {
            case LeanTweenType.easeInSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeInCubic: return t * t * t;
            case LeanTweenType.easeOutCubic: t -= 1f; return t * t * t + 1f;
            default: return t;
        }
    }
}
