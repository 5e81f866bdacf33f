// Small working replacement for the LeanTween tweening library (not served): value, moveLocal,
// alphaCanvas, delayedCall and cancel, advanced once a frame in scaled or unscaled time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTDescr
{
    internal GameObject target;
    internal float duration, elapsed, from, to = 1f;
    internal bool ignoreTimeScale, easeInOutCirc;
    internal Action<float> apply;
    Action<float> onUpdate;
    Action onComplete;

    public LTDescr setOnUpdate(Action<float> action)
    {
        onUpdate = action;
        return this;
    }

    public LTDescr setOnComplete(Action action)
    {
        onComplete = action;
        return this;
    }

    public LTDescr setIgnoreTimeScale(bool ignore)
    {
        ignoreTimeScale = ignore;
        return this;
    }

    public LTDescr setEaseInOutCirc()
    {
        easeInOutCirc = true;
        return this;
    }

    /// <summary>Returns true when the tween has landed on its end value.</summary>
    internal bool Advance()
    {
        elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
        float k = !easeInOutCirc ? t : t < 0.5f
            ? (1f - Mathf.Sqrt(1f - 4f * t * t)) / 2f
            : (Mathf.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f) / 2f;
        apply?.Invoke(k);
        onUpdate?.Invoke(from + (to - from) * k);
        if (t < 1f)
        {
            return false;
        }
        onComplete?.Invoke();
        return true;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LeanTween()
    {
        Engine.OnFrame += () =>
        {
            foreach (var tween in tweens.ToList())
            {
                if (tweens.Contains(tween) && tween.Advance())
                {
                    tweens.Remove(tween);
                }
            }
        };
    }

    static LTDescr Add(GameObject target, float time, Action<float> apply)
    {
        var tween = new LTDescr { target = target, duration = time, apply = apply };
        tweens.Add(tween);
        return tween;
    }

    /// <summary>setOnUpdate receives the value between from and to.</summary>
    public static LTDescr value(float from, float to, float time)
    {
        var tween = Add(null, time, null);
        tween.from = from;
        tween.to = to;
        return tween;
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        var transform = gameObject.transform;
        Vector3 from = transform.localPosition;
        return Add(gameObject, time, k => transform.localPosition = Vector3.Lerp(from, to, k));
    }

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        float from = canvasGroup.alpha;
        return Add(canvasGroup.gameObject, time, k => canvasGroup.alpha = from + (to - from) * k);
    }

    public static LTDescr delayedCall(GameObject gameObject, float delay, Action action) => Add(gameObject, delay, null).setOnComplete(action);

    public static void cancel(GameObject gameObject) => tweens.RemoveAll(t => t.target == gameObject);
}
