// Stand-in for DOTween (DG.Tweening): the tweens this game starts, advanced by Engine.Frame in scaled
// or unscaled time, going on after a scene change.
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DG.Tweening;

public enum Ease { Linear, OutBack }

public class Tween
{
    internal object target;
    internal Func<Vector3> get;
    internal Action<Vector3> set;
    internal Vector3 start, end, shake;
    internal bool started, unscaled;
    internal float duration, delay, elapsed;
    /// <summary>
    /// Defaults to Linear here, while DOTween's own default ease is OutQuad.
    /// </summary>
    Ease ease;
    Action onUpdate;

    public Tween SetEase(Ease e) { ease = e; return this; }
    public Tween SetDelay(float seconds) { delay = seconds; return this; }
    public Tween SetUpdate(bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }
    public Tween ChangeStartValue(Vector3 value) { start = value; started = true; return this; }
    public Tween OnUpdate(Action action) { onUpdate = action; return this; }

    // Returns true when the tween has ended.
    internal bool Step(float dt)
    {
        elapsed += dt;
        if (elapsed < delay)
        {
            return false;
        }
        if (!started)
        {
            start = get();
            started = true;
        }
        float t = Math.Min(1, (elapsed - delay) / duration);
        float u = t - 1, e = ease == Ease.Linear ? t : 1 + 2.70158f * u * u * u + 1.70158f * u * u;
        set(shake.x == 0 ? start + (end - start) * e
            : start + new Vector3(Random.Range(-1f, 1f) * shake.x, Random.Range(-1f, 1f) * shake.y, Random.Range(-1f, 1f) * shake.z) * (1 - t));
        onUpdate?.Invoke();
        return t >= 1;
    }
}

public static class DOTween
{
    static List<Tween> tweens = new List<Tween>();

    public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
    {
        return Add(null, () => new Vector3(getter(), 0, 0), v => setter(v.x), new Vector3(endValue, 0, 0), duration);
    }

    internal static Tween Add(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
    {
        Tween t = new Tween { target = target, get = get, set = set, end = end, duration = duration };
        tweens.Add(t);
        return t;
    }

    internal static void Kill(object target) => tweens.RemoveAll(t => t.target == target);

    internal static void Step(float scaledDelta, float unscaledDelta)
    {
        foreach (Tween t in tweens.ToArray())
        {
            if (tweens.Contains(t) && t.Step(t.unscaled ? unscaledDelta : scaledDelta))
            {
                tweens.Remove(t);
            }
        }
    }
}

public static class ShortcutExtensions
{
    public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
    {
        return DOTween.Add(target, () => target.localScale, v => target.localScale = v, endValue, duration);
    }

    // A random shake that ends back at the starting scale.
    public static Tween DOShakeScale(this Transform target, float duration, Vector3 strength)
    {
        Tween t = DOTween.Add(target, () => target.localScale, v => target.localScale = v, Vector3.zero, duration);
        t.shake = strength;
        return t;
    }

    public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
    {
        return DOTween.Add(target, () => new Vector3(target.alpha, 0, 0), v => target.alpha = v.x, new Vector3(endValue, 0, 0), duration);
    }

    public static void DOKill(this Component target) => DOTween.Kill(target);
}
