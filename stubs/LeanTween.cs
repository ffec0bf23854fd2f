// Stand-in for the LeanTween library: moves, rotations, canvas fades and delayed calls that run on
// the player loop's frames, with the eases the game uses. Only the calls the game's scripts make.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Only linear and two sine eases exist here; LeanTween itself has many more ease types.
/// </summary>
public enum LeanTweenType { linear, easeInOutSine, easeOutSine }

public class LTDescr
{
    internal GameObject target;
    internal float time, delay, elapsed;
    internal Func<Action<float>> begin;
    internal Action<float> update;
    internal Action onComplete;
    internal LeanTweenType ease;

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setDelay(float seconds)
    {
        delay = seconds;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    // begin runs once the delay is over: it takes the start value and returns the step to apply.
    static LTDescr Add(GameObject target, float time, Func<Action<float>> begin)
    {
        LTDescr tween = new LTDescr { target = target, time = time, begin = begin };
        tweens.Add(tween);
        return tween;
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time) => Add(gameObject, time, () =>
    {
        Vector3 from = gameObject.transform.position;
        return t => gameObject.transform.position = Vector3.Lerp(from, to, t);
    });

    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time) => Add(gameObject, time, () =>
    {
        Quaternion from = gameObject.transform.rotation;
        return t => gameObject.transform.rotation = Quaternion.Slerp(from, Quaternion.Euler(to), t);
    });

    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time) => Add(gameObject, time, () =>
    {
        Quaternion from = gameObject.transform.localRotation;
        return t => gameObject.transform.localRotation = Quaternion.Slerp(from, Quaternion.Euler(to), t);
    });

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time) => Add(canvasGroup.gameObject, time, () =>
    {
        float from = canvasGroup.alpha;
        return t => canvasGroup.alpha = from + (to - from) * t;
    });

    public static LTDescr delayedCall(float delayTime, Action callback) => Add(null, delayTime, () => t => { }).setOnComplete(callback);

    public static void cancel(GameObject gameObject) => tweens.RemoveAll(tween => ReferenceEquals(tween.target, gameObject));

    public static bool isTweening(GameObject gameObject) => tweens.Exists(tween => ReferenceEquals(tween.target, gameObject));

    /// <summary>Steps every tween by one frame; a finished one is dropped and calls back.</summary>
    internal static void Run(float deltaTime)
    {
        foreach (LTDescr tween in tweens.ToList())
        {
            if (!tweens.Contains(tween)) continue;
            if (!(tween.target is null) && !tween.target)
            {
                tweens.Remove(tween);
                continue;
            }
            tween.elapsed += deltaTime;
            if (tween.elapsed < tween.delay) continue;
            tween.update ??= tween.begin();
            float t = tween.time > 0 ? Math.Min(1, (tween.elapsed - tween.delay) / tween.time) : 1;
            tween.update(Ease(tween.ease, t));
            if (t < 1) continue;
            tweens.Remove(tween);
            tween.onComplete?.Invoke();
        }
    }

    static float Ease(LeanTweenType ease, float t) =>
        ease == LeanTweenType.easeInOutSine ? (1 - MathF.Cos(MathF.PI * t)) / 2 :
        ease == LeanTweenType.easeOutSine ? MathF.Sin(MathF.PI * t / 2) : t;

    internal static void Clear() => tweens.Clear();
}
