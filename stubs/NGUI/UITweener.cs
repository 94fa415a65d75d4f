// Stand-in for NGUI's UITweener and its kinds TweenPosition (localPosition), TweenScale (localScale) and
// TweenAlpha (the alpha of its object's UIWidget). While enabled, Update waits `delay`, moves the factor over
// `duration`, applies the eased value; at the end it sets the end value, disables itself and runs onFinished.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
        BounceOut
    }

    public static UITweener current;

    public Method method = Method.Linear;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float factor;
    private float direction = 1f;
    private float waited;

    public float tweenFactor
    {
        get { return factor; }
        set { factor = Mathf.Clamp01(value); }
    }

    public float amountPerDelta
    {
        get { return direction; }
    }

    private void Update()
    {
        float dt = Time.deltaTime;
        if (waited < delay)
        {
            waited += dt;
            if (waited < delay)
            {
                return;
            }
            dt = waited - delay;
        }
        factor += (duration > 0f ? dt / duration : 1f) * direction;
        bool finished = direction > 0f ? factor >= 1f : factor <= 0f;
        factor = Mathf.Clamp01(factor);
        Sample(factor, finished);
        if (!finished)
        {
            return;
        }
        enabled = false;
        UITweener previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(onFinished);
        }
        finally
        {
            current = previous;
        }
    }

    public void Sample(float f, bool isFinished)
    {
        OnUpdate(Ease(Mathf.Clamp01(f)), isFinished);
    }

    private float Ease(float f)
    {
        switch (method)
        {
            case Method.EaseIn:
                return 1f - MathF.Sin(0.5f * MathF.PI * (1f - f));
            case Method.EaseOut:
                return MathF.Sin(0.5f * MathF.PI * f);
            case Method.EaseInOut:
                return f - MathF.Sin(2f * MathF.PI * f) / (2f * MathF.PI);
            case Method.BounceIn:
                return 1f - Bounce(1f - f);
            case Method.BounceOut:
                return Bounce(f);
            default:
                return f;
        }
    }

    // A ball dropped from 1 that bounces three times, landing on 1 at f = 1.
    private static float Bounce(float f)
    {
        const float k = 7.5625f;
        if (f < 1f / 2.75f)
        {
            return k * f * f;
        }
        if (f < 2f / 2.75f)
        {
            f -= 1.5f / 2.75f;
            return k * f * f + 0.75f;
        }
        if (f < 2.5f / 2.75f)
        {
            f -= 2.25f / 2.75f;
            return k * f * f + 0.9375f;
        }
        f -= 2.625f / 2.75f;
        return k * f * f + 0.984375f;
    }

    protected abstract void OnUpdate(float value, bool isFinished);

    public void Play()
    {
        Play(true);
    }

    // Plays from the current factor towards the end (forward) or the start.
    public void Play(bool forward)
    {
        direction = forward ? 1f : -1f;
        enabled = true;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    // Back to the start of the current direction, with the delay to wait again, and applies that start value (as NGUI does).
    public void ResetToBeginning()
    {
        waited = 0f;
        factor = direction > 0f ? 0f : 1f;
        Sample(factor, false);
    }

    public void SetOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Set(onFinished, del);
    }

    public void SetOnFinished(EventDelegate del)
    {
        EventDelegate.Set(onFinished, del);
    }

    // Appends another callback, even one already in the list (it then runs once more).
    public void AddOnFinished(EventDelegate.Callback del)
    {
        onFinished.Add(new EventDelegate(del));
    }

    public void AddOnFinished(EventDelegate del)
    {
        onFinished.Add(del);
    }

    public void RemoveOnFinished(EventDelegate del)
    {
        EventDelegate.Remove(onFinished, del);
    }

    // Gets or adds the tweener on go and sets it to play forward from the start over duration.
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.TryGetComponent(out T found) ? found : go.AddComponent<T>();
        tween.duration = duration;
        tween.direction = 1f;
        tween.waited = 0f;
        tween.factor = 0f;
        tween.enabled = true;
        if (duration <= 0f)
        {
            tween.Sample(1f, true);
            tween.enabled = false;
        }
        return tween;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float value, bool isFinished)
    {
        transform.localPosition = from * (1f - value) + to * value;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = go.TryGetComponent(out TweenPosition found) ? found : go.AddComponent<TweenPosition>();
        tween.from = go.transform.localPosition;
        tween.to = pos;
        return Begin<TweenPosition>(go, duration);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float value, bool isFinished)
    {
        transform.localScale = from * (1f - value) + to * value;
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = go.TryGetComponent(out TweenScale found) ? found : go.AddComponent<TweenScale>();
        tween.from = go.transform.localScale;
        tween.to = scale;
        return Begin<TweenScale>(go, duration);
    }
}

public class TweenAlpha : UITweener
{
    [Range(0f, 1f)] public float from = 1f;
    [Range(0f, 1f)] public float to = 1f;
    private float alpha = 1f;

    // The alpha of the UIWidget on this object (kept here when there is none).
    public float value
    {
        get { return TryGetComponent(out UIWidget w) ? w.alpha : alpha; }
        set
        {
            alpha = value;
            if (TryGetComponent(out UIWidget w))
            {
                w.alpha = value;
            }
        }
    }

    protected override void OnUpdate(float f, bool isFinished)
    {
        value = Mathf.Lerp(from, to, f);
    }
}
