// Stand-in for LTDescr (LeanTween tweening plug-in): one running tween and its fluent settings
// (callbacks, easing, loops, time scale).
using System;
using UnityEngine;

public class LTDescr
{
    internal enum Kind { Value, Move, RotateLocal, RotateAroundLocal }

    /// <summary>The id LeanTween.cancel takes; never reused.</summary>
    public int uniqueId;

    internal Kind kind;
    internal GameObject target;
    internal bool hasTarget;
    internal Vector3 from;
    internal Vector3 to;
    internal float duration;
    internal Vector3 axis;
    internal Quaternion startRotation;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal bool ignoreTimeScale;
    internal bool pingPong;
    internal bool looping;
    /// <summary>Passes still to run after the current one; -1 = forever.</summary>
    internal int loopCount;
    internal float passed;
    internal bool backwards;
    internal bool cancelled;
    internal Action<float> onUpdateFloat;
    internal Action<Vector3> onUpdateVector;
    internal Action onComplete;

    internal LTDescr(Kind kind, GameObject target, bool hasTarget, Vector3 from, Vector3 to, float duration)
    {
        this.kind = kind;
        this.target = target;
        this.hasTarget = hasTarget;
        this.from = from;
        this.to = to;
        this.duration = duration;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate) { onUpdateFloat = onUpdate; return this; }
    public LTDescr setOnUpdate(Action<Vector3> onUpdate) { onUpdateVector = onUpdate; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
    public LTDescr setEaseOutExpo() { return setEase(LeanTweenType.easeOutExpo); }
    public LTDescr setEaseInCubic() { return setEase(LeanTweenType.easeInCubic); }
    public LTDescr setEaseOutElastic() { return setEase(LeanTweenType.easeOutElastic); }

    /// <summary>true: the tween advances by Time.unscaledDeltaTime instead of Time.deltaTime.</summary>
    public LTDescr setIgnoreTimeScale(bool ignore) { ignoreTimeScale = ignore; return this; }

    /// <summary>Each pass restarts at the start value; repeats forever unless setRepeat gives a count.</summary>
    public LTDescr setLoopClamp()
    {
        looping = true;
        pingPong = false;
        if (loopCount == 0) loopCount = -1;
        return this;
    }

    /// <summary>Passes alternate forwards and backwards; repeats forever unless setRepeat gives a count.</summary>
    public LTDescr setLoopPingPong()
    {
        looping = true;
        pingPong = true;
        if (loopCount == 0) loopCount = -1;
        return this;
    }

    /// <summary>Number of passes in all; -1 = forever.</summary>
    public LTDescr setRepeat(int repeat)
    {
        looping = true;
        loopCount = repeat < 0 ? -1 : Math.Max(0, repeat - 1);
        return this;
    }

    /// <summary>Changes the end value while the tween runs (for rotateAroundLocal, x is the angle).</summary>
    public LTDescr setTo(Vector3 to) { this.to = to; return this; }

    /// <summary>Advances by dt seconds; returns true when the tween has finished.</summary>
    internal bool Step(float dt)
    {
        passed += dt;
        bool passDone = duration <= 0f || passed >= duration;
        float ratio = passDone ? 1f : passed / duration;
        float t = backwards ? 1f - ratio : ratio;
        bool atEnd = passDone && !backwards && ease != LeanTweenType.easeShake;
        bool atStart = passDone && backwards && ease != LeanTweenType.easeShake;
        Apply(atEnd ? 1f : atStart ? 0f : Ease(ease, t), atEnd, atStart);
        if (!passDone || cancelled) return cancelled;

        if (looping && loopCount != 0)
        {
            if (loopCount > 0) loopCount--;
            passed = duration > 0f ? Math.Min(passed - duration, duration) : 0f;
            if (pingPong) backwards = !backwards;
            return false;
        }
        if (onComplete != null) onComplete();
        return true;
    }

    void Apply(float k, bool atEnd, bool atStart)
    {
        Vector3 v = atEnd ? to : atStart ? from
            : new Vector3(from.x + (to.x - from.x) * k, from.y + (to.y - from.y) * k, from.z + (to.z - from.z) * k);
        switch (kind)
        {
            case Kind.Move:
                target.transform.position = v;
                break;
            case Kind.RotateLocal:
                Vector3 e = atEnd ? to : new Vector3(Angle(from.x, to.x, k), Angle(from.y, to.y, k), Angle(from.z, to.z, k));
                target.transform.localEulerAngles = e;
                v = e;
                break;
            case Kind.RotateAroundLocal:
                target.transform.localRotation = startRotation * Quaternion.AngleAxis(v.x, axis);
                break;
        }
        if (onUpdateFloat != null) onUpdateFloat(v.x);
        if (onUpdateVector != null) onUpdateVector(v);
    }

    static float Angle(float a, float b, float k)
    {
        float d = ((b - a) % 360f + 540f) % 360f - 180f;
        return a + d * k;
    }

    internal static float Ease(LeanTweenType ease, float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeOutQuad: return 1f - (1f - t) * (1f - t);
            case LeanTweenType.easeInCubic: return t * t * t;
            case LeanTweenType.easeOutCubic: { float u = 1f - t; return 1f - u * u * u; }
            case LeanTweenType.easeOutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
            case LeanTweenType.easeOutElastic:
                if (t <= 0f) return 0f;
                if (t >= 1f) return 1f;
                return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
            case LeanTweenType.easeShake:
                // One swing up, one down, back to rest: 0 -> 1 -> -1 -> 0 (the start value at both ends).
                if (t <= 0f || t >= 1f) return 0f;
                return (float)Math.Sin(2 * Math.PI * t);
            default: return t;
        }
    }
}
